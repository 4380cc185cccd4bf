/*
 * TreeView is a script-backed control that renders a two-div container and hands its settings,
 * handlers and node data to a client object of script type TreeView. BeginRender writes an outer
 * div, sized when Height or Width is positive, then the base markup and an inner div. EndRender
 * closes them in reverse and then runs the body, where TreeNode tags add themselves to ChildNodes.
 * InitScript merges an optional DataSource into ChildNodes, then adds each setting as a script
 * property and each handler string as a script event. The node tree goes out as nested lists built
 * by GetNodeScriptData.
 */
using System.Collections;
using System.Web.UI;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.UI
{
    /**
     * 树形控件
     */
    [ChildType(typeof (TreeNode), TypeName = "TreeNode")]
    public class TreeView : WebControlEx, ITreeNode
    {
        private const string cTreeView = "TreeView";
        /// <summary>
        /// Filled by child TreeNode tags and by InitScript from dataSource; GetNodeScriptData turns
        /// its contents into the dataSource script property.
        /// </summary>
        private TreeNodeCollection childNodes = new TreeNodeCollection();
        /// <summary>
        /// Optional node whose children, or the node itself when showRootNode is set, InitScript
        /// copies into childNodes.
        /// </summary>
        private ITreeNode dataSource;
        private bool readOnly = true;
        private bool showRootNode;
        private bool showCheckBoxes;

        private bool _allowDoubleClickEvent;

        private bool _allowDrag;
        /// <summary>
        /// The initial values 20 and 100 match the third arguments InitScript passes with
        /// nodeTextMaxLength and expandLevel.
        /// </summary>
        private int _nodeTextMaxLength = 20;
        private int _expandLevel = 100;

        /**
         * 泡泡提示文本
         */
        public string TipText
        {
            get { return _tipText; }
            set { _tipText = value; }
        }

        /**
         * 展开初始级次
         */
        public int ExpandLevel
        {
            get { return _expandLevel; }
            set { _expandLevel = value; }
        }

        /**
         * 宽度
         */
        public int Width
        {
            // Width and Height read and write Style, so BeginRender sizes the outer div from the
            // same values.
            get { return Style.Width; }
            set { Style.Width = value; }
        }

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }

        /// <summary>
        /// Sent only as the defaultCheckDataField script property; nothing else in this class reads
        /// it.
        /// </summary>
        public string DefaultCheckDataField { get; set; }

        public int NodeTextMaxLength
        {
            get { return _nodeTextMaxLength; }
            set { _nodeTextMaxLength = value; }
        }

        #region 节点的事件

        /**
         * 增加子节点的前置事件
         */
        private string onNodeAdd;

        /**
         * 增加子节点的前置事件
         */
        public string OnNodeAdd
        {
            get { return onNodeAdd; }
            set { onNodeAdd = value; }
        }

        /**
         * 节点拖动交换的事件
         */
        private string _onExchange;

        /**
         * 节点拖动交换的事件
         */
        public string OnExchange
        {
            get { return _onExchange; }
            set { _onExchange = value; }
        }

        /**
         * 节点删除事件
         */
        private string onNodeDeleted;

        /**
         * 节点删除事件
         */
        public string OnNodeDeleted
        {
            get { return onNodeDeleted; }
            set { onNodeDeleted = value; }
        }

        /**
         * 单节点双击事件
         */
        private string onChange;

        /**
         * 单节点双击事件
         */
        public string OnChange
        {
            get { return onChange; }
            set { onChange = value; }
        }

        /**
         * 右键创建事件
         */
        private string onInitializeRightKeyEvents;

        /**
         * 右键创建事件
         */
        public string OnInitializeRightKeyEvents
        {
            get { return onInitializeRightKeyEvents; }
            set { onInitializeRightKeyEvents = value; }
        }

        /**
         * 增加前置事件
         */
        private string onNodeAddBeforePopup;

        /**
         * 增加前置事件
         */
        public string OnNodeAddBeforePopup
        {
            get { return onNodeAddBeforePopup; }
            set { onNodeAddBeforePopup = value; }
        }

        #endregion

        /**
         * 编辑状态
         */
        private string onNodeBeginEdit;

        /**
         * 编辑状态
         */
        public string OnNodeBeginEdit
        {
            get { return onNodeBeginEdit; }
            set { onNodeBeginEdit = value; }
        }

        /**
         * 高度
         */
        public int Height
        {
            get { return Style.Height; }
            set { Style.Height = value; }
        }

        /**
         * 数据源
         */
        public ITreeNode DataSource
        {
            get { return dataSource; }
            set { dataSource = value; }
        }

        /**
         * 是否显示复选框
         */
        public bool ShowCheckBoxes
        {
            get { return showCheckBoxes; }
            set { showCheckBoxes = value; }
        }

        /**
         * 是否显示根节点
         */
        public bool ShowRootNode
        {
            get { return showRootNode; }
            set { showRootNode = value; }
        }

        /**
         * 选择改变事件
         */
        private string onSelectionChanged;

        /**
         * 选择改变事件
         */
        public string OnSelectionChanged
        {
            get { return onSelectionChanged; }
            set { onSelectionChanged = value; }
        }

        /**
         * 沿节点单击事件
         */
        private string onTreeNodeClick;

        /**
         * 沿节点单击事件
         */
        public string OnTreeNodeClick
        {
            get { return onTreeNodeClick; }
            set { onTreeNodeClick = value; }
        }

        /**
         * 树节点双击事件
         */
        private string onTreeNodeDblClick;

        /**
         * 树节点双击事件
         */
        public string OnTreeNodeDblClick
        {
            get { return onTreeNodeDblClick; }
            set { onTreeNodeDblClick = value; }
        }

        private string onTreeNodeCheckedChanged;

        public string OnTreeNodeCheckedChanged
        {
            get { return onTreeNodeCheckedChanged; }
            set { onTreeNodeCheckedChanged = value; }
        }

        /**
         * 获取节点显示文本
         */
        private string onGetNodeDisplayText;

        /**
         * 获取节点显示文本
         */
        public string OnGetNodeDisplayText
        {
            get { return onGetNodeDisplayText; }
            set { onGetNodeDisplayText = value; }
        }

        /**
         * 树标题图标
         */
        private string icon;

        /**
         * 树标题图标
         */
        public string Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        /**
         * 允许双击事件
         */
        public bool AllowDoubleClickEvent
        {
            get { return _allowDoubleClickEvent; }
            set { _allowDoubleClickEvent = value; }
        }

        public bool AllowDrag
        {
            get { return _allowDrag; }
            set { _allowDrag = value; }
        }

        /// <summary>
        /// OnDrop goes out as the drop event and HintDataField as the hintDataField property.
        /// </summary>
        public string OnDrop { get; set; }
        public string HintDataField { get; set; }

        private string _tipText;

        private bool allowRightKey;

        public bool AllowRightKey
        {
            get { return allowRightKey; }
            set { allowRightKey = value; }
        }

        public TreeNodeCollection ChildNodes
        {
            get { return childNodes; }
        }

        /// <summary>
        /// Returns null so that GetNodeScriptData adds no value for the tree itself; its list holds
        /// only the children's lists.
        /// </summary>
        public object GetScriptData()
        {
            return null;
        }

        protected override string GetCssClass()
        {
            return "TreeView ScrollBar";
        }

        protected override string GetScriptTypeName()
        {
            return cTreeView;
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            // The outer wrapper carries the hidden attribute, the size style and the TreeBlock
            // class, and base.BeginRender writes inside it.
            writer.WriteBeginDiv();
            if (!Visible)
            {
                writer.WriteVisibleAttribute(false);
            }

            // Example: Height 300 and Width 0 give "height:300px;" and class TreeBlock joined with
            // Flex0. Both 0 leave the string empty, so no style attribute is written and the class
            // stays TreeBlock alone.
            var style = "";
            if (Height > 0)
            {
                style = $"height:{Height}px;";
            }
            if (Width > 0)
            {
                style = style + $"width:{Width}px;";
            }
            var divClass = "TreeBlock";
            if (!string.IsNullOrEmpty(style))
            {
                divClass = HtmlUtils.JoinCssClass(divClass, "Flex0");
                writer.WriteStyleAttribute(style); //外部样式
            }
            writer.WriteClassAttribute(divClass);
            base.BeginRender(writer);
            // The inner div is left open here and closed by EndRender.
            writer.WriteBeginDiv(); //内部DIV
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            // Closes in the reverse order of BeginRender: base markup, inner div, outer div.
            base.EndRender(writer);
            writer.WriteEndTag(); //结束内部DIV
            writer.WriteEndTag(); //结束外部DIV
            // The body runs after the markup is closed; TreeNode children met here add themselves
            // to ChildNodes through DoTag.
            InvokeBody(writer);
        }

        protected override void InitScript()
        {
            base.InitScript();

            // DataSource nodes are appended after whatever childNodes already holds.
            if (dataSource != null)
            {
                if (showRootNode)
                {
                    // The data source node itself becomes a child. The flag is then cleared, so
                    // showRootNode goes out below as false and the field keeps that value
                    // afterwards.
                    childNodes.Add(dataSource);
                    showRootNode = false;
                }
                else
                {
                    // Otherwise only the data source's direct children are copied; their own
                    // subtrees stay attached to them and are walked by GetNodeScriptData.
                    foreach (ITreeNode node in dataSource.ChildNodes)
                    {
                        childNodes.Add(node);
                    }
                }
            }

            // The third arguments in these calls equal each field's initial value: false here, 100
            // and 20 below, true for readOnly.
            AddScriptProperty("showRootNode", showRootNode, false);
            AddScriptProperty("showCheckBoxes", showCheckBoxes, false);

            if (!string.IsNullOrEmpty(icon))
            {
                // icon names a web resource and is sent as the URL from Page.GetWebResourceUrl; a
                // null or empty icon sends nothing.
                AddScriptProperty("icon", Page.GetWebResourceUrl(icon));
            }

            AddScriptProperty("expandLevel", _expandLevel, 100);
            AddScriptProperty("tipText", _tipText);
            AddScriptProperty("defaultCheckDataField", DefaultCheckDataField);
            // The value only travels to the client; nothing in this class shortens node text.
            AddScriptProperty("nodeTextMaxLength", _nodeTextMaxLength, 20);

            // Built after the merge above, so nodes taken from DataSource are included.
            AddScriptProperty("dataSource", GetNodeScriptData(this)); //递归获取ITreeNode内容

            AddScriptEvent("selectionChanged", onSelectionChanged); //选择改变后的事件
            AddScriptEvent("treeNodeClick", onTreeNodeClick); //单击行事件
            AddScriptEvent("treeNodeDblClick", onTreeNodeDblClick); //双击行事件
            AddScriptEvent("treeNodeCheckedChanged", onTreeNodeCheckedChanged);
            AddScriptEvent("getNodeDisplayText", onGetNodeDisplayText); //获取树显示事件
            // readOnly starts true, unlike the other flags, which start false.
            AddScriptProperty("readOnly", readOnly, true);

            AddScriptProperty("allowDoubleClickEvent", AllowDoubleClickEvent,
                              false);

            AddScriptProperty("hintDataField", HintDataField);
            AddScriptProperty("allowDrag", _allowDrag, false);
            AddScriptEvent("drop", OnDrop);
            AddScriptEvent("change", onChange); //双击的事件
            AddScriptEvent("initializeRightKeyEvents", onInitializeRightKeyEvents); //右键创建事件
            AddScriptEvent("nodeBeginEdit", onNodeBeginEdit); //编辑状态
            AddScriptEvent("nodeAdd", onNodeAdd); //节点增加事件
            AddScriptEvent("nodeDeleted", onNodeDeleted); //节点删除事件
            AddScriptEvent("nodeAddBeforePopup", onNodeAddBeforePopup); //节点增加前置事件
            AddScriptEvent("exchange", _onExchange); //节点拖拽交换事件
            AddScriptProperty("allowRightKey", allowRightKey, false);
        }

        /// <summary>
        /// Recursive: each node yields a list holding its own script data, when not null, followed
        /// by one nested list per child. Example: a TreeView with node A (child A1) and node B
        /// gives [["A", ["A1"]], ["B"]], since the TreeView's own data is null.
        /// </summary>
        public static object GetNodeScriptData(ITreeNode node)
        {
            var scriptData = new ArrayList();
            var value = node.GetScriptData();
            if (value != null)
            {
                scriptData.Add(value);
            }
            // A leaf returns a list with just its value; a node with null data and no children
            // returns an empty list.
            foreach (ITreeNode child in node.ChildNodes)
            {
                scriptData.Add(GetNodeScriptData(child));
            }
            return scriptData;
        }
    }
}
