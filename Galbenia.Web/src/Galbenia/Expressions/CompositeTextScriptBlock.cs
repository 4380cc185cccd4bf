namespace Galbenia.Web.Script.Internal
{
	/// <summary>
	/// The block that holds the constant and ${...} parts of one text run, in order; it runs them
	/// like any other ScriptBlock.
	/// </summary>
	internal class CompositeTextScriptBlock : ScriptBlock
	{
	}
}
