using System.Collections.Generic;

namespace Galbenia.Web.Script
{
	/// <summary>
	/// An ordered list of hash objects, such as query rows or the items sent to a client list.
	/// </summary>
	public interface IHashObjectList : IList<IHashObject>
	{
		void AddRange(IEnumerable<IHashObject> collection);
	}
}
