/*
 * Proxy generator that returns the path it was given unchanged as its proxy path, with no
 * application-root prefix added.
 */
using Galbenia.Web.Ajax.Utility;
using Galbenia.Web.Common;
using Galbenia.Web.Handlers;
using Galbenia.Web.Script.Serialization;
using System.Web;

namespace Galbenia.Web.Ajax
{
    internal class V5WebServiceClientProxyGenerator : ClientProxyGenerator
    {
        private string _proxyPath;

        internal V5WebServiceClientProxyGenerator(string path)
        {
            _proxyPath = path;
        }

        protected override string GetProxyPath()
        {
            return _proxyPath;
        }
    }
}
