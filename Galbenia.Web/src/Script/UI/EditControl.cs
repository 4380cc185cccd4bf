/*
 * Server-side edit, label and layout controls that write their HTML tags and describe themselves
 * to a client script object. Most controls name their client type in GetScriptTypeName, and their
 * InitScript overrides pair the base call with AddScriptProperty or AddScriptEvent for their own
 * settings. Several controls use MaxValue or MinValue sentinels so that unset values are left out.
 * Rendering is split so that BeginRender opens the tag and EndRender writes attributes, text and
 * the closing tag; SpacerBase drives that pair itself through RenderTag. NumberEdit takes per-type
 * digit rules from a resolved configuration and reconciles them with precision and scale before
 * emitting them.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Galbenia.Common;
using Galbenia.Web.Security;
using Galbenia.Web.Html;
using Galbenia.Web;
using Galbenia.Web.HttpModules;
using Galbenia.Web.UI.Grid;
using Galbenia.Web.UI;
using System.Configuration.Provider;
using Galbenia.Web.Script.Serialization;
using Galbenia.Web.Script.UI.Configurations;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// Numeric editor whose digit rules can come from a configuration keyed by TypeName, applied
	/// during InitScript before the numeric settings are written to the client.
	/// </summary>
	public class NumberEdit : ButtonEditBase
	{
		/// <summary>
		/// Resolved once in the constructor; when it is null, NumberDigit yields an empty map and
		/// no digit rule is applied.
		/// </summary>
		private INumberDigitConfiguration numberConfiguration;

		public NumberEdit()
		{
			this.numberConfiguration = App.ResolveDefault<INumberDigitConfiguration>();
		}

		/// <summary>
		/// Lazily loads the type-name-to-digit map from the configuration and caches it. Without a
		/// configuration it returns a fresh empty dictionary on each call and caches nothing, so a
		/// later lookup still finds no entry.
		/// </summary>
		public IDictionary<string, Columns.NumberDigitEntity> NumberDigit
		{
			get
			{
				if (this.numberDigit == null)
				{
					if (this.numberConfiguration == null)
						return new Dictionary<string, Columns.NumberDigitEntity>();

					this.numberDigit = this.numberConfiguration.TypeNameList();
				}

				return this.numberDigit;
			}
		}

		private IDictionary<string, Columns.NumberDigitEntity> numberDigit;

        public string TypeName
        {
            get
            {
                return typeName;
            }
            set
            {
                this.typeName = value;
            }
        }

        public bool SupplyZero
        {
            get
            {
                return supplyZero;
            }
            set
            {
                supplyZero = value;
            }
        }
		/// <summary>
		/// Client-side type name registered for this control's script object; subclasses such as
		/// SpinEdit override it.
		/// </summary>
		protected override string GetScriptTypeName()
		{
			return "NumberEdit";
		}

		/// <summary>
		/// Overwrites NumberType, DecimalDigits and DecimalScale from the digit entry for TypeName,
		/// and does nothing when the map has no such key. With Digits=0 a PositiveFloat or
		/// PositiveInt becomes PositiveInt and any other type becomes Int. SupplyZero decides
		/// DecimalDigits: Digits=2 with SupplyZero gives DecimalDigits=2 and DecimalScale=2, while
		/// without it gives DecimalDigits=0 and DecimalScale=2.
		/// </summary>
		private void InitScript_Digit()
		{
			int scale = this.DecimalScale;

			Columns.NumberDigitEntity numberDigitEntity;
			if (!this.NumberDigit.TryGetValue(this.TypeName, out numberDigitEntity))
				return;

			int digits = numberDigitEntity.Digits;
			bool bSupplyZero = numberDigitEntity.SupplyZero;

			// Zero configured digits means the number has no fractional part, so the type is
			// narrowed to an integer kind while keeping the positive restriction.
			if (digits == 0)
			{
				switch (this.NumberType)
				{
					case NumberType.PositiveFloat:
					case NumberType.PositiveInt:
						this.NumberType = NumberType.PositiveInt;
						break;
					default:
						this.NumberType = NumberType.Int;
						break;
				}
			}

			if (bSupplyZero)
			{
				this.DecimalDigits = digits;
				this.DecimalScale = digits;
			}
			else
			{
				this.DecimalDigits = 0;
				this.DecimalScale = digits;
			}
		}

		protected override void InitScript()
		{
			base.InitScript();
            // TypeName and SupplyZero are sent as set on the control, before InitScript_Digit has
            // applied the configured entry.
            AddScriptProperty("typeName", this.TypeName);
            AddScriptProperty("supplyZero", this.SupplyZero);
			// Must run before numberType, decimalDigits and the precision checks below, because it
			// rewrites those fields and the emitted values must reflect the configuration.
			InitScript_Digit();
            AddScriptProperty("numberType", this.numberType, NumberType.Float);

            AddScriptProperty("decimalDigits", this.decimalDigits, 0);
            AddScriptProperty("replaceText", this.replaceText);

			if (this.defaultValue != null)
			{
                AddScriptProperty("defaultValue", this.defaultValue);
			}

			// decimal.MaxValue is the "not set" sentinel, so a value is only sent when one was
			// assigned.
			if (this.value != decimal.MaxValue)
			{
                AddScriptProperty("value", this.value);
			}

			// For positive integers with a maximum, precision is derived from the rounded
			// maximum's digit count and the scale is forced to 0. For example, 999.6 rounds to
			// 1000, whose text "1000" gives DecimalPrecision=4. Math.Round on decimal rounds
			// halves to even, so 2.5 becomes 2.
			if (this.maxValue != decimal.MaxValue && this.numberType == NumberType.PositiveInt)
			{
				this.maxValue = Math.Round(this.maxValue);
                this.DecimalPrecision = this.maxValue.ToString().Length;
				this.DecimalScale = 0;
			}

            // Uses the property so that an unset or non-positive precision falls back to
            // Settings.DecimalPrecision. A precision of 0 or less sends neither precision nor
            // scale.
            int decimalPrecision = this.DecimalPrecision;
            if (decimalPrecision > 0)
			{
                AddScriptProperty("decimalPrecision", decimalPrecision, 0);

                int scale = this.DecimalScale;
				// Scale is only checked and sent when positive. Precision 4 with scale 6 throws,
				// whereas precision 4 with scale 2 sends both.
				if (scale > 0)
				{
                    if (decimalPrecision < scale)
						throw new InvalidOperationException(
                            string.Format("DecimalPrecision={0} 应大于 DecimalScale={1}", decimalPrecision, scale));

                    AddScriptProperty("decimalScale", scale, 0);
				}
			}

            // MinValue and MaxValue sentinels mark unset bounds; only bounds that were assigned
            // are sent.
            if (this.minValue != decimal.MinValue)
			{
                AddScriptProperty("minValue", this.minValue);
			}

			if (this.maxValue != decimal.MaxValue)
			{
                AddScriptProperty("maxValue", this.maxValue);
			}

            AddScriptProperty("showEmpty", this.ShowEmpty, false);
            AddScriptProperty("showCalculator", showCalculator, Settings.NumberEditDefaultShowCalculator);
		}

		private object defaultValue;
        public object DefaultValue
		{
			get
			{
				return this.defaultValue;
			}
			set
			{
				this.defaultValue = value;
			}
		}

		private NumberType numberType;
		public NumberType NumberType
		{
			get
			{
				return this.numberType;
			}
			set
			{
				this.numberType = value;
			}
		}

		/// <summary>
		/// decimal.MaxValue stands for "no value", matching the check in InitScript.
		/// </summary>
		private decimal value = decimal.MaxValue;
		public decimal Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		private int decimalDigits;
		public int DecimalDigits
		{
			get
			{
				return this.decimalDigits;
			}
			set
			{
				this.decimalDigits = value;
			}
		}

		/// <summary>
		/// -1 marks "unset". The getter then returns Settings.DecimalScale, while an explicit 0 is
		/// kept as 0.
		/// </summary>
		private int decimalScale = -1;
		public int DecimalScale
		{
			get
			{
                 if (this.decimalScale < 0)
					return Settings.DecimalScale;

				return this.decimalScale;
			}
			set
			{
				this.decimalScale = value;
			}
		}

		private decimal minValue = decimal.MinValue;
		public decimal MinValue
		{
			get
			{
				return this.minValue;
			}
			set
			{
				this.minValue = value;
			}
		}

		private decimal maxValue = decimal.MaxValue;
		public decimal MaxValue
		{
			get
			{
				return this.maxValue;
			}
			set
			{
				this.maxValue = value;
			}
		}

        /// <summary>
        /// Values of 0 or less are treated as unset, and the getter falls back to
        /// Settings.DecimalPrecision.
        /// </summary>
        private int decimalPrecision;
        public int DecimalPrecision
        {
            get
            {
                if (this.decimalPrecision <= 0)
                    return Settings.DecimalPrecision;

                return this.decimalPrecision;
            }
            set
            {
                this.decimalPrecision = value;
            }
        }

        private bool showCalculator = Settings.NumberEditDefaultShowCalculator;
        public bool ShowCalculator
        {
            get
            {
                return this.showCalculator;
            }
            set
            {
                this.showCalculator = value;
            }
        }

        private string replaceText;
        public string ReplaceText
        {
            get
            {
                return this.replaceText;
            }
            set
            {
                this.replaceText = value;
            }
        }

        /// <summary>
        /// Empty by default so the digit-map lookup in InitScript_Digit receives a non-null key.
        /// </summary>
        private string typeName = "";

        private bool supplyZero;


        public bool ShowEmpty
        {
            get;set;
        }
    }

	/// <summary>
	/// Date editor that sends its value, default and bounds to the client. Value uses
	/// DateTime.MaxValue as its "not set" sentinel.
	/// </summary>
	public class DateEdit : ButtonEditBase
	{
		protected override string GetScriptTypeName()
		{
			return "DateEdit";
		}

		protected override void InitScript()
		{
			base.InitScript();
            // The default and bounds below are sent whatever their value, unlike value, which is
            // skipped while still at the sentinel.
            AddScriptProperty("valueType", this.valueType, ValueType.Default);

			if (this.value != DateTime.MaxValue)
			{
                AddScriptProperty("value", this.value);
			}

            AddScriptProperty("defaultValue", this.defaultValue);

            AddScriptProperty("minValue", this.minValue);
            AddScriptProperty("maxValue", this.maxValue);

            AddScriptProperty("selectOnly", this.selectOnly);
		}

        private bool selectOnly;
		public bool SelectOnly
		{
			get
			{
				return this.selectOnly;
			}
			set
			{
				this.selectOnly = value;
			}
		}

		private ValueType valueType;
		public ValueType ValueType
		{
			get
			{
				return this.valueType;
			}
			set
			{
				this.valueType = value;
			}
		}

		private DateTime value = DateTime.MaxValue;
		public DateTime Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

		private object minValue;
		public object MinValue
		{
			get
			{
				return this.minValue;
			}
			set
			{
				this.minValue = value;
			}
		}

        private object maxValue;
		public object MaxValue
		{
			get
			{
				return this.maxValue;
			}
			set
			{
				this.maxValue = value;
			}
		}

		private object defaultValue;
		/// <summary>
		/// Accepts null, a DateTime, or a string, and stores a DateTime or null. Any other type
		/// throws ArgumentException.
		/// </summary>
		public object DefaultValue
		{
			get
			{
				return this.defaultValue;
			}
			set
			{
				// Keyword strings are matched exactly and case-sensitively. "Today" and "Now" are
				// evaluated when the property is assigned, not when the control renders, so the
				// stored time is fixed at assignment.
				object objValue = null;
				if (value != null)
				{
					Type valueType = value.GetType();
					if (valueType == typeof(string))
					{
						string strValue;

						strValue = (string)value;
						if (strValue == "MinValue")
						{
							// "MinValue" maps to January 1 of DateUtils.DateYearMinValue rather
							// than DateTime.MinValue.
							objValue = new DateTime(Galbenia.Common.DateUtils.DateYearMinValue, 1, 1);
						}
						else if (strValue == "MaxValue")
						{
							objValue = DateTime.MaxValue;
						}
						else if (strValue == "Today")
						{
							objValue = DateTime.Today;
						}
						else if (strValue == "Now")
						{
							objValue = DateTime.Now;
						}
						else
						{
							// Any other string is parsed with DateTime.Parse under the current
							// culture; unparsable text throws FormatException from the setter.
							objValue = DateTime.Parse(strValue);
						}
					}
					else if (valueType == typeof(DateTime))
					{
						objValue = (DateTime)value;
					}
					else
					{
						throw new ArgumentException("不支持的类型 " + valueType.Name, "value");
					}
				}

				this.defaultValue = objValue;
			}
		}
	}

    /// <summary>
    /// Color picker editor that converts a set of lowercase color names to hex codes before sending
    /// value and default to the client.
    /// </summary>
    public class ColorEdit : ButtonEditBase
    {
        private bool closeColorBox = true;
        private string value = string.Empty;
        private object defaultValue;

        protected override string GetScriptTypeName()
        {
            return "ColorEdit";
        }

        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("closeColorBox", closeColorBox, true);
            AddScriptProperty("value", value);
            AddScriptProperty("defaultValue", this.defaultValue);
        }

        public bool CloseColorBox
        {
            get
            {
                return closeColorBox;
            }
            set
            {
                closeColorBox = value;
            }
        }

        public string Value
        {
            get
            {
                return this.value;
            }
            // Converts the assigned text as given, without lowering its case, so "red" becomes
            // "#FF0000" while "Red" is stored unchanged.
            set
            {
                this.value = value;
                this.value = ColorNameToColorCode(this.value);
            }
        }

        public object DefaultValue
        {
            get
            {
                return defaultValue;
            }
            // Strings are lowercased before conversion, so "Red" becomes "#FF0000" and "#ABCDEF"
            // is stored as "#abcdef". Null clears the default, and non-string values throw
            // ArgumentException.
            set
            {
                object objValue = null;
                if (value != null)
                {
                    Type valueType = value.GetType();
                    if (valueType == typeof(string))
                    {
                        string strValue = string.Empty;
                        strValue = (string)value;
                        strValue = strValue.ToLower();
                        objValue = ColorNameToColorCode(strValue);
                    }
                    else if (valueType == typeof(string))
                    {
                        objValue = value.ToString();
                    }
                    else
                    {
                        throw new ArgumentException("不支持的类型 " + valueType.Name, "value");
                    }
                }

                this.defaultValue = objValue;
            }
        }

        /// <summary>
        /// Maps a fixed set of lowercase color names to uppercase hex codes. Any other input,
        /// including null or an existing hex code, is returned unchanged.
        /// </summary>
        private string ColorNameToColorCode(string str)
        {
            string ret = null;
            switch (str)
            {
                case "red":
                    ret = "#FF0000";
                    break;
                case "blue":
                    ret = "#0000FF";
                    break;
                case "black":
                    ret = "#000000";
                    break;
                case "gray":
                    ret = "#808080";
                    break;
                case "white":
                    ret = "#FFFFFF";
                    break;
                case "aliceblue":
                    ret = "#F0F8FF";
                    break;
                case "antiquewhite":
                    ret = "#FAEBD7";
                    break;
                case "crimson":
                    ret = "#DC143C";
                    break;
                case "lightcyan":
                    ret = "#E0FFFF";
                    break;
                case "whitesmoke":
                    ret = "#F5F5F5";
                    break;
                case "pink":
                    ret = "#FFC0CB";
                    break;
                case "lightgrey":
                    ret = "#D3D3D3";
                    break;
                default:
                    ret = str;
                    break;
            }
            return ret;
        }

    }

	/// <summary>
	/// Date editor that also sends the string in DateEdit to the client after the base date
	/// properties.
	/// </summary>
	public class DateLimitEdit : DateEdit
	{

        private string dateEdit;
		protected override string GetScriptTypeName()
		{
			return "DateLimitEdit";
		}

		protected override void InitScript()
		{
			base.InitScript();
            AddScriptProperty("dateEdit", dateEdit);
		}


        public string DateEdit
		{
			get
			{
                return dateEdit;
			}
			set
			{
                dateEdit = value;
			}
		}
	}

	/// <summary>
	/// Date editor variant that registers its editKind before calling the base InitScript, so it is
	/// added ahead of the inherited date properties.
	/// </summary>
	public class MonthEdit : DateEdit
	{
        private MonthEditKind editKind;

		protected override string GetScriptTypeName()
		{
			return "MonthEdit";
		}

		protected override void InitScript()
		{
			this.AddScriptProperty("editKind", this.editKind);
			base.InitScript();
		}

		public MonthEditKind EditKind
		{
			get
			{
				return this.editKind;
			}
			set
			{
				this.editKind = value;
			}
		}
	}

	/// <summary>
	/// Date-and-time editor with a default width of 145. It keeps its own value field and Value
	/// property, which hide the inherited ones.
	/// </summary>
	public class DateTimeEdit : DateEdit
	{
		public DateTimeEdit()
		{
			this.Width = 145;
		}

		protected override string GetScriptTypeName()
		{
			return "DateTimeEdit";
		}

		protected override void InitScript()
		{
			base.InitScript();

			// Sends this class's own value field, again skipping the DateTime.MaxValue sentinel.
			if (this.value != DateTime.MaxValue)
			{
                AddScriptProperty("value", value);
			}
            AddScriptProperty("editKind", this.editKind, DateEditKind.Normal);
            AddScriptProperty("showSecond", this.showSecond, true);
            AddScriptProperty("defaultTime", this.defaultTime);
		}

        private DateTime value = DateTime.MaxValue;
		public DateTime Value
		{
			get
			{
				return this.value;
			}
			set
			{
				this.value = value;
			}
		}

        private DateEditKind editKind;
		public DateEditKind EditKind
		{
			get
			{
				return this.editKind;
			}
			set
			{
				this.editKind = value;
			}
		}

        private bool showSecond = true;
		public bool ShowSecond
		{
			get
			{
				return this.showSecond;
			}
			set
			{
				this.showSecond = value;
			}
		}

        private string defaultTime;
		public string DefaultTime
		{
			get
			{
				return this.defaultTime;
			}
			set
			{
				this.defaultTime = value;
			}
		}
	}

	/// <summary>
	/// Time editor; like MonthEdit, it adds editKind before the base properties are registered.
	/// </summary>
	public class TimeEdit : ButtonEditBase
	{
		protected override string GetScriptTypeName()
		{
			return "TimeEdit";
		}

		protected override void InitScript()
		{
			this.AddScriptProperty("editKind", this.editKind, TimeEditKind.Normal);
			base.InitScript();
		}

        private TimeEditKind editKind;
		public TimeEditKind EditKind
		{
			get
			{
				return this.editKind;
			}
			set
			{
				this.editKind = value;
			}
		}
	}

	/// <summary>
	/// NumberEdit with a step size; the numeric setup from NumberEdit runs first.
	/// </summary>
	public class SpinEdit : NumberEdit
	{
		protected override string GetScriptTypeName()
		{
			return "SpinEdit";
		}

		protected override void InitScript()
		{
			base.InitScript();

			// decimal.MaxValue means no increment was set, and then nothing is sent.
			if (this.increment != decimal.MaxValue)
			{
                AddScriptProperty("increment", this.increment);
			}
		}

        private decimal increment = decimal.MaxValue;
		public decimal Increment
		{
			get
			{
				return this.increment;
			}
			set
			{
				this.increment = value;
			}
		}
	}

	/// <summary>
	/// File input rendered as an Input with type "file".
	/// </summary>
	public class FileEdit : Input
	{
		protected override string GetInputTypeName()
		{
			return "file";
		}

		protected override string GetCssClass()
		{
			return "FileEdit";
		}

		protected override string GetScriptTypeName()
		{
			return "FileEdit";
		}

		/// <summary>
		/// Writes the name, non-editable and accept attributes before calling base.EndRender. The
		/// name attribute uses the server ID.
		/// </summary>
		protected override void EndRender(HtmlTextWriter writer)
		{
			writer.WriteNameAttribute(this.ID);
			writer.WriteAttribute("contenteditable", "false");
			writer.WriteAttribute("accept", this.Accept);

			base.EndRender(writer);
		}

		protected override void InitScript()
		{
			base.InitScript();
			this.AddScriptProperty("buttonText", this._btnText);
		}

		private string _accept;
		public string Accept
		{
			get
			{
				return this._accept;
			}
			set
			{
				this._accept = value;
			}
		}

		private string _btnText;
		public string ButtonText
		{
			get
			{
				return this._btnText;
			}
			set
			{
				this._btnText = value;
			}
		}
	}

	/// <summary>
	/// Wraps its body in a multipart POST form whose target is a hidden iframe, so the submission
	/// loads into that frame rather than the page.
	/// </summary>
	[ChildType(TypeName = "Control")]
	public class FileUpload : WebControl
	{
		protected override string GetScriptTypeName()
		{
			return "FileUpload";
		}

		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);
			writer.WriteBeginForm();
			writer.WriteAttribute("method", "post");
			writer.WriteAttribute("enctype", "multipart/form-data");
			// The target matches the id and name of the iframe written in EndRender.
			writer.WriteAttribute("target", this.TargetID);
		}

		/// <summary>
		/// Order matters: the body and the hidden "_dataField" input are written inside the form
		/// before its end tag, and the iframe is written after the form is closed.
		/// </summary>
		protected override void EndRender(HtmlTextWriter writer)
		{
			base.EndRender(writer);

			this.InvokeBody(writer);

			writer.WriteBeginInput();
			writer.WriteTypeAttribute("hidden");
			writer.WriteNameAttribute("_dataField");
			writer.WriteEndTag();

			writer.WriteEndTag();

			writer.WriteBeginIFrame();
			string targetID = this.TargetID;
			writer.WriteIdAttribute(targetID);
			writer.WriteNameAttribute(targetID);
			writer.WriteStyleAttribute("display:none");
			writer.WriteEndTag();
		}

		/// <summary>
		/// WebMethod is required; without it InitScript throws MissingAttributeException. The path
		/// sent to the client is resolved from it through the page info.
		/// </summary>
		protected override void InitScript()
		{
			base.InitScript();

			if (string.IsNullOrEmpty(this.webMethod))
			{
				throw new MissingAttributeException("webMethod");
			}

			this.AddScriptProperty("webMethodPath", context.PageInfo.GetWebMethodPath(this.webMethod));
			this.AddScriptProperty("timeout", this.timeout, 0);
		}

		/// <summary>
		/// Derived from ClientID, so the form target and the iframe id always agree for the same
		/// control.
		/// </summary>
		private string TargetID
		{
			get
			{
				return this.ClientID + "_frame";
			}
		}

		private string webMethod;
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

		private int timeout;
		public int Timeout
		{
			get
			{
				return this.timeout;
			}
			set
			{
				this.timeout = value;
			}
		}
	}

	/// <summary>
	/// Multi-line text editor rendered as a textarea, with optional character and byte limits sent
	/// to the client.
	/// </summary>
	public class MemoEdit : CustomEdit
	{
		protected override string GetCssClass()
		{
			return "TextArea";
		}

		protected override string GetScriptTypeName()
		{
			return "MemoEdit";
		}

		protected override void InitScript()
		{
			base.InitScript();

			// A percent width is flagged to the client separately.
			if (this.widthUnit == CssLengthUnit.Percent)
			{
				this.AddScriptProperty("isPercentWidth", true);
			}

			if (this.maxLength > 0)
			{
				this.AddScriptProperty("maxLength", this.maxLength, 0);
			}

			if (this.maxByteLength > 0)
			{
				this.AddScriptProperty("maxByteLength", this.maxByteLength, 0);
			}
		}

		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);
			writer.WriteBeginTextArea();
		}

		/// <summary>
		/// Rows is written only when positive. The body text is appended to Text before writing, so
		/// Text keeps the appended body afterwards, and rendering again appends it once more.
		/// </summary>
		protected override void EndRender(HtmlTextWriter writer)
		{
			base.EndRender(writer);

			if (this.rows > 0)
			{
				writer.WriteAttribute("rows", this.rows);
			}

			this.Text += this.GetBodyText(writer.Indenting);

			if (!string.IsNullOrEmpty(this.Text))
			{
				writer.WriteText(this.Text);
			}

			writer.WriteEndTag();
		}

        private int maxLength;
		public int MaxLength
		{
			get
			{
				return this.maxLength;
			}
			set
			{
				this.maxLength = value;
			}
		}

        private int maxByteLength;
		public int MaxByteLength
		{
			get
			{
				return this.maxByteLength;
			}
			set
			{
				this.maxByteLength = value;
			}
		}

        private int rows;
		public int Rows
		{
			get
			{
				return this.rows;
			}
			set
			{
				this.rows = value;
			}
		}

		/// <summary>
		/// Height is kept in the style as text that includes its unit.
		/// </summary>
		public string Height
		{
			get
			{
				return this.Style.HeightWithUnit;
			}
			set
			{
				this.Style.HeightWithUnit = value;
			}
		}
	}

	/// <summary>
	/// Image that loads a verification code from VerificationCode.gspx. The value is kept in
	/// session under a key derived from a hash of a page path.
	/// </summary>
	public class VerificationCode : WebControl
	{
        private int length;

		/// <summary>
		/// Reads the code stored for the current request. Without an HttpContext or Request it
		/// throws ArgumentException. The session key is built from the hash of Request.FilePath.
		/// </summary>
		public static string LastValue
		{
			get
			{
				HttpContext httpContext = HttpContext.Current;

				if (httpContext == null || httpContext.Request == null)
				{
					throw new ArgumentException("HttpContext.Current");
				}

				string sessionKey = GetVerificationCodeSessionKey(GetVerificationCodeID(httpContext.Request.FilePath));
				return (string)httpContext.Session[sessionKey];
			}
		}

		/// <summary>
		/// Writes a value under the same key format that LastValue reads, for the id given.
		/// </summary>
		internal static void SetLastValue(System.Web.SessionState.HttpSessionState session, string id, string value)
		{
			session[GetVerificationCodeSessionKey(id)] = value;
		}

		internal static string GetVerificationCodeSessionKey(string id)
		{
			return "__VerificationCode_" + id;
		}

		/// <summary>
		/// The id is the lowercase hexadecimal form of the path string's hash code.
		/// </summary>
		private static string GetVerificationCodeID(string path)
		{
			return path.GetHashCode().ToString("x", System.Globalization.CultureInfo.InvariantCulture);
		}

		protected override string GetScriptTypeName()
		{
			return "VerificationCode";
		}

		protected override void InitScript()
		{
			base.InitScript();
			this.AddScriptProperty("imageSrc", this.ImageSrc);
		}

		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);
			writer.WriteBeginImg();
			writer.WriteSrcAttribute(this.ImageSrc);
			writer.WriteTitleAttribute("点击图片 重新获得验证码");
		}

		/// <summary>
		/// Builds the image URL from SysUIRootPath and a hash of WebMethodBasePath, adding
		/// "&amp;Len=" only when Length is positive. With Length 6 the URL ends with
		/// "VerificationCode.gspx?ID=&lt;hash&gt;&amp;Len=6".
		/// </summary>
		private string ImageSrc
		{
			get
			{
				string query = "?ID=" + GetVerificationCodeID(context.PageInfo.WebMethodBasePath);
				if (this.length > 0)
				{
					query += "&Len=" + this.length;
				}
				return PageTag.SysUIRootPath + "VerificationCode.gspx" + query;
			}
		}

		protected override void EndRender(HtmlTextWriter writer)
		{
			base.EndRender(writer);
			writer.WriteEndInlineTag();
		}

		public int Length
		{
			get
			{
				return this.length;
			}
			set
			{
				this.length = value;
			}
		}
	}

	/// <summary>
	/// Calendar rendered as a div; the dayRendering client event handler is taken from
	/// OnDayRendering.
	/// </summary>
	public class Calendar : CustomEdit
	{
		protected override string GetCssClass()
		{
			return "Calendar";
		}

		protected override string GetScriptTypeName()
		{
			return "Calendar";
		}

		protected override void InitScript()
		{
			base.InitScript();
			this.AddScriptEvent("dayRendering", this.onDayRendering);
		}

		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);
			writer.WriteBeginDiv();
		}

		protected override void EndRender(HtmlTextWriter writer)
		{
			base.EndRender(writer);
			writer.WriteEndTag();
		}

		public int Height
		{
			get
			{
				return this.Style.Height;
			}
			set
			{
				this.Style.Height = value;
			}
		}

		private string onDayRendering;
		public string OnDayRendering
		{
			get
			{
				return this.onDayRendering;
			}
			set
			{
				this.onDayRendering = value;
			}
		}
	}

	/// <summary>
	/// Text label rendered as a div or span, with optional click handlers, language lookup,
	/// replacement text and memo formatting.
	/// </summary>
	public class LabelTag : WebControl
	{
		private const string cLabel = "Label";

        private bool _wordWrap = true;

        private string text;
        private string replaceText;
        private string onClick;
        private string onDblClick;
        private bool labelLang;
        private bool isMemo;
        private bool isBlock;

		/// <summary>
		/// When word wrap is off, an extra "ellipsis" class is added to the label class.
		/// </summary>
		protected override string GetCssClass()
		{
			if (!this._wordWrap)
			{
				return "Label ellipsis";
			}

			return cLabel;
		}

		/// <summary>
		/// Returns null when no client script is needed and no click or double-click handler is
		/// set; otherwise the client type is "Label".
		/// </summary>
		protected override string GetScriptTypeName()
		{
			if (!this.NeedClientScript && !this.HasEvent)
			{
				return null;
			}

			return cLabel;
		}

		private bool HasEvent
		{
			get
			{
				return !string.IsNullOrEmpty(this.onClick) || !string.IsNullOrEmpty(this.onDblClick);
			}
		}

		protected override void InitScript()
		{
			base.InitScript();

			this.AddScriptEvent("click", this.onClick);
			this.AddScriptEvent("dblClick", this.onDblClick);

			// The raw text goes to the client only for memo labels or when replacement text is
			// set.
			if (this.isMemo || this.replaceText != null)
			{
				this.AddScriptProperty("text", this.text);
			}

            this.AddScriptProperty("labelLang", this.labelLang, false);
            this.AddScriptProperty("replaceText", this.replaceText);
            this.AddScriptProperty("isMemo", this.isMemo, false);
		}

		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);

			// A div is used when a Label is set, IsBlock is true or the parent is a LayoutGroup;
			// any other case gets an inline span.
			if (!string.IsNullOrEmpty(this.Label) || this.isBlock || this.parent is LayoutGroup)
			{
				writer.WriteBeginDiv();
			}
			else
			{
				writer.WriteBeginSpan();
			}
		}

		protected override void EndRender(HtmlTextWriter writer)
		{
			// These attribute and style changes are made before base.EndRender is called.
			if (!string.IsNullOrEmpty(this.onDblClick))
			{
				writer.WriteAttribute("onselectstart", "return false");
			}

			if (this.HasEvent)
			{
				this.Style.Cursor = "pointer";
			}

			base.EndRender(writer);
            string txt=string.Empty;
			// Without a LangID, non-empty ReplaceText takes precedence over Text. With a LangID, a
			// null or empty Text is kept as is, and otherwise it is looked up through
			// AppLanguage.GetText.
			if (string.IsNullOrEmpty(this.LangID))
            {
                txt= string.IsNullOrEmpty(this.replaceText) ? this.text : this.replaceText;
            }
            else
            {
                txt=string.IsNullOrEmpty(this.text) ? this.text : Galbenia.Language.AppLanguage.GetText(this.LangID, this.text);
            }
            // Body text is appended before memo conversion, so the body is converted to HTML as
            // well.
            txt +=this.GetBodyText(writer.Indenting);
			if (this.isMemo)
			{
                txt = HtmlUtils.TextToHtml(txt);
            }
            writer.WriteText(txt);
			writer.WriteEndInlineTag();
		}

		public bool LabelLang
		{
			get
			{
				return this.labelLang;
			}
			set
			{
				this.labelLang = value;
			}
		}

		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		public string ReplaceText
		{
			get
			{
				return this.replaceText;
			}
			set
			{
				this.replaceText = value;
			}
		}


		public string FontColor
		{
			get
			{
				return this.Style.Color;
			}
			set
			{
				this.Style.Color = value;
			}
		}

		public int FontSize
		{
			get
			{
				return this.Style.FontSize;
			}
			set
			{
				this.Style.FontSize = value;
			}
		}


		public bool BoldFont
		{
			get
			{
				return this.Style.BoldFont;
			}
			set
			{
				this.Style.BoldFont = value;
			}
		}

		public bool UnderlineFont
		{
			get
			{
				return this.Style.UnderlineFont;
			}
			set
			{
				this.Style.UnderlineFont = value;
			}
		}

		public string BackColor
		{
			get
			{
				return this.Style.BackgroundColor;
			}
			set
			{
				this.Style.BackgroundColor = value;
			}
		}

		public bool WordWrap
		{
			get
			{
				return this._wordWrap;
			}
			set
			{
				this._wordWrap = value;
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

		public string OnDblClick
		{
			get
			{
				return this.onDblClick;
			}
			set
			{
				this.onDblClick = value;
			}
		}

		public string Width
		{
			get
			{
				return this.Style.WidthWithUnit;
			}
			set
			{
				this.Style.WidthWithUnit = value;
			}
		}

		public string Height
		{
			get
			{
				return this.Style.HeightWithUnit;
			}
			set
			{
				this.Style.HeightWithUnit = value;
			}
		}

        public bool IsMemo
        {
            get
            {
                return this.isMemo;
            }
            set
            {
                this.isMemo = value;
            }
        }

		public bool IsBlock
		{
			get
			{
				return this.isBlock;
			}
			set
			{
				this.isBlock = value;
			}
		}
	}

	/// <summary>
	/// Label that uses the "Title" class instead of the label classes; rendering and script
	/// behaviour come from LabelTag.
	/// </summary>
	public class Title : LabelTag
	{
		protected override string GetCssClass()
		{
			return "Title";
		}
	}

	/// <summary>
	/// Read-only text input whose value attribute is Text; ReplaceText is only passed to the client
	/// script.
	/// </summary>
	public class TextLabel : WebControl
	{
		protected override string GetCssClass()
		{
			return "TextLabel";
		}

		protected override string GetScriptTypeName()
		{
            return "TextLabel";
		}

        protected override void InitScript()
        {
            base.InitScript();
            this.AddScriptProperty("replaceText", this.replaceText);
        }

		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);
			writer.WriteBeginInput();
		}

		protected override void EndRender(HtmlTextWriter writer)
		{
			base.EndRender(writer);

			writer.WriteTypeAttribute("text");
			writer.WriteReadOnlyAttribute(true);
			writer.WriteValueAttribute(this.Text);
			writer.WriteEndTag();
		}
		
		private string GetText()
		{
			if (!string.IsNullOrEmpty(this.replaceText))
			{
				return this.replaceText;
			}

			return this.text;
		}



		private string text;
		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

        private string replaceText;
        public string ReplaceText
        {
            get
            {
                return this.replaceText;
            }
            set
            {
                this.replaceText = value;
            }
        }


		public string FontColor
		{
			get
			{
				return this.Style.Color;
			}
			set
			{
				this.Style.Color = value;
			}
		}

		public int FontSize
		{
			get
			{
				return this.Style.FontSize;
			}
			set
			{
				this.Style.FontSize = value;
			}
		}

		public bool BoldFont
		{
			get
			{
				return this.Style.BoldFont;
			}
			set
			{
				this.Style.BoldFont = value;
			}
		}

		public bool UnderlineFont
		{
			get
			{
				return this.Style.UnderlineFont;
			}
			set
			{
				this.Style.UnderlineFont = value;
			}
		}

		public string BackColor
		{
			get
			{
				return this.Style.BackgroundColor;
			}
			set
			{
				this.Style.BackgroundColor = value;
			}
		}

		public string Width
		{
			get
			{
				return this.Style.WidthWithUnit;
			}
			set
			{
				this.Style.WidthWithUnit = value;
			}
		}

		public string Height
		{
			get
			{
				return this.Style.HeightWithUnit;
			}
			set
			{
				this.Style.HeightWithUnit = value;
			}
		}
	}

	/// <summary>
	/// Base for spacers that can render their tag several times while registering their init script
	/// only once.
	/// </summary>
	public abstract class SpacerBase : WebControl
	{
		private int repeat = 1;
		public int Repeat
		{
			get
			{
				return this.repeat;
			}
			set
			{
				this.repeat = value;
			}
		}

		/// <summary>
		/// Any Repeat of 1 or less, including 0 or negative values, still renders once. A Repeat of
		/// 3 writes three tags followed by a single RegisterInitScript call.
		/// </summary>
		public override void RenderTag(HtmlTextWriter writer)
		{
			if (this.repeat > 1)
			{
				for (int i = 0; i < this.repeat; ++i)
				{
					this.RenderOnce(writer);
				}
			}
			else
			{
				this.RenderOnce(writer);
			}

			this.RegisterInitScript(writer);
		}

		/// <summary>
		/// Without client script no client id is given out, matching the null script type below.
		/// </summary>
		public override string ClientID
		{
			get
			{
				if (!this.NeedClientScript)
				{
					return null;
				}

				return base.ClientID;
			}
		}

		protected override string GetScriptTypeName()
		{
			if (!this.NeedClientScript)
			{
				return null;
			}

			return "NoFocusContainer";
		}

		/// <summary>
		/// Renders one copy of the tag through the BeginRender, Render, EndRender sequence.
		/// </summary>
		private void RenderOnce(HtmlTextWriter writer)
		{
			this.BeginRender(writer);
			this.Render(writer);
			this.EndRender(writer);
		}
	}

	public class HSpacer : SpacerBase
	{
		protected override string GetCssClass()
		{
			if (!string.IsNullOrEmpty(this.cssClass))
			{
				return this.cssClass;
			}

			return "HSpacer";
		}

		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);
			writer.WriteBeginSpan();
		}

		protected override void EndRender(HtmlTextWriter writer)
		{
			base.EndRender(writer);
			// An empty Text is written as the non-breaking space entity so the span keeps content.
			writer.WriteText(string.IsNullOrEmpty(this.text) ? "&nbsp;" : this.text);
			writer.WriteEndTag();
		}

		/// <summary>
		/// Width is stored as left padding minus one pixel. Setting 10 gives a padding of 9 and
		/// reads back as 10.
		/// </summary>
		public int Width
		{
			get
			{
				return this.Style.PaddingLeftPixel + 1;
			}
			set
			{
				this.Style.PaddingLeftPixel = value - 1;
			}
		}

		private string cssClass;
		public string CssClass
		{
			get
			{
				return this.cssClass;
			}
			set
			{
				this.cssClass = value;
			}
		}

		private string text;
		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}
	}

	public class VSpacer : SpacerBase
	{
		protected override string GetCssClass()
		{
			return "VSpacer";
		}

		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);

			writer.WriteBeginDiv();
		}

		protected override void EndRender(HtmlTextWriter writer)
		{
			base.EndRender(writer);
			writer.WriteEndInlineTag();
		}

		public int Height
		{
			get
			{
				return this.Style.Height;
			}
			set
			{
				this.Style.Height = value;
			}
		}
	}

	/// <summary>
	/// Writes no markup; rendering adds its name and content to the page's Metas collection.
	/// </summary>
	public class Meta : LiteralControl
	{
		protected override void Render(HtmlTextWriter writer)
		{
			// Both Name and Content must be non-empty, otherwise rendering throws
			// MissingAttributeException.
			if (string.IsNullOrEmpty(this.name)
				|| string.IsNullOrEmpty(this.content))
			{
				throw new MissingAttributeException("Name 以及 Content");
			}

			this.Page.Metas.Add(this.name, this.content);
		}

		private string name;
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		private string content;
		public string Content
		{
			get
			{
				return this.content;
			}
			set
			{
				this.content = value;
			}
		}

	}

}

namespace Galbenia.Web.Script.UI.Columns
{
	/// <summary>
	/// Grid text column that is hidden and not user-configurable by default, with Use set to true,
	/// and sends its base-info settings and loaded configuration to the client.
	/// </summary>
	public class BaseInfoColumn : TextColumn
	{
		public BaseInfoColumn()
			: base()
		{
			this.Visible = false;
			this.AllowConfig = false;
            this.Use = true; 
		}

		protected override string GetScriptTypeName()
		{
			return "BaseInfoColumn";
		}

        private Galbenia.Web.UI.Grid.BaseInfoExpand.XMLConfig xmlConfig = null;
		/// <summary>
		/// Built on first read with double-checked locking on a lock object shared by all
		/// instances. It starts as an empty XMLConfig and is replaced by the provider's result when
		/// Settings.IGetBaseInfoExpand is set. TypeName, DisplayFields, ExcludeField and
		/// CaptionClass are read only at that first build, so later changes to them do not rebuild
		/// it.
		/// </summary>
		public Galbenia.Web.UI.Grid.BaseInfoExpand.XMLConfig XMLConfig
		{
			get
            {
                if (this.xmlConfig == null)
                {
                    lock (lockObj)
                    {
                        if (this.xmlConfig == null)
                        {
                            this.xmlConfig = new Galbenia.Web.UI.Grid.BaseInfoExpand.XMLConfig();
                            if (Settings.IGetBaseInfoExpand != null)
                            {
                                // If the provider returns null, the field stays null and the next
                                // read runs this build again.
                                this.xmlConfig = Settings.IGetBaseInfoExpand.GetBaseInfoConfig(this.TypeName, this.DisplayFields, this.ExcludeField,this.CaptionClass);
                            }
                        }
                    }
                }
                return this.xmlConfig;
			}
		}

		protected override void InitScript()
		{
			base.InitScript();
            this.AddScriptProperty("_typeName", this.TypeName, "");
            this.AddScriptProperty("_columnKey", this.ColumnKey, "");
            this.AddScriptProperty("_excludeField", this.ExcludeField,"");
            this.AddScriptProperty("_displayFields", this.DisplayFields,"");
            this.AddScriptProperty("_captionClass", this.CaptionClass, "");
            this.AddScriptProperty("_use", this.Use, "");
			this.AddScriptProperty("formulaContentSource", this.FormulaContentSource == true);
			// Reading XMLConfig here triggers the lazy load during script initialisation when it
			// has not yet happened.
			this.AddScriptProperty("xmlConfig", this.XMLConfig);
		}

		#region 字段

		public string TypeName { get; set; }
		public string DisplayFields { get; set; }
		public string ColumnKey { get; set; }
		public string ExcludeField { get; set; }
		public bool Use { get; set; }
		public string CaptionClass { get; set; }
        
        /// <summary>
        /// Static, so every column instance serialises its first configuration load through this
        /// one lock.
        /// </summary>
        private static Object lockObj = new Object();
		#endregion
	}

}
