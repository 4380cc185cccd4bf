/*
 * Base page for grid summary and subtotal settings. It resolves a controller implementing
 * IGridDataConditionProcessor from the "path" context parameter and records it in session as
 * "assembly?typeName", so later requests without a path can rebuild it. Its web methods pass
 * saving and deleting named conditions on to that processor.
 */
using System;
using Galbenia.Web.Script;
using Galbenia.Web.Ajax;
using System.IO;

namespace Galbenia.Web.UI.Collection
{
    public class GridDataConfigPage : Page
    {
        /// <summary>
        /// Keys of each option entry built by the derived settings pages.
        /// </summary>
        public static readonly string ConditionText = "Text";
        public static readonly string ConditionValue = "Value";
        public static readonly string ConditionTag = "Tag";

        public IGridDataConditionProcessor gridDataProcessor;
        public static readonly string SessionKey = "collectionConfigPage";
        public IGridDataConditionProcessor GridDataProcessor
        {
            get
            {
                // Once resolved, the processor is cached in the field, and later reads skip the
                // path and session lookups.
                if (gridDataProcessor != null)
                    return gridDataProcessor;
                object path;
                if (ContextParams != null && ContextParams.TryGetValue("path", out path) && path != null)
                {
                    PageInfo info = new PageInfo();
                    string pathValue = path.ToString() + ".gspx";
                    string assemblyName = info.ParsePath(ref pathValue);
                    // If ParsePath left pathValue as "Orders/List.gspx", slashes become dots and
                    // the extension is dropped, giving "Orders.List", which is then prefixed with
                    // the assembly name.
                    var controllerName = Path.GetFileNameWithoutExtension(pathValue.Replace('/', '.'));
                    var fullControllerName = assemblyName + "." + controllerName;   //类名
                    object pageController = CreateInstance(assemblyName, fullControllerName);
                    gridDataProcessor = pageController as IGridDataConditionProcessor;
                    if (gridDataProcessor != null)
                    {
                        // Session is written only when the type implements the interface, so a
                        // path that resolves to nothing leaves any earlier session entry
                        // untouched.
                        Session[SessionKey] = String.Format("{0}?{1}", assemblyName, fullControllerName);
                    }
                }
                else if (Session[SessionKey] != null)
                {
                    object pageController = GetTargetPage(Session[SessionKey].ToString());
                    gridDataProcessor = pageController as IGridDataConditionProcessor;
                }
                return gridDataProcessor;
            }
        }

        internal static object GetTargetPage(string collectionConfigPage)
        {
            // Splits a session value such as "Asm?Asm.Orders.List" into the assembly name and the
            // full type name.
            string[] param = collectionConfigPage.Split('?');
            return CreateInstance(param[0], param[1]);
        }

        static object CreateInstance(string assemblyName, string controllerName)
        {
            // Type lookup ignores case; a found type that does not implement
            // IGridDataConditionProcessor yields null instead of an instance.
            var pageController = Utils.ResourceUtils.GetAssembly(assemblyName).GetType(controllerName, false, true);
            if (pageController != null && !typeof(IGridDataConditionProcessor).IsAssignableFrom(pageController))
            {
                return null;
            }
            return System.Activator.CreateInstance(pageController);
        }

        /// <summary>
        /// 删除数据统计设置
        /// </summary>
        /// <param name="data"></param>
        [WebMethod]
        public void DelCollection(IHashObject data)
        {
            GridDataProcessor.RemoveCollectionConditionByName(data.GetValue<string>("gridId"), data.GetValue<GridDataConditionModel>("model"), data.GetValue<string>("itemName"));
        }

        /// <summary>
        /// 保存数据统计设置
        /// </summary>
        /// <param name="data"></param>
        [WebMethod]
        public void SaveCollection(IHashObject data)
        {
            GridDataProcessor.SaveCollectionCondition(data.GetValue<string>("gridId"), data.GetValue<GridDataConditionModel>("model"), data.GetValue<string>("itemName"), data.GetValue<object>("details"));
        }

        /// <summary>
        /// 用于执行数据统计
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [WebMethod]
        public bool DoCollection(IHashObject data)
        {
            return true;
        }       
    }
}
