using System;
using System.Collections.Generic;
using System.Collections;
using Galbenia.Common.Serialization;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// 表格配置文件Json格式存储提供程序
	/// </summary>
	public class GridConfigJsonFileStore : UIConfigJsonFileStoreBase, IGridConfigStoreProvider
	{
		internal const string ConfigKind = "grid";

		private const string cBandColumnsWidth = "BandColumnsWidth";

		private const string customConfigKey = "CustomConfig";

		private const string cColumnsWisth = "ColumnsWidth";

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="userIdSessionVarName"></param>
		public GridConfigJsonFileStore(string userIdSessionVarName)
			: base(userIdSessionVarName)
		{
		}

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="profileKeySessionVarName"></param>
		/// <param name="userIdSessionVarName"></param>
		public GridConfigJsonFileStore(string profileKeySessionVarName, string userIdSessionVarName)
			: base(profileKeySessionVarName, userIdSessionVarName)
		{
		}

		/// <summary>
		/// 获取配置种类
		/// </summary>
		/// <returns></returns>
		protected override string GetConfigKind()
		{
			return ConfigKind;
		}

		/// <summary>
		/// 保存数据
		/// </summary>
		public virtual void SaveData(string gridId, GridConfigData data)
		{
			if (IsCustomConfig(data) && this is IGridConfigBeforeSaveData)
			{
				(this as IGridConfigBeforeSaveData).BeforeSaveData(gridId, data);
			}

			if (data != null && data.ContainsKey(cBandColumnsWidth))
			{
				data.Remove(cBandColumnsWidth);
			}
			base.SaveData(gridId, data);
		}

        /// <summary>
        /// 加载视图配置数据
        /// </summary>
        /// <param name="gridId"></param>
        /// <returns></returns>
        public virtual GridConfigData LoadData(string gridId)
        {
            var data = base.LoadData<GridConfigData>(gridId);
            if (IsCustomConfig(data) && this is IGridConfigAfterLoadData)
            {
                if (!data.ContainsKey(cColumnsWisth))
                {
                    IHashObject columnsWidth = new HashObject();
                    data.Add(cColumnsWisth, columnsWidth);
                }
                (this as IGridConfigAfterLoadData).AfterLoadData(gridId, data);
            }
            return data;
        }

		private bool IsCustomConfig(object data)
		{
			return data != null && data is IHashObject && ((IHashObject)data).GetValue<bool>(customConfigKey);
		}
	}

	/// <summary>
	/// 表格配置数据
	/// </summary>
	[Serializable]
	public class GridConfigData : HashObject
	{
		/// <summary>
		/// 构造
		/// </summary>
		public GridConfigData()
		{
		}
#if !DotNetCore
		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected GridConfigData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}
#endif

		/// <summary>
		/// PageSize
		/// </summary>
		public int PageSize
		{
			get
			{
				return GetValue<int>("PageSize");
			}
		}

		/// <summary>
		/// FrozenColumnCount
		/// </summary>
		public int FrozenColumnCount
		{
			get
			{
				return GetValue<int>("FrozenColumnCount");
			}
		}

		/// <summary>
		/// ColumnsCaption
		/// </summary>
		public IHashObject ColumnsCaption
		{
			get
			{
				return GetValue<IHashObject>("ColumnsCaption");
			}
		}

		/// <summary>
		/// ColumnsVisible
		/// </summary>
		internal IHashObject ColumnsVisible
		{
			get
			{
				return GetValue<IHashObject>("ColumnsVisible");
			}
		}

		/// <summary>
		/// ColumnsWidth
		/// </summary>
		public IHashObject ColumnsWidth
		{
			get
			{
				return GetValue<IHashObject>("ColumnsWidth");
			}
		}

		/// <summary>
		/// IsBaseInfoExpand
		/// </summary>
		internal IHashObject IsBaseInfoExpand
		{
			get
			{
				return GetValue<IHashObject>("ColumnsIsBaseInfoExpand");
			}
		}

		/// <summary>
		/// IsReportFormula
		/// </summary>
		public IHashObject IsReportFormula
		{
			get
			{
				return GetValue<IHashObject>("ColumnsIsReportFormula");
			}
		}

        /// <summary>
        /// DataType
        /// </summary>
        public IHashObject DataType
        {
            get
            {
                return GetValue<IHashObject>("DataType");
            }
        }

        /// <summary>
        /// ColumnTypeName
        /// </summary>
        public IHashObject ColumnTypeName
        {
            get
            {
                return GetValue<IHashObject>("ColumnsTypeName");
            }
        }

		/// <summary>
		/// ColumnsDisplayOrder
		/// </summary>
		public IList ColumnsDisplayOrder
		{
			get
			{
				return GetValue<IList>("ColumnsDisplayOrder");
			}
			set
			{
				this["ColumnsDisplayOrder"] = value;
			}
		}

        /// <summary>
        /// ColumnsAlign
        /// </summary>
        public IHashObject ColumnsAlign
        {
            get
            {
                return GetValue<IHashObject>("ColumnsAlign");
            }
            set
            {
                this["ColumnsAlign"] = value;
            }
        }

        /// <summary>
        /// ColumnsFormat
        /// </summary>
        public IHashObject ColumnsFormat
        {
            get
            {
                return GetValue<IHashObject>("ColumnsFormat");
            }
            set
            {
                this["ColumnsFormat"] = value;
            }
        }


        /// <summary>
        /// ClearColumnsDisplayOrder
        /// </summary>
        public void ClearColumnsDisplayOrder()
		{
			Remove("ColumnsDisplayOrder");
		}
	}
}
