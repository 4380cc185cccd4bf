/*
 * Marker attribute for classes, enums and interfaces; it carries no data.
 */
namespace Galbenia.Web.Ajax
{
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Interface)]
    public sealed class WebTypeAttribute : Attribute {
        public WebTypeAttribute()
        {
        }
    }
}
