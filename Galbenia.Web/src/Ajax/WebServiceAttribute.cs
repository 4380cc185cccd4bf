/*
 * Attribute for a service class or interface carrying one flag, EnableSession, which is false
 * unless set through the constructor or the property.
 */
namespace Galbenia.Web.Ajax {
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface)]
    public sealed class WebServiceAttribute : Attribute
    {
        private bool enableSession;

        public WebServiceAttribute()
        {
        }

        public WebServiceAttribute(bool enableSession) : this()
        {
            EnableSession = enableSession;
        }

        public bool EnableSession
        {
            get { return enableSession; }
            set { enableSession = value; }
        }
    }
}
