/*
 * Extends the WebControl script setup by registering the controlsEx.js resource include with the
 * page each time InitScript runs, after the base properties have been collected.
 */
namespace Galbenia.Web.Script.UI
{
    public class WebControlEx : WebControl
    {
        #region Fields (1) 

        internal const string ControlsExJs = "js/controlsEx.js";

        #endregion Fields 

        #region Protected Methods (1) 

        protected override void InitScript()
        {
            base.InitScript();
            this.Page.RegisterGalbeniaScriptResourceInclude(ControlsExJs);
        }

        #endregion Protected Methods 
    }
}
