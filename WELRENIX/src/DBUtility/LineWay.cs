/*
 * Calls a SOAP 1.1 web service by hand. It builds the envelope as text, posts it with
 * HttpWebRequest under the process's default credentials, then rewraps the content of the method's
 * response element under a new root document.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace DBUtility
{
    /// <summary>
    /// 调用 WebService(SOAP 1.1)
    /// </summary>
    public class LineWay
    {
        private const string XmlNs = "http://tempuri.org/";
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>
        /// POST 方法及参数，返回 &lt;root&gt; 下的方法结果
        /// </summary>
        public static XmlDocument QuerySoapWebService(string URL, string MethodName, Hashtable Pars)
        {
            StringBuilder soap = new StringBuilder();
            soap.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SoapNs + "\"><soap:Body>");
            soap.Append("<" + MethodName + " xmlns=\"" + XmlNs + "\">");
            foreach (DictionaryEntry par in Pars)
            {
                // Values are XML-escaped, and Convert.ToString turns null into ""; keys go in
                // unescaped, so each key must already be a valid element name.
                soap.AppendFormat("<{0}>{1}</{0}>", par.Key, SecurityElement.Escape(Convert.ToString(par.Value)));
            }
            soap.Append("</" + MethodName + "></soap:Body></soap:Envelope>");
            byte[] data = Encoding.UTF8.GetBytes(soap.ToString());

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            // The action is the service namespace followed by the method name, all in double
            // quotes.
            request.Headers.Add("SOAPAction", "\"" + XmlNs + MethodName + "\"");
            request.Credentials = CredentialCache.DefaultCredentials;
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            XmlDocument reply = new XmlDocument();
            // GetResponse throws WebException on an HTTP error status, so a fault returned with
            // status 500 never reaches the parsing below.
            using (WebResponse response = request.GetResponse())
            {
                reply.Load(response.GetResponseStream());
            }
            XmlNamespaceManager mgr = new XmlNamespaceManager(reply.NameTable);
            mgr.AddNamespace("soap", SoapNs);
            XmlDocument result = new XmlDocument();
            // The path selects the first child of the method's response element; its inner XML is
            // wrapped in root so that several sibling nodes or plain text still load as one
            // document. If nothing matches, SelectSingleNode returns null and this line throws.
            result.LoadXml("<root>" + reply.SelectSingleNode("//soap:Body/*/*", mgr).InnerXml + "</root>");
            return result;
        }
    }
}
