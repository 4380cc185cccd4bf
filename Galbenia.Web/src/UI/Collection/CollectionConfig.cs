/*
 * Builds the option list for the summary settings page: a custom-summary entry with value "-1"
 * always comes first, followed by any saved summary conditions the resolved processor returns for
 * the requested grid. Both the list and whether a processor exists are placed in Context for the
 * page template.
 */
using System.Collections.Generic;
using Galbenia.Web.Script;

namespace Galbenia.Web.UI.Collection
{
    /// <summary>
    /// 数据报表汇总设置
    /// </summary>
    public class CollectionConfig : GridDataConfigPage
    {
        public override void Initialize()
        {
            base.Initialize();
            // Reading GridDataProcessor resolves and caches the processor; a null result turns off
            // saved conditions for this page.
            var allSaveCondition = GridDataProcessor != null;
            Context["allSaveCondition"] = allSaveCondition;
            Context["condition"] = GetCollectionConditions(allSaveCondition, GridDataProcessor);
        }

        IHashObjectList GetCollectionConditions(bool allSaveCondition, IGridDataConditionProcessor collection)
        {
            IHashObjectList targetController = new HashObjectList();
            IHashObject customItem = new HashObject();
            customItem.Add(ConditionText, "自定义汇总");
            customItem.Add(ConditionValue, "-1");
            customItem.Add(ConditionTag, "");
            targetController.Add(customItem);
            object gridId;
            if (allSaveCondition && ContextParams.TryGetValue("gridId", out gridId))
            {
                var predefinedCondition = collection.GetCollectionNames(gridId.ToString(), GridDataConditionModel.Collection);
                if (predefinedCondition != null) targetController.AddRange(predefinedCondition);
            }
            return targetController;
        }
    }
}
