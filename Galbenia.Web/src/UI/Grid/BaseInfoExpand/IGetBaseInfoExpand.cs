using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.UI.Grid.BaseInfoExpand.Model;

namespace Galbenia.Web.UI.Grid.BaseInfoExpand
{
    /// <summary>
    /// Base data lookup and its joins onto lists or DataTables.
    /// </summary>
    public interface IGetBaseInfoExpand
    {
        /// <summary>
        /// 获取基本数据
        /// </summary>
        Galbenia.Web.Script.IHashObjectList GetBaseInfo(BaseInfoInputEntity input);

        /// <summary>
        /// 基础资料自定义字段
        /// </summary>
        Galbenia.Web.Script.IHashObject GetBaseInfoExpand(Dictionary<string, BaseInfoExpandEntity> entity);

        /// <summary>
        /// 获取基础资料配置文件
        /// </summary>
        /// <returns>输出一个Config</returns>
        XMLConfig GetBaseInfoConfig(string TypeName, string DisplayField, string ExcludeField, string CaptionClass);

        /// <summary>
        /// 将基础资料的数据与ItemList进行ORM的操作
        /// </summary>
        /// <param name="ItemList">所要进行ORM的集合</param>
        /// <param name="KeyId">KeyId标识</param>
        object JoinBaseInfo(object ItemList, string KeyId);
        
        /// <summary>
        /// 为datatable加载基础资料信息
        /// </summary>
        /// <param name="table">需要加载的datatable</param>
        /// <param name="KeyId">keyid</param>
        DataTable JoinBaseInfo(DataTable table, string KeyId);
    }
}
