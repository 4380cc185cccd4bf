/*
 * Builds a string ID from a ConfigIdCreatorEntity.
 */
namespace Galbenia.Web.Script.UI {
	public interface IConfigIdCreator
	{
		string GenerateID(ConfigIdCreatorEntity entity);
	}
}
