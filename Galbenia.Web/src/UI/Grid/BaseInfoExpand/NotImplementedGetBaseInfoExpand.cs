/*
 * Placeholder IGetBaseInfoExpand in which every member throws NotImplementedException. If it were
 * set as Settings.IGetBaseInfoExpand, the null checks in BaseInfoConfig and GridConfig would pass.
 * Each call would then throw to the client instead of returning the empty fallback.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Script;
using Galbenia.Web.UI.Grid.BaseInfoExpand.Model;

namespace Galbenia.Web.UI.Grid.BaseInfoExpand
{
    internal class NotImplementedGetBaseInfoExpand:IGetBaseInfoExpand
    {
        /// <summary>
        /// 基础资料表根据关键字取得的数据
        /// </summary>
        /// <param name="input">查询条件</param>
        /// <returns></returns>
        public IHashObjectList GetBaseInfo(BaseInfoInputEntity input)
        {
            throw new NotImplementedException();
        }

        public Galbenia.Web.UI.Grid.BaseInfoExpand.XMLConfig GetBaseInfoConfig(string TypeName, string DisplayField, string ExcludeField, string CaptionClass)
        {
            throw new NotImplementedException();
        }

        public IHashObject GetBaseInfoExpand(Dictionary<string, BaseInfoExpandEntity> entity)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 基础资料关键数据组合到表或实体中
        /// </summary>
        /// <param name="table"></param>
        /// <param name="KeyId"></param>
        /// <returns></returns>
        public DataTable JoinBaseInfo(DataTable table, string KeyId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Overload for item lists. A call with a DataTable argument binds to the DataTable
        /// overload above at compile time.
        /// </summary>
        public object JoinBaseInfo(object ItemList, string KeyId)
        {
            throw new NotImplementedException();
        }
    }
}
