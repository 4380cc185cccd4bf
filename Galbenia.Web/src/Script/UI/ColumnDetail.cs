/*
 * Serializable holder pairing a property string with a full script type name, with no behaviour.
 */
using System;
using System.Web;
using System.Diagnostics.CodeAnalysis;


namespace Galbenia.Web.Script.UI
{
    [Serializable]
    public class ColumnDetail
    {
        public string Propertys { set; get; }
        public string ScriptTypeFullName { get; set; }
    }
}
