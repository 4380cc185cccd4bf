/*
 * Returns a GridConfigLimitEntity from a parameterless Limit call.
 */
namespace Galbenia.Web.UI.Grid
{
    public interface IGridConfigLimitProvider
    {
        GridConfigLimitEntity Limit();
    }
}
