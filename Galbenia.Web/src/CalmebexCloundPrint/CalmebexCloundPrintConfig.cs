/*
 * Holds six serializable string settings: a print server address, a company id and name, an
 * operator, and a public and secret key pair.
 */
using System;

namespace Galbenia.Web.CalmebexCloundPrint
{
    [Serializable]
    public class CalmebexCloundPrintConfig
    {
        public String PrintServer { get; set; }
        public String PrintCompanyID { get; set; }
        public String PrintCompanyName { get; set; }  
       
        public String Operator { get; set; }
        public String AppPublicKey { get; set; }
        public String AppSecretKey { get; set; }
    }
}
