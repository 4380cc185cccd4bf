/*
 * Wraps a root node's children in a new top-level node whose GetScriptData returns null. The same
 * child node objects are shared by both collections.
 */
namespace Galbenia.Web.Script {
    /// <summary>
    /// 树形数据适配层，避免返回RootNode(C#端需要删减引用)，但是下面的节点可以保留。
    /// </summary>
    public class TreeDataSource : ITreeNode {
        /// <summary>
        //  注意，这里根节点的ChildNode会全部移到当前类型中
        /// </summary>
        /// <param name="rootNode"></param>
        public TreeDataSource(ITreeNode rootNode) {
            // Adds a reference to each child; rootNode's own collection is left unchanged, and a
            // null rootNode throws.
            foreach (ITreeNode node in rootNode.ChildNodes) {
                this.childNodes.Add(node);
            }
        }

        private TreeNodeCollection childNodes = new TreeNodeCollection();

        public TreeNodeCollection ChildNodes {
            get {
                return childNodes;
            }
        }

        public object GetScriptData() {
            // 不能直接返回当前对象，在C#端，有些引用需要删除
            return null;
        }
    }
}
