namespace Galbenia.Web.Script.UI.Configurations
{
    /// <summary>
    /// Marker of the per-application control configurations that controls resolve from IoC.
    /// </summary>
    public interface IControlsConfiguration
    {
    }
}
