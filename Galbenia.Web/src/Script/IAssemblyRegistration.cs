/*
 * Registration hook for an assembly; Register takes no arguments.
 */
namespace Galbenia.Web.Script
{
	public interface IAssemblyRegistration
	{
		void Register();
	}
}
