/*
 * Saves, reads, lists and removes named conditions, each scoped by grid ID and a
 * GridDataConditionModel.
 */
using Galbenia.Web.Script;

namespace Galbenia.Web.UI.Collection
{
    public interface IGridDataConditionProcessor
    {
        /// <summary>
        /// The only member that returns a bool; removal returns nothing.
        /// </summary>
        bool SaveCollectionCondition(string gridId, GridDataConditionModel model, string name, object condition);

        IHashObject GetCollectionCondition(string gridId, GridDataConditionModel model, string name);

        IHashObjectList GetCollectionNames(string gridId, GridDataConditionModel model);

        void RemoveCollectionConditionByName(string gridId, GridDataConditionModel model, string name);
    }
}
