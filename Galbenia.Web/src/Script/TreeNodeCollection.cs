/*
 * A list of ITreeNode used as the child collection by the tree node types here.
 */
namespace Galbenia.Web.Script
{
    /// <summary>
    /// InputType:TreeNodeData
    /// </summary>
    public class TreeNodeCollection : System.Collections.Generic.List<ITreeNode>
    {
        public TreeNodeCollection()
        {

        }
    }
}
