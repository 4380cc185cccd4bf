namespace Galbenia.Web.Handlers.Exporting
{
    /// <summary>
    /// Where a popup (a help window) is placed; Default leaves it to the client.
    /// </summary>
    public enum Position
    {
        Default
    }
}
