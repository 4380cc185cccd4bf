using System;

namespace Galbenia.Web.Validation.Validators
{
    /// <summary>
    /// 长度最大值验证器属性
    /// <seealso cref="Galbenia.Web.Validation.Validators.MaxLengthValidator"/>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter,
    AllowMultiple = true,
    Inherited = false)]
    public sealed class MaxLengthAttribute : ValueValidatorAttribute {
        private int upperBound;
        private RangeBoundaryType upperBoundType;

        /// <summary>
        /// 创建 <see cref="MaxLengthAttribute"/>的新实例
        /// </summary>
        /// <param name="upperBound">最大值</param>
        public MaxLengthAttribute(int upperBound) : this(upperBound, RangeBoundaryType.Inclusive) { }

        /// <summary>
        /// 创建 <see cref="MaxLengthAttribute"/>的新实例
        /// </summary>
        /// <param name="boundType">upperBound类型</param>
        /// <param name="upperBound">Upper bound (upper alpha order bound) for the range</param>
        /// <param name="upperBoundType">Specifies how the upper bound is interpreted</param>
        public MaxLengthAttribute(Type boundType, string upperBound, RangeBoundaryType upperBoundType) : this((Int32)RangeAttribute.ConvertBound(boundType, upperBound, "upperBound"), upperBoundType) { }

        /// <summary>
        /// 创建 <see cref="MaxLengthAttribute"/>的新实例
        /// </summary>
        /// <param name="upperBound">Upper bound for the range</param>
        /// <param name="upperBoundType">Specifies how the upper bound is interpreted</param>
        public MaxLengthAttribute(Int32 upperBound, RangeBoundaryType upperBoundType) {
            // The second bound is passed as null with Ignore, so only the upper bound is checked
            // here. An invalid bound or bound type fails at construction time.
            ValidatorArgumentsValidatorHelper.ValidateRangeValidator(upperBound, upperBoundType, null, RangeBoundaryType.Ignore);
            this.upperBound = upperBound;
            this.upperBoundType = upperBoundType;
        }

        ///<summary>
        /// Creates the validator described by this validator attribute.
        ///</summary>
        ///<returns>The described validator.</returns>
        protected override Validator DoCreateValidator(Type targetType) {
            // A new validator is built on each call. Negated from the attribute is passed through
            // unchanged.
            return new MaxLengthValidator(upperBound, upperBoundType, this.Negated);
        }

        /// <summary>
        /// Validation max
        /// </summary>
        internal IComparable UpperBound {
            // The int bound is returned boxed as IComparable.
            get { return upperBound; }
        }

        /// <summary>
        /// Validation max accept type
        /// </summary>
        internal RangeBoundaryType UpperBoundType {
            get { return upperBoundType; }
        }
        #region IScriptValidatorAttribute 成员

        /// <summary>
        /// 获取当前Attribute初始化的ScriptObject类的名称
        /// </summary>
        /// <returns>ScriptObject类名</returns>
        protected override string GetScriptTypeName() { return "MaxLengthValidator"; }

        /// <summary>
        /// 初始化JS ScriptObject类的属性
        /// </summary>
        protected override void InitScript() {
            // The names "upperBound" and "upperBoundType" become properties of the script object
            // named by GetScriptTypeName, so they must stay in step with it.
            AddScriptProperty("upperBound", upperBound);
            // RangeBoundaryType.Ignore is passed along with the bound type.
            AddScriptProperty("upperBoundType", this.upperBoundType, RangeBoundaryType.Ignore);
        }

        #endregion
    }
}
