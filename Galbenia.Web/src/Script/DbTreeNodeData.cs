/*
 * A tree node made from one data row, with the text column cast to string as its label, so a
 * non-string value throws, and DbHelper.DataRowToObject's result as its data.
 */
using System.Data;

namespace Galbenia.Web.Script {
    internal class DbTreeNodeData : TreeNodeData {
        public DbTreeNodeData(DataRow row, string textFieldName) :
            // 注意这里必须新生成数据
            base((string)row[textFieldName], DbHelper.DataRowToObject(row)) {
        }
    }
}
