/*
 * Registers named localizer factories and creates localizers from a factory name plus options, or
 * from an ILocalizetion.
 */
namespace Galbenia.Web.Localization
{
	public interface IUserLocalizationFactory
	{
		IStringLocalizerFactory Register(string stringLocalizerFactory, IStringLocalizerFactory factory);
		IStringLocalizer Create(string stringLocalizerFactory, LocalizetionOptions location);
		IStringLocalizer Create(ILocalizetion localizetion);
	}
}
