/*
 * Provides editable inputs for ListView templates: a text box and a numeric box derived from it.
 * Each renders a single input tag and passes its settings to a client object. The numeric box
 * sends its value and bounds only when they differ from their unset markers. Precision and scale
 * fall back to Settings defaults, and the scale is sent only when the resolved precision is
 * positive.
 */
using System;
using Galbenia.Web.Script;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// 文本编辑框
    /// </summary>
    public class DataTextEdit : DataControl
    {
        protected override string GetScriptTypeName()
        {
            return "DataTextEdit";
        }

        private string _onChange;

        public string OnChange
        {
            get { return _onChange; }
            set { _onChange = value; }
        }

        private bool _focusText;

        public bool FocusText
        {
            get { return _focusText; }
            set { _focusText = value; }
        }

        protected override string GetCssClass()
        {
            return "Edit";
        }

        public override void RegisterInitScript(HtmlTextWriter writer)
        {
            // base.RegisterInitScript runs InitScript first. So focusText and the change event are
            // added after the type-specific properties, including those of DataNumberEdit.
            base.RegisterInitScript(writer);

            AddScriptProperty("focusText", _focusText);
            AddScriptEvent("change", OnChange);
        }

        protected override void BeginRender(HtmlTextWriter writer)
        {
            writer.WriteBeginInput();
        }

        protected override void EndRender(HtmlTextWriter writer)
        {
            base.EndRender(writer);
            writer.WriteEndTag();
        }
    }

    /// <summary>
    /// 数字编辑框
    /// </summary>
    public class DataNumberEdit : DataTextEdit
    {
        /// <summary>
        /// 数字类型
        /// </summary>
        private NumberType _numberType;

        /// <summary>
        /// 小数显示位数
        /// </summary>
        private int decimalDigits;

        /// <summary>
        /// 小数精度
        /// </summary>
        private int decimalPrecision;

        /// <summary>
        /// 小数预留位数
        /// </summary>
        private int decimalScale = -1;

        protected override string GetScriptTypeName()
        {
            return "DataNumberEdit";
        }

        protected override string GetCssClass()
        {
            return "ButtonEdit Edit";
        }

        /// <summary>
        /// 数字值，用于限制长度
        /// </summary>
        private decimal value = decimal.MaxValue;

        /// <summary>
        /// 最小值
        /// </summary>
        private decimal minValue = decimal.MinValue;

        /// <summary>
        /// 最大值
        /// </summary>
        private decimal maxValue = decimal.MaxValue;

        protected override void InitScript()
        {
            // These locals hold the resolved precision and scale once, because the properties fall
            // back to Settings on each read.
            var _decimalPrecision = 0;
            var _decimalScale = 0;

            base.InitScript();
            AddScriptProperty("numberType", NumberType);
            AddScriptProperty("decimalDigits", decimalDigits, 0);

            // decimal.MaxValue marks Value as unset, so it is sent only after something else is
            // assigned.
            if (value != decimal.MaxValue)
            {
                AddScriptProperty("value", value);
            }

            // For positive integers with a maximum, the maximum is rounded and its character count
            // becomes the precision, with no decimals. Example: MaxValue 999.6 rounds to 1000,
            // whose text has 4 characters, so DecimalPrecision becomes 4 and DecimalScale 0. These
            // assignments change the control's own fields, not just the script output.
            if (maxValue != decimal.MaxValue && NumberType == NumberType.PositiveInt)
            {
                maxValue = Math.Round(maxValue);
                DecimalPrecision = maxValue.ToString().Length;
                DecimalScale = 0;
            }

            _decimalPrecision = DecimalPrecision;
            // A resolved precision of zero or less sends neither precision nor scale. The scale is
            // compared with the precision only when both are positive.
            if (_decimalPrecision > 0)
            {
                AddScriptProperty("decimalPrecision", _decimalPrecision, 0);
                _decimalScale = DecimalScale;
                if (_decimalScale > 0)
                {
                    // Example: precision 10 with scale 12 throws, while precision 10 with scale 2
                    // sends both values.
                    if (_decimalPrecision < _decimalScale)
                    {
                        throw new InvalidOperationException("DecimalPrecision 应大于 DecimalScale");
                    }
                    AddScriptProperty("decimalScale", _decimalScale, 0);
                }
            }

            // MinValue and MaxValue use decimal.MinValue and decimal.MaxValue as unset markers, so
            // each bound is sent only once it has been set.
            if (minValue != decimal.MinValue)
            {
                AddScriptProperty("minValue", minValue);
            }

            if (maxValue != decimal.MaxValue)
            {
                AddScriptProperty("maxValue", maxValue);
            }
        }

        public NumberType NumberType
        {
            get { return _numberType; }
            set { _numberType = value; }
        }

        /// <summary>
        /// 数字值
        /// </summary>
        /// <remarks>
        /// 用于限制长度
        /// </remarks>
        public decimal Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        /// <summary>
        /// 小数显示位数
        /// </summary>
        public int DecimalDigits
        {
            get { return decimalDigits; }
            set { decimalDigits = value; }
        }

        /// <summary>
        /// 小数精度
        /// </summary>
        public int DecimalPrecision
        {
            // Zero or less falls back to Settings.DecimalPrecision, so assigning 0 cannot force a
            // zero precision.
            get { return decimalPrecision <= 0 ? Settings.DecimalPrecision : decimalPrecision; }
            set { decimalPrecision = value; }
        }

        /// <summary>
        /// 小数预留位数
        /// </summary>
        public int DecimalScale
        {
            // Only negative values fall back to Settings.DecimalScale. The field starts at -1, and
            // an explicit 0 means no decimals.
            get { return decimalScale < 0 ? Settings.DecimalScale : decimalScale; }
            set { decimalScale = value; }
        }

        /// <summary>
        /// 最小值
        /// </summary>
        public decimal MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        /// <summary>
        /// 最大值
        /// </summary>
        public decimal MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }
    }
}
