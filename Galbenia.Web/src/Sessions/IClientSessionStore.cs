/*
 * Returns session data as an IHashObject for a ClientSessionStoreEntity.
 */
using Galbenia.Web.Script;

namespace Galbenia.Web.Sessions
{
	public interface IClientSessionStore
	{
		IHashObject GetData(ClientSessionStoreEntity entity);
	}
}
