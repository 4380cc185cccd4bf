/*
 * Base HttpApplication for Web Forms sites, exposing the usual Application_ and Session_ events as
 * virtual methods to override. Application_Start calls Initialize, whose body is empty, and every
 * other handler is empty.
 */
using Galbenia.Dependency;
using Galbenia.Exceptions;
using Galbenia.Modules;
using Galbenia.Web.Utilities;
using System;
using System.Web;

namespace Galbenia.Web.WebForms
{
	public abstract class GalbeniaApplication : System.Web.HttpApplication
	{
		public GalbeniaApplication()
		{ }

		/// <summary>
		/// Overrides should call the base method so that Initialize still runs.
		/// </summary>
		protected virtual void Application_Start(object sender, EventArgs e)
		{
			Initialize();
		}
		internal void Initialize()
		{
		}
		protected virtual void Application_End(object sender, EventArgs e)
		{
		}

		protected virtual void Session_Start(object sender, EventArgs e)
		{ }

		protected virtual void Session_End(object sender, EventArgs e)
		{ }

		protected virtual void Application_BeginRequest(object sender, EventArgs e)
		{ }

		protected virtual void Application_AuthenticateRequest(object sender, EventArgs e)
		{ }

		protected virtual void Application_PostAuthenticateRequest(object sender, EventArgs e)
		{ }

		protected virtual void Application_EndRequest(object sender, EventArgs e)
		{ }

		protected virtual void Application_Error(object sender, EventArgs e)
		{ }
	}
}
