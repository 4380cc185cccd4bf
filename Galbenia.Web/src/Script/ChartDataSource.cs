/*
 * Provides the base for chart data sources: it holds the ordered list of chart items and gives
 * each new item a palette colour by position, while subclasses decide how incoming query
 * parameters are stored. ChartCommon.InitDataSource sets the converter and then calls
 * SetQueryParams; both subclasses end by calling DoRefresh, where a derived source rebuilds its
 * items.
 */
using System;
using System.Collections.Generic;

using Galbenia.Web.Script;
using System.Web;
using Galbenia.Web.Ajax;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// 统计图数据源基类
	/// </summary>
	[Serializable]
	public abstract class ChartDataSourceBase
	{
		private IList<ChartItem> chartItems = new List<ChartItem>();
		/// <summary>
		/// Not serialized, so after deserialization it is null until SetObjectConverter is called
		/// again; ConvertToType depends on it.
		/// </summary>
		[NonSerialized]
		private IObjectConverter objectConverter;
		public abstract void SetQueryParams(IDictionary<string, object> queryParams);

		internal void SetObjectConverter(IObjectConverter objectConverter)
		{
			this.objectConverter = objectConverter;
		}

		protected T ConvertToType<T>(IDictionary<string, object> queryParams)
		{
			return (T)this.objectConverter.ConvertObjectToType(queryParams, typeof(T));
		}

		/// <summary>
		/// 刷新数据
		/// </summary>
		protected virtual void DoRefresh()
		{
		}

		public IList<ChartItem> ChartItems
		{
			get
			{
				return chartItems;
			}
		}
		/// <summary>
		/// 清除所有数据
		/// </summary>
		public void ClearItems()
		{
			this.chartItems.Clear();
		}
		/// <summary>
		/// 添加一个新项目
		/// </summary>
		/// <returns></returns>
		public ChartItem AddItem()
		{
			return AddItem(string.Empty);
		}
		/// <summary>
		/// 添加一个新项目
		/// </summary>
		public ChartItem AddItem(string Title)
		{
			// The item is added before its colour is chosen, so Count - 1 is the new item's own
			// index: the first item gets palette entry 0.
			ChartItem item = new ChartItem();
			this.chartItems.Add(item);
			item.Title = Title;
			string webColor=ChartCommon.MakeColor(chartItems.Count - 1);
			item.WebColor = webColor;
            item.Color = ChartCommon.ToColor(webColor);
			return item;
		}

		public ChartItem AddItem(string Title, double Value)
		{
			ChartItem item = AddItem(Title);
			// A single-value item stores its value under key 1, matching the 1-based keys that
			// AddCoordinate uses.
			item.Data.Add(1, Value);
			return item;
		}

		/// <summary>
		/// 分隔标签
		/// </summary>
		private bool isBetweenLabels = true;
		public bool IsBetweenLabels
		{
			get
			{
				return isBetweenLabels;
			}
			set
			{
				isBetweenLabels = value;
			}
		}
	}

	[Serializable]
	public class ChartDataSource : ChartDataSourceBase
	{
		protected IDictionary<string, object> queryParams;
		/// <summary>
		/// False replaces the whole parameter set on each call; true merges new keys into the
		/// existing set.
		/// </summary>
		private bool saveQueryParams = false;
		public ChartDataSource()
		{
			queryParams = new HashObject();
		}

		public ChartDataSource(bool saveQueryParams)
			: this()
		{
			this.saveQueryParams = saveQueryParams;
		}
		public override void SetQueryParams(IDictionary<string, object> queryParams)
		{
			if (!this.saveQueryParams)
			{
				// Without saving, the incoming dictionary, even null, replaces the old one
				// outright.
				this.queryParams = queryParams;
			}
			else if (queryParams != null)
			{
				if (this.queryParams == null)
				{
					this.queryParams = new HashObject();
				}
				foreach (KeyValuePair<string, object> item in queryParams)
				{
					// A repeated key overwrites the saved value; keys that are absent from the new
					// set keep their old values.
					this.queryParams[item.Key] = item.Value;
				}
			}
			DoRefresh();
		}
	}

	[Serializable]
	public class ChartDataSource<T> : ChartDataSourceBase where T : new()
	{
		protected T queryParams;
		public ChartDataSource()
		{
			queryParams = new T();
		}
		public override void SetQueryParams(IDictionary<string, object> queryParams)
		{
			// Requires the object converter to be set first, which ChartCommon.InitDataSource
			// does.
			this.queryParams = ConvertToType<T>(queryParams);
            DoRefresh();
		}
	}
}
