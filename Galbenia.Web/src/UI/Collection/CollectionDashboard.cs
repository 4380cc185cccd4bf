/*
 * Rebuilds the processor page recorded in session by the config page and casts it to
 * IGridDataCollectionDashboard. It then deserializes the first request parameter as ConditionParam
 * JSON and exposes the resulting pager data source as Context["grid"].
 */
using Galbenia.Web;
using Galbenia.Web.Script;
using Galbenia.Data;
using Galbenia.Web.Utils;
using Galbenia.Web.Ajax;

namespace Galbenia.Web.UI.Collection
{
    public class CollectionDashboard : Page
    {

        public override void Initialize()
        {
            base.Initialize();

            IGridDataCollectionDashboard grid = (IGridDataCollectionDashboard)GridDataConfigPage.GetTargetPage(Session[GridDataConfigPage.SessionKey].ToString());
            string objParam = Request.Params[0].ToString();
            var param = JavaScriptSerializer.CreateInstance().Deserialize<ConditionParam>(objParam);
            Context["grid"] = grid.GetPagerDataSource(param);
        }
    }
}
