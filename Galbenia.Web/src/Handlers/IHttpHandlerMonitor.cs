/*
 * Monitors script and ajax handling: Before hooks return a flag plus out data, After hooks return
 * data, SummaryProcess gets both, and OnError gets exceptions.
 */
using System;

namespace Galbenia.Web.Handlers
{
	public interface IHttpHandlerMonitor
	{
		bool BeforeScriptHandler(Script.Controller controller, out string data);
		string AfterScriptHandler();
		bool BeforeAjaxHandler(object target, string methodName, object methodParams, out string data);
		string AfterAjaxHandler();
		void SummaryProcess(string beforeData, string afterData, System.Web.HttpContext context);

		void OnError(System.Web.HttpContext context, System.Exception exp);
	}
}
