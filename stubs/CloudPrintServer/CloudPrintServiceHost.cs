// Replaces the cloud print service that Galbenia.Web's CalmebexCloundPrintService.GetToken calls, which cannot be
// reached here: POST <server>/Authenticate with JSON {appPublicKey, userName, operatorName, hash, nonce}. It knows one
// application key pair, checks hash = Base64(lower-case hex of MD5(public key + nonce + secret key) bytes 4..11), and
// answers {Success, Result: {Success, Data: token}} with a new token, or {Success: false, UnAuthorizedRequest: true}.
// It listens on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Web.Script.Serialization;

namespace CloudPrintServer
{
    public class CloudPrintServiceHost : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly JavaScriptSerializer serializer = new JavaScriptSerializer();

        /// <summary>Tokens issued, in order, with the user name each was issued to.</summary>
        public readonly List<KeyValuePair<string, string>> IssuedTokens = new List<KeyValuePair<string, string>>();

        public CloudPrintServiceHost(string appPublicKey, string appSecretKey)
        {
            AppPublicKey = appPublicKey;
            AppSecretKey = appSecretKey;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            listener.BeginGetContext(OnRequest, null);
        }

        public string Url { get; private set; }

        public string AppPublicKey { get; set; }

        /// <summary>The secret the server holds for AppPublicKey; a client signing with another one is refused.</summary>
        public string AppSecretKey { get; set; }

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
            object reply;
            if (context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == "/Authenticate")
            {
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    reply = Authenticate(serializer.Deserialize<Dictionary<string, string>>(reader.ReadToEnd()));
                }
            }
            else
            {
                context.Response.StatusCode = 404;
                reply = new { Success = false, Error = new { Message = "Not found" } };
            }
            byte[] data = Encoding.UTF8.GetBytes(serializer.Serialize(reply));
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }

        private object Authenticate(Dictionary<string, string> request)
        {
            string publicKey, nonce, hash, userName;
            request.TryGetValue("appPublicKey", out publicKey);
            request.TryGetValue("nonce", out nonce);
            request.TryGetValue("hash", out hash);
            request.TryGetValue("userName", out userName);
            if (publicKey != AppPublicKey || string.IsNullOrEmpty(nonce) || hash != Hash(publicKey + nonce + AppSecretKey))
            {
                return new { Success = false, UnAuthorizedRequest = true, Error = new { Message = "Invalid application key or hash" } };
            }
            string token = Guid.NewGuid().ToString("N");
            lock (IssuedTokens)
            {
                IssuedTokens.Add(new KeyValuePair<string, string>(token, userName));
            }
            return new { Success = true, Result = new { Success = true, Data = token } };
        }

        private static string Hash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                string hex = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text)), 4, 8).Replace("-", "").ToLowerInvariant();
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(hex));
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
