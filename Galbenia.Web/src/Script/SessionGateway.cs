/*
 * Gives two ISessionGateway implementations: one forwards the indexer and Abandon to a live
 * HttpSessionState, the other keeps values in an in-memory Hashtable. Code written against the
 * interface can then run with or without a web session.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.SessionState;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// this is a gateway to Session
    /// </summary>
    [Serializable]
    public class SessionGateway : ISessionGateway
    {
        /// <summary>
        /// Skipped when serialized, so a deserialized gateway holds null here and each member call
        /// throws NullReferenceException.
        /// </summary>
        [NonSerialized]
        private HttpSessionState session;

        public SessionGateway(HttpSessionState session)
        {
            this.session = session;
        }

        public object this[string name]
        {
            get
            {
                return session[name];
            }
            set
            {
                session[name] = value;
            }
        }

        public void Abandon()
        {
            session.Abandon();
        }
    }

    public class MockSessionGateway : ISessionGateway
    {
        #region ISessionGateway Members

        public object this[string name]
        {
            get
            {
                // Hashtable returns null for a missing key instead of throwing.
                return hashtable[name];
            }
            set
            {
                hashtable[name] = value;
            }
        }

        public void Abandon()
        {
            // Abandon drops every stored value, and the gateway stays usable afterwards.
            hashtable.Clear();
        }

        #endregion
        private Hashtable hashtable = new Hashtable();
    }

}
