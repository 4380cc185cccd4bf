using Galbenia.Web.Script;
using System;
using System.Data;

namespace Galbenia.Web.DataSources
{
    /// <summary>
    /// 自定义分页数据源
    /// </summary>
    [Serializable]
    public abstract class CustomDbPagerDataSource : PagerDataSource
    {
        protected CustomDbPagerDataSource()
        {

        }

        /// <summary>
        /// 创建数据库Query实体
        /// </summary>
        /// <param name="connectionString">连接字符串</param>
        /// <param name="fieldNameToLower"></param>
        /// <returns></returns>
        protected DbHelper CreateDbHelper(string connectionString, bool fieldNameToLower = true)
        {
            // A blank connection string yields null rather than an exception, so callers must
            // check the result.
            if (string.IsNullOrWhiteSpace(connectionString)) { return default(DbHelper); }
            return new DbHelper(connectionString, fieldNameToLower) { IsSelecting = true };
        }



        /// <summary>
        /// 获取查询条件，多个时以AND连接
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        protected virtual string GetDataViewFilter(DataTable table)
        {
            // The " AND " joiner is set only when Filter gives an expression. Example: Filter "a=1"
            // plus MulFilter "b=2" gives "a=1 AND b=2", and MulFilter alone gives "b=2".
            string result = string.Empty;
            string or = "";
            if (this.Filter != null)
            {
                result = this.Filter.GetDataViewFilter(table);
                or = string.IsNullOrEmpty(result) ? "" : " AND ";
            }
            if (this.MulFilter != null && !string.IsNullOrEmpty(this.MulFilter.SqlExpr))
            {
               result += or+ this.MulFilter.SqlExpr;
            }
            return result;
        }
    }
}
