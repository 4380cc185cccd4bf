/*
 * Session access by string key, with an Abandon call.
 */
using System;

namespace Galbenia.Web.Script
{
	public interface ISessionGateway
	{
		Object this[String name]{ get; set; }
		void Abandon();
	}
}
