/*
 * Checks from the HttpContext whether an alternate login applies.
 */
using System.Web;

namespace Galbenia.Web.Script
{
	public interface IAlternateLogin
	{
		bool CheckAlternateLogin(HttpContext context);
	}
}
