/*
 * Web service that returns base-info column configuration from Settings.IGetBaseInfoExpand, or an
 * empty XMLConfig when no provider is set. GridConfig.GetConfig creates a fresh instance for each
 * call.
 */
using Galbenia.Web.Ajax;
using Galbenia.Web.Script;

namespace Galbenia.Web.UI.Grid.BaseInfoExpand
{
    public class BaseInfoConfig : WebService
    {
        public XMLConfig xmlConfig;

        [WebMethod]
        public XMLConfig GetBaseInfoConfig(string TypeName, string DisplayField, string ExcludeField, string CaptionClass)
        {
            xmlConfig = new XMLConfig();
            if (Settings.IGetBaseInfoExpand != null)
            {
                xmlConfig = Settings.IGetBaseInfoExpand.GetBaseInfoConfig(TypeName, DisplayField, ExcludeField, CaptionClass);
            }

            return xmlConfig;
        }
    }
}
