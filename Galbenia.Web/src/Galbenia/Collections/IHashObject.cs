using System.Collections.Generic;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// A name/value object: the rows, parameters and settings that pages, services and the client
	/// exchange.
	/// </summary>
	public interface IHashObject : IDictionary<string, object>
	{
		/// <summary>
		/// The value converted to T; default(T) when the name is missing or the value is null.
		/// </summary>
		T GetValue<T>(string name);

		/// <summary>
		/// The value converted to T; defaultValue when the name is missing or the value is null.
		/// </summary>
		T GetValue<T>(string name, T defaultValue);

		/// <summary>
		/// A shallow copy: the values themselves are shared.
		/// </summary>
		IHashObject Clone();

		/// <summary>
		/// Writes every entry into target, replacing the values of names it already has.
		/// </summary>
		void CopyTo(IHashObject target);
	}
}
