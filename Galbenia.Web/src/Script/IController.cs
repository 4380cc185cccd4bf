/*
 * Controller view of the current request: IoC resolver, HTTP context, request, session and client
 * parameters, plus AddClientContext, whose isServerContext flag defaults to true.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using Galbenia.Dependency;

namespace Galbenia.Web.Script
{
	public interface IController
	{
		IIocManager IocResolver { get; }
		HttpContext HttpContext { get; }
		HttpRequest Request { get; }
		HttpSessionState Session { get; }
		IDictionary<string, object> ClientParams { get; }
		IDictionary<string, object> AddClientContext(string key, object value, bool isServerContext = true);
	}
}
