/*
 * Holds string keys that begin with a double underscore, plus a four-asterisk string; only
 * RowIndex is public.
 */
namespace Galbenia.Web.Script
{
    public static class SysConsts
    {
        /// <summary>
        /// Public, so code outside this assembly can read this key.
        /// </summary>
        public const string RowIndex = "__rowIndex";
        internal const string Subtotal = "__subtotal";
        internal const string SubtotalModel = "__sbutotalModel";
        internal const string SubtotalFields = "__subtotalFields";
        internal const string GroupFields = "__groupFields";
        internal const string SubtotalCancel = "__cancel";
        internal const string cHiddenStr = "****";
    }
}
