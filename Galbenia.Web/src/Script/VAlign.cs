namespace Galbenia.Web.Script
{
	/// <summary>
	/// Top is 0 and is the default for an unset field.
	/// </summary>
	public enum VAlign
	{
		Top,
		Middle,
		Bottom,
		/// <summary>
		/// Last, so Top stays 0; writes no valign attribute.
		/// </summary>
		None
	}
}
