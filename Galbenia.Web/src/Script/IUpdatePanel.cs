/*
 * Exposes an update panel's client-side id.
 */
using System;

namespace Galbenia.Web.Script
{
	public interface IUpdatePanel
	{
		String ClientID { get; }
	}
}
