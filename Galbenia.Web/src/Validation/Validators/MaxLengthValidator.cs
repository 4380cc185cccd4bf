namespace Galbenia.Web.Validation.Validators
{
    /// <summary>
    /// 长度最大值验证器
    /// </summary>
    public class MaxLengthValidator : LengthValidator {
        /// <summary>
        /// 创建 <see cref="MaxLengthValidator"/>的新实例
        /// </summary>
        /// <param name="upperBound"></param>
        public MaxLengthValidator(int upperBound) : this(upperBound, RangeBoundaryType.Inclusive) { }

        /// <summary>
        /// 创建 <see cref="MaxLengthValidator"/>的新实例
        /// </summary>
        /// <param name="upperBound">Upper bound for the range</param>
        /// <param name="upperBoundType">Specifies how the upper bound is interpreted</param>
        public MaxLengthValidator(int upperBound, RangeBoundaryType upperBoundType) : this(upperBound, upperBoundType, false) { }

        /// <summary>
        /// 创建 <see cref="MaxLengthValidator"/>的新实例
        /// </summary>
        /// <param name="upperBound">Upper bound for the range</param>
        /// <param name="upperBoundType">Specifies how the upper bound is interpreted</param>
        /// <param name="negated">Determines whether the interval defined by the <paramref name="upperBound"/> and <paramref name="upperBoundType"/> parameters forms the legal or illegal validation interval.</param>
        public MaxLengthValidator(int upperBound, RangeBoundaryType upperBoundType, bool negated) : this(upperBound, upperBoundType, null, negated) { }

        /// <summary> 
        /// Initializes the validator object. 
        /// </summary> 
        /// <param name="upperBound">Upper bound (upper alpha order bound) for the range.</param> 
        /// <param name="upperBoundType">Value indicating how the upper bound is to be interpreted. </param> 
        /// <param name="messageTemplate">Message containing placeholders for the validation values.</param> 
        /// <param name="negated">Value indicating whether the validator is negated.</param> 
        public MaxLengthValidator(int upperBound,RangeBoundaryType upperBoundType,string messageTemplate,bool negated) 
            : base(0,RangeBoundaryType.Ignore,upperBound,upperBoundType,messageTemplate,negated) { }


        /// <summary>
        /// Template arguments are {0} the tag for key, {1} the upper bound, {2} the bound type and
        /// {3} the checked value. The default templates use only {0} and {1}.
        /// </summary>
        protected override string GetMessage(object target, string key) {
            return string.Format(MessageTemplate, this.GetTag(key), this.rangeChecker.UpperBound, this.rangeChecker.UpperBoundType, target);
        }

        #region IMessageRetriever members

        /// <summary>
        /// "等于" ("equal to") is added only for an inclusive bound, giving "less than or equal to".
        /// Any other bound type adds nothing.
        /// </summary>
        private string GetUpperBoundTypeString() {
            if (this.rangeChecker.UpperBoundType != RangeBoundaryType.Inclusive)
                return "";
            else
                return "等于";
        }

        /// <summary>
        /// The template is built on every read, so it follows the checker's current bound type.
        /// </summary>
        protected override string DefaultNonNegatedMessageTemplate {
            get { return "“{0}”长度必须小于" + GetUpperBoundTypeString() + "“{1}”"; }
        }

        /// <summary>
        /// The negated message says the length cannot be less than, or less than or equal to, the
        /// bound.
        /// </summary>
        protected override string DefaultNegatedMessageTemplate {
            get { return "“{0}”长度不能小于" + GetUpperBoundTypeString() + "“{1}”"; }
        }
        #endregion
    }
}
