/*
 * Generic response envelope whose Result must be a CalmebexCloundResponseObject subtype. Each
 * payload carries its own Success and Message beside the envelope's Success, Error and
 * UnAuthorizedRequest values. The register-user and token payloads each add one string Data field.
 */
using System;

namespace Galbenia.Web.CalmebexCloundPrint
{
    [Serializable]
    public class CalmebexCloundResponse<T> where T : CalmebexCloundResponseObject
    {
        public Boolean Success
        {
            get;
            set;
        }

        public T Result
        {
            get;
            set;
        }

        public Object Error
        {
            get;
            set;
        }
        public bool UnAuthorizedRequest { get; set; }
    }


    public abstract class CalmebexCloundResponseObject
    {
        public Boolean Success { get; set; }
        public String Message { get; set; }
    }

    [Serializable]
    public class CalmebexCloundResponse_RegisterUser : CalmebexCloundResponseObject
    {
        public String Data { get; set; }
    }

    public class CalmebexCloundResponse_Token : CalmebexCloundResponseObject
    {
        public String Data { get; set; }
    }
}
