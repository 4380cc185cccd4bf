/*
 * Tree node with child nodes and data for script output.
 */
namespace Galbenia.Web.Script
{
	public interface ITreeNode
	{
		TreeNodeCollection ChildNodes { get; }
		object GetScriptData();
	}
}
