/*
 * Builds a tree of nodes from a flat DataTable whose rows point to their parent by id. Init groups
 * rows by the text of their parent id, then InitNode walks down from rootId, building each child's
 * subtree before attaching the child. The nodes go under the supplied rootNode when one is given,
 * otherwise under this object's own ChildNodes.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Galbenia.Web.Script {
    /// <summary>
    /// 比较自动的对树形数据适配数据库的方式。
    /// </summary>
    public class DbTreeDataSource : ITreeNode {
        public DbTreeDataSource(DataTable table, string textFieldName, string idFieldName, string parentIdFieldName, object rootId) :
            this(null, table, textFieldName, idFieldName, parentIdFieldName, rootId) {
        }
        public DbTreeDataSource(ITreeNode rootNode, DataTable table, string textFieldName, string idFieldName, string parentIdFieldName, object rootId) {
            this.rootNode = rootNode;

            if (table == null)
                throw new ArgumentNullException("table");
            if (string.IsNullOrEmpty(textFieldName))
                throw new ArgumentNullException("textFieldName");
            if (string.IsNullOrEmpty(idFieldName))
                throw new ArgumentNullException("idFieldName");
            if (string.IsNullOrEmpty(parentIdFieldName))
                throw new ArgumentNullException("parentIdFieldName");
            if (rootId == null)
                throw new ArgumentNullException("rootId");
            this.table = table;
            this.textFieldName = textFieldName;
            this.idFieldName = idFieldName;
            this.parentIdFieldName = parentIdFieldName;
            // Ids are compared as ToString text, so a root id of 0 matches parent values 0 or "0".
            this.rootId = rootId.ToString();

            Init();
        }

        private ITreeNode rootNode;

        private DataTable table;
        private string textFieldName;
        private string idFieldName;
        private string parentIdFieldName;
        private string rootId;
        private IDictionary<string, IList<DataRow>> tableCache;

        /// <summary>
        /// Rows whose parent id is never reached from rootId stay in the cache and are left out of
        /// the tree.
        /// </summary>
        private void Init() {
            tableCache = new Dictionary<string, IList<DataRow>>();
            foreach (DataRow row in table.Rows) {
                string parentId = row[parentIdFieldName].ToString();
                IList<DataRow> parentList = tableCache.ContainsKey(parentId) ? tableCache[parentId] : null;
                if (parentList == null) {
                    parentList = new List<DataRow>();
                    tableCache[parentId] = parentList;
                }
                parentList.Add(row);
            }

            // When rootNode is supplied the children are attached there and this object's
            // ChildNodes stays empty.
            InitNode(rootNode ?? this, rootId);
        }
        private void InitNode(ITreeNode node, string parentId) {
            IList<DataRow> list = tableCache.ContainsKey(parentId) ? tableCache[parentId] : null;
            // Removing the group before recursing expands each parent id at most once, so rows
            // that cycle back to an ancestor find no children and the recursion ends. Example:
            // rows A (id 1, parent 0) and B (id 2, parent 1) with rootId 0 give root, then A, then
            // B under A.
            tableCache.Remove(parentId);// 防止死循环
            if (list != null) {
                foreach (DataRow childRow in list) {
                    DbTreeNodeData childData = new DbTreeNodeData(childRow, textFieldName);
                    string childId = childRow[idFieldName].ToString();

                    InitNode(childData, childId);

                    node.ChildNodes.Add(childData);
                }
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
