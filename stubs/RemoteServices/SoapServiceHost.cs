// Replaces the remote SOAP web services that WELRENIX and BelriRel call, which cannot be reached here: the
// registration service MD5Decrypt.asmx (GetOldCodeNumber), which always refuses, as every licence server stand-in
// does, and the update service SerUpgrade/RenrevexUpdate.asmx (GetLastVersion), which answers from the versions it
// is given. It listens on 127.0.0.1; a GET on any path answers 200, as a live mirror does.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Web.Script.Serialization;
using System.Xml;

namespace RemoteServices
{
    /// <summary>
    /// Picks the method by the name of the SOAP body's first element and ignores the SOAPAction
    /// header, which ASP.NET .asmx services route on by default. A GET gets an empty 200 body, not
    /// the service's help page.
    /// </summary>
    public class SoapServiceHost : IDisposable
    {
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly HttpListener listener = new HttpListener();
        private readonly IDictionary<string, string> versionPackages;

        /// <summary>Calls received: path, method, parameters.</summary>
        public readonly List<Tuple<string, string, Dictionary<string, string>>> Requests = new List<Tuple<string, string, Dictionary<string, string>>>();

        /// <param name="versionPackages">accounting product version (VersionNew) -> upgrade package name</param>
        public SoapServiceHost(IDictionary<string, string> versionPackages)
        {
            this.versionPackages = versionPackages;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public string Url { get; private set; }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // stopped
            }
            string reply = "";
            if (context.Request.HttpMethod == "POST")
            {
                context.Response.ContentType = "text/xml; charset=utf-8";
                try
                {
                    reply = Call(context.Request);
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 500;
                    reply = "<soap:Envelope xmlns:soap=\"" + SoapNs + "\"><soap:Body><soap:Fault><faultcode>soap:Client</faultcode><faultstring>" + SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault></soap:Body></soap:Envelope>";
                }
            }
            byte[] data = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }

        private string Call(HttpListenerRequest httpRequest)
        {
            XmlDocument request = new XmlDocument();
            request.Load(httpRequest.InputStream);
            XmlNamespaceManager mgr = new XmlNamespaceManager(request.NameTable);
            mgr.AddNamespace("soap", SoapNs);
            XmlNode call = request.SelectSingleNode("//soap:Body/*", mgr);
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            foreach (XmlNode node in call.ChildNodes)
            {
                parameters[node.LocalName] = node.InnerText;
            }
            string path = httpRequest.Url.AbsolutePath;
            lock (Requests)
            {
                Requests.Add(Tuple.Create(path, call.LocalName, parameters));
            }
            string answer = Answer(path, call.LocalName, parameters);
            return "<soap:Envelope xmlns:soap=\"" + SoapNs + "\"><soap:Body><" + call.LocalName + "Response xmlns=\"" + call.NamespaceURI + "\"><"
                + call.LocalName + "Result>" + SecurityElement.Escape(answer) + "</" + call.LocalName + "Result></" + call.LocalName + "Response></soap:Body></soap:Envelope>";
        }

        private string Answer(string path, string method, Dictionary<string, string> parameters)
        {
            if (path.EndsWith("/MD5Decrypt.asmx") && method == "GetOldCodeNumber")
            {
                return ""; // no machine code is registered here
            }
            if (path.EndsWith("/SerUpgrade/RenrevexUpdate.asmx") && method == "GetLastVersion")
            {
                JavaScriptSerializer json = new JavaScriptSerializer();
                Dictionary<string, string> value = json.Deserialize<Dictionary<string, string>>(parameters["BelratorValue"]);
                string package;
                if (!versionPackages.TryGetValue(value["VersionNew"], out package))
                {
                    return "[]";
                }
                return json.Serialize(new[] { new Dictionary<string, string> { { "VersionPackageName", package } } });
            }
            throw new InvalidOperationException("No method " + method + " at " + path);
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
