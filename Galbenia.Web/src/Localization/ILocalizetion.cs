/*
 * Pairs a localizer factory name with localization options for creating localizers.
 */
namespace Galbenia.Web.Localization
{
	public interface ILocalizetion
	{
		string LocalizerFactoryName { get; }

		LocalizetionOptions Options { get; }
	}
}
