/*
 * Reads the web folder and port, starts a WebServer and keeps the process alive until Ctrl+C, then
 * stops the server. Exit code 2 means bad arguments and 0 means a normal stop.
 */
using System;
using System.Threading;

namespace Galbenia.Host
{
    /// <summary>Starts the web back end: <c>mono Host.exe &lt;web folder&gt; &lt;port&gt;</c>.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2 || !int.TryParse(args[1], out var port))
            {
                Console.Error.WriteLine("usage: Host.exe <web folder> <port>");
                return 2;
            }
            var server = new WebServer(args[0], port);
            server.Start();
            Console.WriteLine("Listening on http://127.0.0.1:" + port + "/");
            var stop = new ManualResetEvent(false);
            // Setting e.Cancel keeps the runtime from ending the process at once, so Main can go
            // on to call Stop after the event is set.
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
