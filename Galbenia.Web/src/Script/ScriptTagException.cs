/*
 * Defines the exception raised for script errors, which can carry a source Location, and a
 * tag-specific subclass. The overridden Message decides whether and how the location is appended,
 * based on the type of the inner exception.
 */
namespace Galbenia.Web.Script
{
    using System;
	using System.Xml;
    using Galbenia.Exceptions;
    using Galbenia.Web.Exceptions;

    public class ScriptException : GalbeniaException 
    {
        private Location location;

        public ScriptException(string message) : base(message)
        { 
        }

        public ScriptException(Exception innerException) : base(innerException.Message, innerException) 
        { 
        }

        public ScriptException(string message, Exception innerException) 
            : base(message, innerException)
        { 
        }

        public Location Location 
        {
            set { location = value; }
            get { return location; }
        }

        /// <summary>
        /// With an inner XmlException, location.FileInfo is appended directly after the message,
        /// with no separator. With an inner MessageException, the message is returned unchanged so
        /// that users see it as written. Otherwise a space and location.ToString() are appended;
        /// for example, "bad tag" becomes "bad tag " plus the location. Appending null adds
        /// nothing.
        /// </summary>
        public override string Message
        {
            get
            {
                if (this.InnerException is XmlException)
                {
                    if (location != null)
                    {
                        return base.Message + location.FileInfo;
                    }
                    else
                    {
                        return base.Message;
                    }
                }
                else if (this.InnerException is MessageException)
                {
                    return base.Message;
                }
                else
                {
                    return base.Message + (location != null ? " " + location.ToString() : null);
                }
            }
        }
    }

    public class ScriptTagException : ScriptException 
    {
        public ScriptTagException(string message) : base(message)
        {
        }

        public ScriptTagException(Exception innerException) 
            : base(innerException)
        { 
        }
    }
}
