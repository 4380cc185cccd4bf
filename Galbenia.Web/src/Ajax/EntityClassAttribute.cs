/*
 * Marks a class with an optional table name and a key-casing flag. The attribute only stores them:
 * TableName defaults to null and LowerCaseKey defaults to true.
 */
using System;
using Galbenia.Web.Data;

namespace Galbenia.Web.Ajax
{
    [AttributeUsage(AttributeTargets.Class)]
    public class EntityClassAttribute : Attribute
    {
        private string _tableName = null;
        private bool _lowerCaseKey = true;

        public EntityClassAttribute()
        {
        }

        /// <summary>
        /// 主键大小写统一，
        /// 请不要设置成false,不然不能从json 转换到对象
        /// </summary>
        public bool LowerCaseKey
        {
            get { return _lowerCaseKey; }
            set { _lowerCaseKey = value; }
        }

        public string TableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }
    }
}
