/*
 * Builds a GridCollectionPagerDataSource from a ConditionParam.
 */
using Galbenia.Web.Script;

namespace Galbenia.Web.UI.Collection
{
    public interface IGridDataCollectionDashboard
    {
        GridCollectionPagerDataSource GetPagerDataSource(ConditionParam param);
    }
}
