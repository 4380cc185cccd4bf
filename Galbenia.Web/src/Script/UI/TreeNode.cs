/*
 * TreeNode is a markup tag that attaches itself to an enclosing ITreeNode and then runs its body.
 * Nested TreeNode tags thus attach under it and build the tree that TreeView.GetNodeScriptData
 * later walks, where each node contributes its Text.
 */
using System;
using System.Web.UI;

namespace Galbenia.Web.Script.UI
{
    /**
     * <p>简单节点标签,节点标签的文字在Text属性中设置。</p>
     * @see TreeView
     */
    [ChildType(new Type[] { }, TypeName = "TreeNode")]
    public class TreeNode : Tag, ITreeNode
    {
        private string text;

        private TreeNodeCollection childNodes = new TreeNodeCollection();

        public override void DoTag(HtmlTextWriter writer)
        {
            // Only null fails here; an empty Text still passes.
            if (text == null) {
                throw new MissingAttributeException("Text");
            }
            var treeView = (ITreeNode) FindAncestorWithType(typeof (ITreeNode));
            if (treeView == null)
            {
                throw new ScriptTagException("这个标签只能作为 ITreeNode 标签的子标签");
            }

            // Added before InvokeBody, so this node already sits in its parent when its own child
            // tags run and add themselves to its ChildNodes.
            treeView.ChildNodes.Add(this);
            InvokeBody(writer);
        }

        /**
         * ITree接口的实现
         */

        public TreeNodeCollection ChildNodes
        {
            get { return childNodes; }
        }

        /**
         * ITree接口的实现
         */

        public virtual object GetScriptData()
        {
            return text;
        }

        /**
         * 节点显示的文本。
         */

        public string Text
        {
            get { return text; }
            set { text = value; }
        }
    }
}
