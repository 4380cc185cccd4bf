/*
 * Declares an empty internal class with no members or state.
 */
namespace Galbenia.Web.Themes
{
    internal class SkinUtils
    {
    }
}
