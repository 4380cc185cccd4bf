using System;
using Galbenia.Host;

namespace RALMEVELServer.Core.Helper
{
    /// <summary>
    /// PublicClass._server: host/'s WebServer serving the unpacked web back end from a folder on a port,
    /// with the members by which the settings window stops it before changing the port.
    /// </summary>
    public class WebHost : WebServer, IDisposable
    {
        private bool stopped;

        public WebHost(string physicalPath, int port) : base(physicalPath, port)
        {
        }

        /// <summary>Stops listening and unloads the web application; later calls do nothing.</summary>
        public void HostStopped()
        {
            if (!stopped)
            {
                stopped = true;
                Stop();
            }
        }

        public void ShutDown()
        {
            HostStopped();
        }

        public void Dispose()
        {
            HostStopped();
        }
    }
}
