namespace Galbenia.Web.Script
{
	public enum HAlign
	{
		/// <summary>
		/// Left is 0, so an unset HAlign is Left.
		/// </summary>
		Left,
		Center,
		Right,
		/// <summary>
		/// Last, so Left stays 0; writes no align attribute.
		/// </summary>
		None,
	}
}
