/*
 * Turns the column-expansion descriptions a pager data source can supply into an object array for
 * the client, or null when there is nothing to send. A source opts in by implementing one of three
 * interfaces. The code creates an empty ColumnExpandInfo, ColumnExpandInfoList or
 * SingleColumnExpandInfo, lets the source fill it through ExpandColumn or ExpandColumns, and wraps
 * each filled entry in _ScriptColumnExpandInfo. The object overload dispatches to private
 * converters, while the two public overloads repeat the conversion for a separately passed
 * instance.
 */
using Galbenia.Web.DataSources;
using Galbenia.Web.Script;
using System.Web;
using System.Web.SessionState;

namespace Galbenia.Web.Caches
{
    /// <summary>
    /// 数据源列扩展信息的扩展方法
    /// </summary>
    public static class PagerInfoExtensions
    {
        
        /// <summary>
        /// 给客户端返回数据源中列的描述信息
        /// </summary>
        /// <param name="dataSource">数据源</param>
        /// <returns>列的描述信息</returns>
        internal static object GetDataSourceColumnExpands(this object dataSource)
        {
            // Checks the interfaces in a fixed order: IPagerDataColumnExpand, then
            // IPagerDataColumnExpands, then IPagerDataSingleColumnExpand. A source implementing
            // several is handled only as the first match, and null or any other type yields null.
            if (dataSource is IPagerDataColumnExpand)
            {
                return IPagerDataColumnExpandToArry((IPagerDataColumnExpand)dataSource);
            }
            else if (dataSource is IPagerDataColumnExpands)
            {
                return IPagerDataColumnExpandsToArry((IPagerDataColumnExpands)dataSource);
            }
            else if (dataSource is IPagerDataSingleColumnExpand)
            {
                return IPagerDataSingleColumnExpandToArry((IPagerDataSingleColumnExpand)dataSource);
            }
            return null;
        }
        /// <summary>
        /// 将IPagerDataColumnExpand转为数组
        /// </summary>
        /// <param name="dataSource"></param>
        /// <returns></returns>
        private static object IPagerDataColumnExpandToArry(IPagerDataColumnExpand dataSource)
        {
            if (dataSource == null)
            {
                return null;
            }
            ColumnExpandInfo expandInfo = new ColumnExpandInfo();
            dataSource.ExpandColumn(expandInfo);
            // An entry left without a Name counts as no expansion, so the caller gets null rather
            // than a one-element array.
            if (string.IsNullOrEmpty(expandInfo.Name))
            {
                return null;
            }
            _ScriptColumnExpandInfo info = new _ScriptColumnExpandInfo(expandInfo);
            return new object[] { info };
        }
        /// <summary>
        /// 将IPagerDataColumnExpands转为数组
        /// </summary>
        /// <param name="dataSource"></param>
        private static object IPagerDataColumnExpandsToArry(IPagerDataColumnExpands dataSource)
        {
            if (dataSource == null)
            {
                return null;
            }
            ColumnExpandInfoList infoList = new ColumnExpandInfoList();
            dataSource.ExpandColumns(infoList);
            // An empty list gives null, not an empty array. With three entries, the array holds
            // three wrappers in list order.
            if (infoList.Count > 0)
            {
                object[] result = new object[infoList.Count];
                for (int i = 0; i < infoList.Count; ++i)
                {
                    result[i] = new _ScriptColumnExpandInfo(infoList[i]);
                }
                return result;
            }
            return null;
        }
        /// <summary>
        /// 将IPagerDataSingleColumnExpand转为数组
        /// </summary>
        /// <param name="dataSource"></param>
        private static object IPagerDataSingleColumnExpandToArry(IPagerDataSingleColumnExpand dataSource)
        {
            if (dataSource == null)
            {
                return null;
            }
            // Follows the same shape as the ColumnExpandInfo path, but passes a
            // SingleColumnExpandInfo to that interface's ExpandColumn.
            SingleColumnExpandInfo expandInfo = new SingleColumnExpandInfo();
            dataSource.ExpandColumn(expandInfo);
            if (string.IsNullOrEmpty(expandInfo.Name))
            {
                return null;
            }
            _ScriptColumnExpandInfo info = new _ScriptColumnExpandInfo(expandInfo);
            return new object[] { info };
        }

        /// <summary>
        /// 给客户端返回IPagerDataColumnExpand中列的描述信息
        /// </summary>
        /// <param name="pageInfo">页面数据源信息</param>
        /// <param name="dataSource">实例化的页面数据源</param>
        /// <returns>列的描述信息</returns>
        public static object GetDataSourceColumnExpands(this IPagerDataColumnExpand pageInfo, object dataSource)
        {
            // Only the dataSource argument is inspected and filled; a null or non-implementing
            // instance returns null.
            if (!(dataSource is IPagerDataColumnExpand))
            {
                return null;
            }
            IPagerDataColumnExpand dataColumnExpand = dataSource as IPagerDataColumnExpand;
            ColumnExpandInfo expandInfo = new ColumnExpandInfo();
            dataColumnExpand.ExpandColumn(expandInfo);
            // A non-empty Name gives a one-element array; an empty or null Name gives null.
            if (!string.IsNullOrEmpty(expandInfo.Name))
            {
                _ScriptColumnExpandInfo info = new _ScriptColumnExpandInfo(expandInfo);
                return new object[] { info };
            }
            return null;
        }

        /// <summary>
        /// 给客户端返回IPagerDataColumnExpands中列的描述信息
        /// </summary>
        /// <param name="pageInfo">页面数据源信息</param>
        /// <param name="dataSource">实例化的页面数据源</param>
        /// <returns>列的描述信息</returns>
        public static object GetDataSourceColumnExpands(this IPagerDataColumnExpands pageInfo, object dataSource)
        {
            // The list is filled by the passed instance, and a result array is built only when at
            // least one entry was added.
            if (!(dataSource is IPagerDataColumnExpands))
            {
                return null;
            }
            ColumnExpandInfoList dataList = new ColumnExpandInfoList();
            (dataSource as IPagerDataColumnExpands).ExpandColumns(dataList);
            if (dataList.Count > 0)
            {
                object[] result = new object[dataList.Count];
                for (int i = 0; i < dataList.Count; ++i)
                {
                    result[i] = new _ScriptColumnExpandInfo(dataList[i]);
                }
                return result;
            }
            return null;
        }
    }
}
