namespace Galbenia.Expressions
{
	/// <summary>
	/// An object whose named values an expression reads, as in ${Request.id} or ${rowData.Name}.
	/// </summary>
	public interface IPropertyGetter
	{
		object GetValue(string name);
	}
}
