/*
 * A general tree node that holds display text, an arbitrary data object and child nodes. The
 * AddChild overloads that take text create the child, attach it and return it, so deeper levels
 * can be built from the returned node. GetScriptData sends only text and data as a
 * _ScriptTreeNodeData; the children are not part of that object.
 */
namespace Galbenia.Web.Script {
    public class TreeNodeData : ITreeNode {
        private string text;
        private object data;
        private TreeNodeCollection childNodes = new TreeNodeCollection();
        public TreeNodeCollection ChildNodes {
            get {
                return childNodes;
            }
        }

        public TreeNodeData() {
        }
        public TreeNodeData(string text) {
            this.text = text;
        }
        public TreeNodeData(string text, object data) : this(text) {
            this.data = data;
        }

        public void AddChild(ITreeNode childNode) {
            childNodes.Add(childNode);
        }
        public TreeNodeData AddChild(string text) {
            TreeNodeData nodeData = new TreeNodeData(text);
            this.AddChild(nodeData);
            return nodeData;
        }
        public TreeNodeData AddChild(string text, object data) {
            TreeNodeData nodeData = new TreeNodeData(text, data);
            this.AddChild(nodeData);
            return nodeData;
        }

        // 客户端实际的得到对象
        public class _ScriptTreeNodeData {
            public string _text;
            public object _data;
            public _ScriptTreeNodeData(string text, object data) {
                _text = text;
                _data = data;
            }
        }

        /// <summary>
        /// Virtual so subclasses can supply other client data; a new object is created on each
        /// call.
        /// </summary>
        public virtual object GetScriptData() {
            return new _ScriptTreeNodeData(text, data);
        }

        public virtual string Text {
            get { return text; }
            set { text = value; }
        }
        public virtual object Data {
            get { return data; }
            set { data = value; }
        }
    }
}
