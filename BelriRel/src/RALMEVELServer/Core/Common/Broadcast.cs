using System;
using System.Collections.Concurrent;

namespace RALMEVELServer.Core.Common
{
    /// <summary>
    /// Application-wide notices by name. Initialize, called once by App.OnStartup, starts the table of
    /// receivers empty.
    /// </summary>
    public static class Broadcast
    {
        private static ConcurrentDictionary<string, Action<object>> receivers;

        public static void Initialize()
        {
            receivers = new ConcurrentDictionary<string, Action<object>>();
        }
    }
}
