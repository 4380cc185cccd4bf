using System;

namespace Galbenia.Web.Models
{
	/// <summary>
	/// One condition of a multi-filter: field, value, value kind ("text", "number" or "date"),
	/// operator code, and how it joins the condition before it.
	/// </summary>
	[Serializable]
	public sealed class DataMulFilterItem
	{
		private string dataField;
		private string value;
		private string dataType;
		private int operatorType;
		private MulFilterTypeEnum andOr;

		public DataMulFilterItem(string dataField, string value, string dataType, int operatorType, MulFilterTypeEnum andOr)
		{
			this.dataField = dataField;
			this.value = value;
			// The kind picks the operation by name, so a missing kind is taken as text.
			this.dataType = dataType ?? "text";
			this.operatorType = operatorType;
			this.andOr = andOr;
		}

		public string DataField
		{
			get { return dataField; }
		}

		public string Value
		{
			get { return value; }
		}

		public string DataType
		{
			get { return dataType; }
		}

		public int OperatorType
		{
			get { return operatorType; }
		}

		public MulFilterTypeEnum AndOr
		{
			get { return andOr; }
		}
	}
}
