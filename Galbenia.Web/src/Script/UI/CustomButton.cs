/*
 * Provides the behavior shared by the button controls: client script properties and events for
 * kind, web method, click and mouse events, plus optional help information. After the init script
 * is registered, the control renders its own child content when SupportsAction allows it. Width
 * and Height map onto the control's style.
 */
using System.Web.UI;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.UI
{
    public class CustomButton : WebControl
    {
        protected ButtonKind buttonKind;
        private string webMethod;
        private string onClick;
        private string _onMouseOver;

        private string _onMouseOut;

        /// <summary>
        /// Help information is only published when a help manager is configured and it returns an
        /// entry for this control's GUID.
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            if (Settings.HelpManager != null)
            {
                HelpInfo info = Settings.HelpManager.GetHelpInfo(this.GUID);
                if (info != null)
                {
                    base.AddScriptProperty("helpInfo", info.ToObject());
                }
            }
            base.AddScriptProperty("buttonKind", this.buttonKind, ButtonKind.None);
            base.AddScriptProperty("webMethod", this.webMethod);
            base.AddScriptEvent("click", this.onClick);
            base.AddScriptEvent("mouseOver", this._onMouseOver);
            base.AddScriptEvent("mouseOut", this._onMouseOut);
        }

        /// <summary>
        /// Children are rendered during init-script registration instead of inside the HTML tag;
        /// setting SupportsAction to false skips them.
        /// </summary>
        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            base.RegisterInitScript(writer);
            if (this.supportsAction)
            {
                this.InvokeBody(writer);
            }
        }

        public string OnMouseOver
        {
            get
            {
                return this._onMouseOver;
            }
            set
            {
                this._onMouseOver = value;
            }
        }

        public string OnMouseOut
        {
            get
            {
                return this._onMouseOut;
            }
            set
            {
                this._onMouseOut = value;
            }
        }

        protected bool SupportsAction
        {
            get
            {
                return this.supportsAction;
            }
            set
            {
                this.supportsAction = value;
            }
        }

        public ButtonKind ButtonKind
        {
            get
            {
                return this.buttonKind;
            }
            set
            {
                this.buttonKind = value;
            }
        }

        public string OnClick
        {
            get
            {
                return this.onClick;
            }
            set
            {
                this.onClick = value;
            }
        }

        public string WebMethod
        {
            get
            {
                return this.webMethod;
            }
            set
            {
                this.webMethod = value;
            }
        }

        public int Width
        {
            get
            {
                return base.Style.Width;
            }
            set
            {
                base.Style.Width = value;
            }
        }

        /// <summary>
        /// Sets line height to the same value so a single line of text sits vertically centered,
        /// for example Height 24 gives line-height "24px".
        /// </summary>
        public int Height
        {
            get
            {
                return base.Style.Height;
            }
            set
            {
                base.Style.Height = value;
                base.Style.LineHeight = value.ToString() + "px";
            }
        }

        private bool supportsAction = true;
    }
}
