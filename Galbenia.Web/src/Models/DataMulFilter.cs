using System;
using System.Text;

namespace Galbenia.Web.Models
{
	/// <summary>
	/// The grid's multi-filter: groups of conditions, read as one filter expression.
	/// </summary>
	[Serializable]
	public sealed class DataMulFilter
	{
		private DataMulFilterGroup[] groups;

		public DataMulFilter(DataMulFilterGroup[] groups)
		{
			this.groups = groups ?? new DataMulFilterGroup[0];
		}

		/// <summary>
		/// Each non-empty group in brackets, joined by OR when the group's Type is Or and by AND
		/// otherwise; empty when there is no condition. For example "( a LIKE '%x%' ) OR ( b = '1' )".
		/// </summary>
		public string SqlExpr
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (DataMulFilterGroup group in groups)
				{
					string expr = group.SqlExpr;
					if (expr.Length == 0)
					{
						continue;
					}
					if (sb.Length > 0)
					{
						sb.Append(group.Type == MulFilterTypeEnum.Or ? " OR " : " AND ");
					}
					sb.Append('(').Append(expr).Append(')');
				}
				return sb.ToString();
			}
		}
	}
}
