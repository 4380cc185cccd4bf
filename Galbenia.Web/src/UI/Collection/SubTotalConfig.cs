/*
 * Builds the option list for the subtotal settings page: a custom-subtotal entry with value "-1"
 * always comes first, then the saved subtotal conditions for the requested grid when a processor
 * was resolved and a gridId parameter is present. The list and the availability flag both go into
 * Context for the template.
 */
using System.Collections.Generic;
using Galbenia.Web.Script;

namespace Galbenia.Web.UI.Collection
{
    /// <summary>
    /// 数据报表小计设置
    /// </summary>
    public class SubtotalConfig : GridDataConfigPage
    {
        public override void Initialize()
        {
            base.Initialize();
            var allSaveCondition = GridDataProcessor != null;
            Context["allSaveCondition"] = allSaveCondition;
            Context["condition"] = GetCollectionConditions(allSaveCondition, GridDataProcessor);
        }

        IHashObjectList GetCollectionConditions(bool allSaveCondition, IGridDataConditionProcessor collection)
        {
            IHashObjectList targetController = new HashObjectList();
            IHashObject customItem = new HashObject();
            customItem.Add(ConditionText, "自定义小计");
            customItem.Add(ConditionValue, "-1");
            customItem.Add(ConditionTag, "");
            targetController.Add(customItem);
            object gridId;
            // Without a gridId parameter only the custom entry is offered, even when a processor
            // exists.
            if (allSaveCondition && ContextParams.TryGetValue("gridId", out gridId))
            {
                var predefinedCondition = collection.GetCollectionNames(gridId.ToString(), GridDataConditionModel.Subtotal);
                if (predefinedCondition != null) targetController.AddRange(predefinedCondition);
            }
            return targetController;
        }
    }
}
