/*
 * Defines numeric grid columns. They default to range filtering, centred headers and right-aligned
 * text, and they send number type, digit, precision, range, display and calculator settings to the
 * client column. During InitScript, the grid's NumberDigit entry for TypeName can rewrite the
 * number type and the digit counts before these are sent. Precision and scale fall back to the
 * global Settings values when left at 0 or below. A positive-integer column with a maximum derives
 * its precision from that maximum.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using Galbenia.Common;
using Galbenia.Web.Serialization;
using Galbenia.Web.Html.Extensions;
using Galbenia.Web.Script.UI.Columns;

using Newtonsoft.Json.Linq;
using StringBuilder = System.Text.StringBuilder;
using WebResourceAttribute = System.Web.UI.WebResourceAttribute;
using StringUtils = Galbenia.Common.StringUtils;

namespace Galbenia.Web.Script.UI
{
    public class NumberColumn : Column
    {
        public NumberColumn()
        {
            this.FilterType = DataFilterType.Range;
        }

        protected override string GetHeaderAlign()
        {
            return "center";
        }

        protected override string GetTextAlign()
        {
            return "right";
        }

        protected override string GetScriptTypeName()
        {
            return "NumberColumn";
        }

        private bool supplyZero;
        public bool SupplyZero
        {
            get { return supplyZero; }
            set { supplyZero = value; }
        }
        private string typeName = "";
        /// <summary>
        /// These display defaults are copied from the global Settings when the column is
        /// constructed.
        /// </summary>
        private bool displayThousandSeperator = Galbenia.Web.Script.Settings.DisplayThousandSeperator;
        private bool displayEmptyForZero = Galbenia.Web.Script.Settings.DisplayEmptyForZero;

        public string TypeName { get { return typeName; } set { typeName = value; } }
        public object DefaultValue { get; set; }
        public string CurrencyMarker { get { return currencyMarker; } set { currencyMarker = value; } }
        public string PreFlagDataField { get { return preFlagDataField; } set { preFlagDataField = value; } }

        private decimal minValue = decimal.MinValue;
        private decimal maxValue = decimal.MaxValue;

        private string summarySpliteChar = " ";

        public string SummarySpliteChar
        {
            get { return summarySpliteChar; }
            set { summarySpliteChar = value; }
        }
        
        /// <summary>
        /// Applies the grid's digit entry for TypeName, and does nothing without a grid or a
        /// matching entry. Zero digits makes the column an integer type while keeping the positive
        /// constraint: PositiveFloat or PositiveInt becomes PositiveInt, and any other type becomes
        /// Int. If the entry's SupplyZero is set, DecimalDigits and DecimalScale both take digits;
        /// if not, DecimalDigits is 0 and only DecimalScale takes digits. A DecimalScale set to 0
        /// here still reads back as Settings.DecimalScale.
        /// </summary>
        private void InitScript_Digit()
        {
            if (this.Grid == null)
            {
                return;
            }

            Galbenia.Web.Script.UI.Columns.NumberDigitEntity entity;
            if (!this.Grid.NumberDigit.TryGetValue(this.TypeName, out entity))
                return;

            int digits = entity.Digits;
            // This local shadows the column's supplyZero field: the entry's flag decides the
            // digits here, while InitScript sends the field.
            bool supplyZero = entity.SupplyZero;

            if (digits == 0)
            {
                if (this.NumberType == NumberType.PositiveFloat || this.NumberType == NumberType.PositiveInt)
                    this.NumberType = NumberType.PositiveInt;
                else
                    this.NumberType = NumberType.Int;
            }

            if (supplyZero)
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

        /// <summary>
        /// The digit entry is applied after typeName and supplyZero are sent but before numberType
        /// and decimalDigits, so the emitted number type and digits already reflect the grid's
        /// entry.
        /// </summary>
        protected override void InitScript()
        {
            base.InitScript();
            AddScriptProperty("typeName", TypeName);
            AddScriptProperty("supplyZero", SupplyZero);
            InitScript_Digit();
            AddScriptProperty("numberType", numberType, NumberType.Float);
            AddScriptProperty("decimalDigits", decimalDigits, 0);
            if (DefaultValue != null)
            {
                AddScriptProperty("defaultValue", DefaultValue);
            }
            int decimalScale = DecimalScale;
            // For a positive integer with a maximum, the maxValue field is rounded in place, its
            // digit count becomes DecimalPrecision and the scale becomes 0. For example, a
            // MaxValue of 999.6 rounds to 1000, giving precision 4 and scale 0, and MaxValue reads
            // 1000 from then on.
            if (maxValue != decimal.MaxValue && numberType == NumberType.PositiveInt)
            {
                maxValue = Math.Round(maxValue);
                DecimalPrecision = maxValue.ToString().Length;
                decimalScale = 0;
            }
            int precision = DecimalPrecision;
            // Precision and scale are sent only when the precision is positive. A positive scale
            // larger than the precision throws InvalidOperationException, for example precision 4
            // with scale 6.
            if (precision > 0)
            {
                AddScriptProperty("decimalPrecision", precision, 0);
                if (decimalScale > 0)
                {
                    if (precision < decimalScale)
                        throw new InvalidOperationException("DecimalPrecision 应大于 DecimalScale");

                    AddScriptProperty("decimalScale", decimalScale, 0);
                }
            }
            AddScriptProperty("displayThousandSeperator", displayThousandSeperator, false);
            AddScriptProperty("summarySpliteChar", summarySpliteChar, " ");
            AddScriptProperty("displayEmptyForZero", displayEmptyForZero, false);
            AddScriptEvent("enterPress", onEnterPress);
            AddScriptProperty("showCalculator", showCalculator, Settings.NumberEditDefaultShowCalculator);
            // The limits are sent only when they differ from their initial decimal.MinValue and
            // decimal.MaxValue, so unset limits are left out.
            if (minValue != decimal.MinValue)
            {
                AddScriptProperty("minValue", minValue);
            }
            if (maxValue != decimal.MaxValue)
            {
                AddScriptProperty("maxValue", maxValue);
            }

            if (!string.IsNullOrEmpty(currencyMarker))
            {
                AddScriptProperty("currencyMarker", currencyMarker);
            }

            if (!string.IsNullOrEmpty(preFlagDataField))
            {
                AddScriptProperty("preFlagDataField", preFlagDataField);
            }
        }

        private string currencyMarker;
        private string preFlagDataField;

        public decimal MaxValue { get { return maxValue; } set { maxValue = value; } }
        public decimal MinValue { get { return minValue; } set { minValue = value; } }
        private NumberType numberType;
        public NumberType NumberType { get { return numberType; } set { numberType = value; } }
        private int decimalDigits;
        public int DecimalDigits { get { return decimalDigits; } set { decimalDigits = value; } }
        private int decimalPrecision;
        /// <summary>
        /// A value of 0 or below reads as the global Settings default, so 0 cannot be kept as an
        /// explicit precision or scale.
        /// </summary>
        public int DecimalPrecision { get { return decimalPrecision <= 0 ? Settings.DecimalPrecision : decimalPrecision; } set { decimalPrecision = value; } }
        private int decimalScale;
        public int DecimalScale { get { return decimalScale <= 0 ? Settings.DecimalScale : decimalScale; } set { decimalScale = value; } }
        public bool DisplayThousandSeperator { get { return displayThousandSeperator; } set { displayThousandSeperator = value; } }
        public bool DisplayEmptyForZero { get { return displayEmptyForZero; } set { displayEmptyForZero = value; } }
        private string onEnterPress;

        public string OnEnterPress
        {
            get { return onEnterPress; }
            set { onEnterPress = value; }
        }
        private bool showCalculator = Settings.NumberEditDefaultShowCalculator;

        public bool ShowCalculator
        {
            get { return showCalculator; }
            set { showCalculator = value; }
        }
    }
}
