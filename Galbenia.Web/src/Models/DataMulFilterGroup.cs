using System;
using System.Text;
using Galbenia.Web.Script.DataMulFilterFactory;

namespace Galbenia.Web.Models
{
	/// <summary>
	/// Conditions that are bracketed together; Type says how the group joins the group before it.
	/// </summary>
	[Serializable]
	public sealed class DataMulFilterGroup
	{
		private MulFilterTypeEnum type;
		private DataMulFilterItem[] items;

		public DataMulFilterGroup(MulFilterTypeEnum type, DataMulFilterItem[] items)
		{
			this.type = type;
			this.items = items ?? new DataMulFilterItem[0];
		}

		public MulFilterTypeEnum Type
		{
			get { return type; }
		}

		/// <summary>
		/// The items' conditions in order. The first one drops its joining word, so the text never
		/// starts with AND or OR.
		/// </summary>
		internal string SqlExpr
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (DataMulFilterItem item in items)
				{
					DataMulFilterOperation operation = Galbenia.Web.Script.DataMulFilterFactory.DataMulFilterFactory.CreateOperation(item);
					string expr = operation.GetSQLStr();
					if (sb.Length == 0)
					{
						expr = expr.Substring(operation.GetAndOr().Length);
					}
					sb.Append(expr);
				}
				return sb.ToString();
			}
		}
	}
}
