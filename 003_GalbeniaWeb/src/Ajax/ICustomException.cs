namespace Galbenia.Web.Ajax
{
	/// <summary>
	/// An exception that hands the client a value along with its message: a failed web method
	/// sends ReturnValue in the error JSON.
	/// </summary>
	public interface ICustomException
	{
		object ReturnValue { get; }
	}
}
