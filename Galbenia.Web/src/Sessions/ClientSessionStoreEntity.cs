/*
 * Pairs a page ID with an HttpContext; a plain holder with no logic.
 */
using System;
using Galbenia.Web.Utils;
using System.Web;
using System.Security.Permissions;

namespace Galbenia.Web.Sessions
{
    [Serializable]
    public class ClientSessionStoreEntity
    {
        public string PageID { get; set; }

        public HttpContext HttpContext { get; set; }
    }
}
