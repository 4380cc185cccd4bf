/*
 * Extends Grid into a tree grid whose rows are linked by an id field and a parent-id field
 * starting from a root value, and passes those settings to a "TreeGrid" client object. StrongFocus
 * is turned off at construction. When paging is on, the tree fields come from the paging data
 * source instead of the properties.
 */
using System;

namespace Galbenia.Web.Script.UI
{
    [ChildType(new Type[] { }, TypeName = "Column")]
    public class TreeGrid : Grid
    {
        public TreeGrid()
        {
            // This is set in the constructor, so a later property assignment still overrides it.
            StrongFocus = false;
        }

        protected override string GetScriptTypeName()
        {
            return "TreeGrid";
        }

        protected override void InitScript()
        {
            base.InitScript();
        }

        private string _expandIDField;

        private string _expandParentIDField;

        // The root value starts as a boxed 0, the same value given as the third argument for
        // expandRootValue.
        private object _rootValue = 0;

        private bool _allowCheckRelation = true;

        public bool AllowCheckRelation { get => _allowCheckRelation; set => _allowCheckRelation = value; }
        public string ExpandIDField { get => _expandIDField; set => _expandIDField = value; }
        public string ExpandParentIDField { get => _expandParentIDField; set => _expandParentIDField = value; }
        public object ExpandRootValue { get => _rootValue; set => _rootValue = value; }

        /// <summary>
        /// 添加数据源脚本
        /// </summary>
        protected override void AddDataSourceScript()
        {
            // With any pager position other than None, the data source must implement
            // ITreeGridPagerDataSource. Its id, parent-id and root values then overwrite whatever
            // was set on the grid.
            if (Pager != PagerPosition.None)
            {
                if (!(DataSource is ITreeGridPagerDataSource)) { throw new InvalidOperationException("TreeGrid的分页数据源必须是ITreeGridPagerDataSource类型"); }
                ITreeGridPagerDataSource dataSource = DataSource as ITreeGridPagerDataSource;
                ExpandIDField = dataSource.ExpandIDField;
                ExpandParentIDField = dataSource.ExpandParentIDField;
                ExpandRootValue = dataSource.ExpandRootValue;
            }

            AddScriptProperty("expandIDField", ExpandIDField);
            AddScriptProperty("expandParentIDField", ExpandParentIDField);
            AddScriptProperty("expandRootValue", ExpandRootValue, 0);

            // The client property name keeps its leading underscore as written.
            AddScriptProperty("_allowCheckRelation", _allowCheckRelation, true);

            // The tree settings are added before the base Grid data-source script step runs.
            base.AddDataSourceScript();
        }
    }
}
