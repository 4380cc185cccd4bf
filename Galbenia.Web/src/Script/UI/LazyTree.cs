/*
 * LazyTree extends TreeView with three more settings for the client-side script. After the base
 * TreeView setup, its InitScript includes the ControlsExJs script resource. It then adds
 * parentNodeShowCheckBox and the nodeExpandedClick and treeNodeCheckBoxClick handlers, each taken
 * from the value set through its property.
 */
using System;
using System.Web.UI;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.UI
{
    /*
     * 延时加载树控件.
     */
    [ChildType(new Type[] { }, TypeName = "TreeNode")]
    public class LazyTree : TreeView, ITreeNode
    {
        private string onExpandedClick; //节点展开事件
        private string onCheckBoxClick; //节点checkbox单击事件
        private bool parentNodeShowCheckBox = true; //父节点是否显示复选框

        protected override string GetScriptTypeName()
        {
            return "LazyTree";
        }

        /**
         * @see WebControlEx#InitScript()
         */

        protected override void InitScript()
        {
            // Runs first, so every TreeView property, event and the dataSource are added before
            // the three below.
            base.InitScript();

            Page.RegisterScriptResourceInclude("Galbenia.Web", ControlsExJs); //调用Include方法兼容mono
            // The third argument, true, equals the field's initial value.
            AddScriptProperty("parentNodeShowCheckBox", parentNodeShowCheckBox, true);
            AddScriptEvent("nodeExpandedClick", onExpandedClick); //节点展开后的事件
            AddScriptEvent("treeNodeCheckBoxClick", onCheckBoxClick); //节点checkBox事件
        }


        public string OnExpandedClick
        {
            get { return onExpandedClick; }
            set { onExpandedClick = value; }
        }

        public string OnTreeNodeCheckBoxClick
        {
            get { return onCheckBoxClick; }
            set { onCheckBoxClick = value; }
        }

        public bool ParentNodeShowCheckBox
        {
            get { return parentNodeShowCheckBox; }
            set { parentNodeShowCheckBox = value; }
        }
    }
}
