/*
 * Contract for initializing the application context from the current HttpContext.
 */
using System.Web;

namespace Galbenia.Web.Common
{
	public interface IApplicationContext
	{
		void Initialize(HttpContext context);
	}
}
