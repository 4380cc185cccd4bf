/*
 * Serves an ASP.NET application folder over HTTP on the loopback address. Start copies this
 * assembly into the folder's bin, creates a RequestProcessor inside a new ASP.NET application
 * domain and runs a background accept loop that hands each context to Serve on the thread pool.
 * Serve copies the request into serializable RequestData and passes it across the domain boundary
 * to RequestProcessor, where a Worker feeds it to HttpRuntime and gathers status, headers and body
 * into ResponseData for Serve to write back. If the domain has been unloaded, Process creates a
 * new one once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace Galbenia.Host
{
    /// <summary>
    /// Hosts an ASP.NET application folder in process: an application domain made by ApplicationHost,
    /// and an HttpListener on 127.0.0.1 that hands each request to HttpRuntime.ProcessRequest.
    /// </summary>
    public class WebServer
    {
        /// <summary>
        /// Resolved to a full path in the constructor, so a relative argument is fixed against the
        /// current directory at that moment.
        /// </summary>
        private readonly string physicalPath;
        private readonly int port;
        /// <summary>
        /// A null listener means stopped; Listen loops only while this field is set.
        /// </summary>
        private HttpListener listener;
        /// <summary>
        /// Replaced by Process after the domain unloads, under restartLock.
        /// </summary>
        private RequestProcessor processor;
        private readonly object restartLock = new object();

        public WebServer(string physicalPath, int port)
        {
            this.physicalPath = Path.GetFullPath(physicalPath);
            this.port = port;
        }

        public void Start()
        {
            // The application domain loads its types from <physicalPath>/bin, so this assembly must stand there too.
            var bin = Path.Combine(physicalPath, "bin");
            Directory.CreateDirectory(bin);
            var self = typeof(WebServer).Assembly.Location;
            var target = Path.Combine(bin, Path.GetFileName(self));
            // The copy is skipped when the assembly already runs from bin, because copying a file
            // onto itself throws.
            if (!string.Equals(Path.GetFullPath(self), Path.GetFullPath(target), StringComparison.Ordinal))
                File.Copy(self, target, true);
            // The processor exists before the listener starts, so no request can arrive while it
            // is still null.
            processor = CreateProcessor();
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // A background thread does not keep the process alive once Main returns.
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            // Clearing the field first lets Listen see null and stop; closing the listener makes a
            // blocked GetContext throw, which Listen also treats as the end.
            var l = listener;
            listener = null;
            if (l != null) l.Close();
            if (processor != null) processor.Shutdown();
        }

        /// <summary>
        /// Returns a proxy to a RequestProcessor built in a new domain with virtual path "/" rooted
        /// at physicalPath, which is why Start copies the assembly into bin.
        /// </summary>
        private RequestProcessor CreateProcessor() =>
            (RequestProcessor)ApplicationHost.CreateApplicationHost(typeof(RequestProcessor), "/", physicalPath);

        /// <summary>
        /// ASP.NET unloads the application domain when web.config or bin/ changes (or the application asks for it);
        /// the next request then starts a new one, as any ASP.NET host does.
        /// </summary>
        private ResponseData Process(RequestData data)
        {
            // The local copy lets the lock compare against the processor that failed: if another
            // thread has already replaced it, this call reuses the new one rather than creating a
            // second domain.
            var current = processor;
            try { return current.Process(data); }
            catch (AppDomainUnloadedException)
            {
                lock (restartLock)
                {
                    if (processor == current) processor = CreateProcessor();
                }
                // Retried only once; an exception from the retry goes up to Serve, which answers
                // 500.
                return processor.Process(data);
            }
        }

        private void Listen()
        {
            while (listener != null)
            {
                HttpListenerContext context;
                // Any exception, including the one caused by Close during Stop, ends the loop and
                // the thread.
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                // context is declared inside the loop, so each work item captures its own request.
                ThreadPool.QueueUserWorkItem(_ => Serve(context));
            }
        }

        // HttpListener takes Latin-1 header values only: UTF-8 text goes out as its bytes, as IIS sends it.
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        private void Serve(HttpListenerContext context)
        {
            try
            {
                var request = context.Request;
                // Path is unescaped, so "%20" reaches ASP.NET as a space, while Query keeps its
                // escapes and loses the leading "?".
                var data = new RequestData
                {
                    Method = request.HttpMethod,
                    Path = Uri.UnescapeDataString(request.Url.AbsolutePath),
                    Query = request.Url.Query.TrimStart('?'),
                    RemoteAddress = request.RemoteEndPoint.Address.ToString(),
                    Port = port,
                    Headers = new List<string[]>()
                };
                // The header indexer joins repeated headers into one comma-separated value.
                foreach (string name in request.Headers.AllKeys)
                    data.Headers.Add(new[] { name, request.Headers[name] });
                using (var body = new MemoryStream())
                {
                    // The whole body is read into memory here, which is why Worker can report it
                    // as fully preloaded.
                    request.InputStream.CopyTo(body);
                    data.Body = body.ToArray();
                }
                var result = Process(data);
                var response = context.Response;
                response.StatusCode = result.Status;
                response.StatusDescription = result.StatusDescription ?? "";
                foreach (var header in result.Headers)
                {
                    // Length and transfer framing headers from ASP.NET are dropped, because the
                    // length is set below from the collected body.
                    if (string.Equals(header[0], "Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
                    if (string.Equals(header[0], "Transfer-Encoding", StringComparison.OrdinalIgnoreCase)) continue;
                    response.Headers.Add(header[0], Latin1.GetString(Encoding.UTF8.GetBytes(header[1])));
                }
                // A known length set before writing makes the listener send a fixed-length
                // response rather than a chunked one.
                response.ContentLength64 = result.Body.Length;
                response.OutputStream.Write(result.Body, 0, result.Body.Length);
                response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                // Reporting the 500 is best effort; a failure here is ignored so the pool thread
                // does not die.
                try { context.Response.StatusCode = 500; context.Response.Close(); } catch (Exception) { }
            }
        }
    }

    /// <summary>
    /// Serializable so that it is copied by value across the domain boundary; each header is a name
    /// and value pair.
    /// </summary>
    [Serializable]
    public class RequestData
    {
        public string Method, Path, Query, RemoteAddress;
        public int Port;
        public List<string[]> Headers;
        public byte[] Body;
    }

    /// <summary>
    /// Crosses back by value from the application domain, in the same way as RequestData.
    /// </summary>
    [Serializable]
    public class ResponseData
    {
        /// <summary>
        /// Stays 200 unless ASP.NET calls SendStatus.
        /// </summary>
        public int Status = 200;
        public string StatusDescription;
        public List<string[]> Headers = new List<string[]>();
        public byte[] Body;
    }

    /// <summary>Lives in the ASP.NET application domain and runs each request there.</summary>
    public class RequestProcessor : MarshalByRefObject
    {
        /// <summary>
        /// A null lease turns off remoting lifetime, so WebServer's proxy does not expire while the
        /// server is idle.
        /// </summary>
        public override object InitializeLifetimeService() => null;

        public ResponseData Process(RequestData data)
        {
            // ProcessRequest can finish the request on another thread; waiting for Done, which
            // EndOfRequest sets, ensures the whole response has been collected before it is
            // returned.
            var worker = new Worker(data);
            HttpRuntime.ProcessRequest(worker);
            worker.Done.WaitOne();
            return worker.Response;
        }

        /// <summary>
        /// Called by Stop; any later call through the proxy raises AppDomainUnloadedException.
        /// </summary>
        public void Shutdown() => HttpRuntime.UnloadAppDomain();
    }

    /// <summary>Passes one request (method, path, query, headers, cookies, body) to ASP.NET and collects its answer.</summary>
    internal class Worker : SimpleWorkerRequest
    {
        private readonly RequestData request;
        private readonly MemoryStream output = new MemoryStream();
        internal readonly ResponseData Response = new ResponseData();
        internal readonly ManualResetEvent Done = new ManualResetEvent(false);

        /// <summary>
        /// The base class gets the path without its leading slash, plus the query; its writer is
        /// never used, because every Send method is overridden here.
        /// </summary>
        public Worker(RequestData request) : base(request.Path.TrimStart('/'), request.Query, TextWriter.Null)
        {
            this.request = request;
        }

        public override string GetHttpVerbName() => request.Method;
        public override string GetUriPath() => request.Path;
        /// <summary>
        /// The file path is the URI path minus its path info, so "/X.ajax/Method" gives "/X.ajax".
        /// </summary>
        public override string GetFilePath() => request.Path.Substring(0, request.Path.Length - GetPathInfo().Length);

        /// <summary>What follows the last segment that has an extension, as in "/X.ajax/Method".</summary>
        public override string GetPathInfo()
        {
            // For "/a/X.ajax/M/N", the segments are "", "a", "X.ajax", "M" and "N"; scanning from
            // the end, "X.ajax" at i=2 is the first with a dot after its first character, giving
            // "/M/N". A name such as ".hidden" does not count, and with no dotted segment the
            // result is "".
            var segments = request.Path.Split('/');
            for (var i = segments.Length - 1; i > 0; i--)
                if (segments[i].IndexOf('.') > 0)
                    return i == segments.Length - 1 ? "" : "/" + string.Join("/", segments, i + 1, segments.Length - i - 1);
            return "";
        }
        public override string GetQueryString() => request.Query;
        public override string GetRawUrl() => string.IsNullOrEmpty(request.Query) ? request.Path : request.Path + "?" + request.Query;
        public override string GetRemoteAddress() => request.RemoteAddress;
        public override int GetLocalPort() => request.Port;
        public override string GetServerName() => "127.0.0.1";
        /// <summary>
        /// The whole body is handed over here, so ReadEntityBody has nothing left to supply and
        /// returns 0.
        /// </summary>
        public override byte[] GetPreloadedEntityBody() => request.Body;
        public override int GetPreloadedEntityBodyLength() => request.Body.Length;
        public override bool IsEntireEntityBodyIsPreloaded() => true;
        public override int ReadEntityBody(byte[] buffer, int size) => 0;

        /// <summary>
        /// Linear, case-insensitive search that returns the first match, or null when the request
        /// has no such header.
        /// </summary>
        private string Header(string name)
        {
            foreach (var header in request.Headers)
                if (string.Equals(header[0], name, StringComparison.OrdinalIgnoreCase)) return header[1];
            return null;
        }

        public override string GetKnownRequestHeader(int index) => Header(GetKnownRequestHeaderName(index));

        public override string GetUnknownRequestHeader(string name) => Header(name);

        /// <summary>
        /// Lists only the headers without a known index; ASP.NET reaches the known ones through
        /// GetKnownRequestHeader.
        /// </summary>
        public override string[][] GetUnknownRequestHeaders()
        {
            var list = new List<string[]>();
            foreach (var header in request.Headers)
                if (GetKnownRequestHeaderIndex(header[0]) < 0) list.Add(header);
            return list.ToArray();
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            Response.Status = statusCode;
            Response.StatusDescription = statusDescription;
        }

        /// <summary>
        /// Headers are stored in the order they are sent, so repeated ones, such as several
        /// cookies, stay as separate pairs and Serve adds each of them.
        /// </summary>
        public override void SendKnownResponseHeader(int index, string value) =>
            Response.Headers.Add(new[] { GetKnownResponseHeaderName(index), value });

        public override void SendUnknownResponseHeader(string name, string value) =>
            Response.Headers.Add(new[] { name, value });

        public override void SendResponseFromMemory(byte[] data, int length) => output.Write(data, 0, length);

        /// <summary>
        /// A negative length means up to the end of the file: offset 100 in a 1000-byte file sends
        /// 900 bytes. Only what one Read call returns is written.
        /// </summary>
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (var file = File.OpenRead(filename))
            {
                file.Seek(offset, SeekOrigin.Begin);
                var buffer = new byte[length < 0 ? file.Length - offset : length];
                var read = file.Read(buffer, 0, buffer.Length);
                output.Write(buffer, 0, read);
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length) =>
            throw new NotSupportedException("file handles are not served by this host");

        /// <summary>
        /// There is nothing to flush, because output is held in memory until EndOfRequest.
        /// </summary>
        public override void FlushResponse(bool finalFlush) { }

        public override void EndOfRequest()
        {
            // The body is stored before Done is set, so Process never reads a null body.
            Response.Body = output.ToArray();
            Done.Set();
        }
    }
}
