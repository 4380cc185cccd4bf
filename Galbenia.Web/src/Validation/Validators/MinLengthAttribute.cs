using System;

namespace Galbenia.Web.Validation.Validators
{
    /// <summary>
    /// 长度最小值验证器属性
    /// <seealso cref="Galbenia.Web.Validation.Validators.MinLengthValidator"/>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter,
    AllowMultiple = true,
    Inherited = false)]
    public sealed class MinLengthAttribute : ValueValidatorAttribute {
        private int lowerBound;
        private RangeBoundaryType lowerBoundType;

        /// <summary>
        /// 创建 <see cref="MinLengthAttribute"/>的新实例
        /// </summary>
        /// <param name="lowerBound">最小值</param>
        public MinLengthAttribute(int lowerBound) : this(lowerBound, RangeBoundaryType.Inclusive) { }

        /// <summary>
        /// 创建 <see cref="MinLengthAttribute"/>的新实例
        /// </summary>
        /// <param name="boundType">lowerBound类型</param>
        /// <param name="lowerBound">Lower bound (lower alpha order bound) for the range</param>
        /// <param name="lowerBoundType">Specifies how the lower bound is interpreted</param>
        public MinLengthAttribute(Type boundType, string lowerBound, RangeBoundaryType lowerBoundType) : this((Int32)RangeAttribute.ConvertBound(boundType, lowerBound, "lowerBound"), lowerBoundType) { }

        /// <summary>
        /// 创建 <see cref="MinLengthAttribute"/>的新实例
        /// </summary>
        /// <param name="lowerBound">Lower bound for the range</param>
        /// <param name="lowerBoundType">Specifies how the lower bound is interpreted</param>
        public MinLengthAttribute(Int32 lowerBound, RangeBoundaryType lowerBoundType) {
            // The second bound is 0 with Ignore, so only the lower bound is checked. Invalid
            // arguments fail at construction time.
            ValidatorArgumentsValidatorHelper.ValidateRangeValidator(lowerBound, lowerBoundType, 0, RangeBoundaryType.Ignore);
            this.lowerBound = lowerBound;
            this.lowerBoundType = lowerBoundType;
        }

        ///<summary>
        /// Creates the validator described by this validator attribute.
        ///</summary>
        ///<returns>The described validator.</returns>
        protected override Validator DoCreateValidator(Type targetType) {
            // A new validator is built on each call, and Negated is passed through unchanged.
            return new MinLengthValidator(lowerBound, lowerBoundType, this.Negated);
        }

        /// <summary>
        /// Validation min
        /// </summary>
        internal IComparable LowerBound {
            // The int bound is returned boxed as IComparable.
            get { return lowerBound; }
        }

        /// <summary>
        /// Validation min accept type
        /// </summary>
        internal RangeBoundaryType LowerBoundType {
            get { return lowerBoundType; }
        }

        #region IScriptValidatorAttribute 成员

        /// <summary>
        /// 获取当前Attribute初始化的ScriptObject类的名称
        /// </summary>
        /// <returns>ScriptObject类名</returns>
        protected override string GetScriptTypeName() { return "MinLengthValidator"; }

        /// <summary>
        /// 初始化JS ScriptObject类的属性
        /// </summary>
        protected override void InitScript() {
            // The names "lowerBound" and "lowerBoundType" become properties of the script object
            // named by GetScriptTypeName, so they must stay in step with it.
            AddScriptProperty("lowerBound", lowerBound);
            // RangeBoundaryType.Ignore is passed along with the bound type.
            AddScriptProperty("lowerBoundType", this.lowerBoundType, RangeBoundaryType.Ignore);
        }

        #endregion
    }
}
