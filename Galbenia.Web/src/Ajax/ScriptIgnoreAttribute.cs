/*
 * Marker with no data, placed on properties or fields to flag them to whatever reads the
 * attribute.
 */
namespace Galbenia.Web.Ajax {
    using System;
    using System.Web;
    using Galbenia.Web.Script.Serialization;
    using Galbenia.Web.Ajax.Utility;
    using Galbenia.Web.Script;
    using Galbenia.Web.Handlers;
    using Galbenia.Web.Script.Services;

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ScriptIgnoreAttribute : Attribute {
    }
}
