/*
 * NavTreeView and NavTreeNode turn TreeView markup into navigation. The view adds a defaultTarget
 * script property after the base TreeView setup. Each NavTreeNode replaces the plain text that
 * TreeNode.GetScriptData returns with a _ScriptNavTreeNode carrying the text, showPage, navUrl and
 * target. TreeView.GetNodeScriptData puts that object first in the node's nested list, ahead of
 * the lists for its children.
 */
using System;
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    /*
     * 导航树控件
     */
    [ChildType(new Type[] { }, TypeName = "TreeNode")]
    public class NavTreeView : TreeView
    {
        private string defaultTarget;

        protected override string GetScriptTypeName()
        {
            return "NavTreeView";
        }

        /**
         * @see WebControlEx#InitScript()
         */

        protected override void InitScript()
        {
            base.InitScript();
            // Added with no default argument, unlike most TreeView properties; null when
            // DefaultTarget was never set.
            AddScriptProperty("defaultTarget", defaultTarget);
        }


        public string DefaultTarget
        {
            get { return defaultTarget; }
            set { defaultTarget = value; }
        }
    }


    /**
     * </p>导航树节点，通过Text设置节点显示的文本,在NavUrl属性中设置导航的URL.
     * @see TreeView
     */
    [ChildType(new Type[] { }, TypeName = "TreeNode")]
    public class NavTreeNode : TreeNode
    {
        private string showPage;
        private string navUrl;
        private string target;

        /**
         * @see TreeNode#GetScriptData()
         */

        public override object GetScriptData()
        {
            // Passes the inherited Text, which DoTag requires to be non-null; showPage, navUrl and
            // target are passed on unchecked and may be null.
            return new _ScriptNavTreeNode(Text, showPage, navUrl, target);
        }


        public string ShowPage
        {
            get { return showPage; }
            set { showPage = value; }
        }


        public string NavUrl
        {
            get { return navUrl; }
            set { navUrl = value; }
        }


        public string Target
        {
            get { return target; }
            set { target = value; }
        }

        // Plain holder whose public fields form the node's script data; the text sits in _text
        // next to the three navigation fields.
        public class _ScriptNavTreeNode
        {
            public string showPage;
            public string navUrl;
            public string target;
            public string _text;

            public _ScriptNavTreeNode(string text, string showPage, string navUrl, string target)
            {
                _text = text;
                this.showPage = showPage;
                this.navUrl = navUrl;
                this.target = target;
            }
        }
    }
}
