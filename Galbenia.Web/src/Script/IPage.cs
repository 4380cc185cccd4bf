namespace Galbenia.Web.Script
{
    /// <summary>
    /// Marks a controller that serves a whole page.
    /// </summary>
    public interface IPage
    {
    }
}
