namespace Galbenia.Web.Validation.Validators
{
    /// <summary>
    /// 长度最小值验证器
    /// </summary>
    public class MinLengthValidator : LengthValidator {
        /// <summary>
        /// 创建 <see cref="MinLengthValidator"/>的新实例
        /// </summary>
        /// <param name="lowerBound"></param>
        public MinLengthValidator(int lowerBound) : this(lowerBound, RangeBoundaryType.Inclusive) { }

        /// <summary>
        /// 创建 <see cref="MinLengthValidator"/>的新实例
        /// </summary>
        /// <param name="lowerBound">Lower bound for the range</param>
        /// <param name="lowerBoundType">Specifies how the lower bound is interpreted</param>
        public MinLengthValidator(int lowerBound, RangeBoundaryType lowerBoundType) : this(lowerBound, lowerBoundType, false) { }

        /// <summary>
        /// 创建 <see cref="MinLengthValidator"/>的新实例
        /// </summary>
        /// <param name="lowerBound">Lower bound for the range</param>
        /// <param name="lowerBoundType">Specifies how the lower bound is interpreted</param>
        /// <param name="negated">Determines whether the interval defined by the <paramref name="lowerBound"/> and <paramref name="lowerBoundType"/> parameters forms the legal or illegal validation interval.</param>
        public MinLengthValidator(int lowerBound, RangeBoundaryType lowerBoundType, bool negated) : this(lowerBound, lowerBoundType, null, negated) { }

        /// <summary> 
        /// Initializes the validator object. 
        /// </summary> 
        /// <param name="lowerBound">Lower bound (lower alpha order bound) for the range.</param> 
        /// <param name="lowerBoundType">Value indicating how the lower bound is to be interpreted. </param> 
        /// <param name="messageTemplate">Message containing placeholders for the validation values.</param> 
        /// <param name="negated">Value indicating whether the validator is negated.</param> 
        public MinLengthValidator(int lowerBound,RangeBoundaryType lowerBoundType,string messageTemplate,bool negated) 
            : base(lowerBound,lowerBoundType,0,RangeBoundaryType.Ignore,messageTemplate,negated) { }


        /// <summary>
        /// The base gets an upper bound of 0 marked Ignore, so only the lower bound applies.
        /// Arguments are {0} the tag, {1} the lower bound, {2} its type and {3} the value.
        /// </summary>
        protected override string GetMessage(object target, string key) {
            return string.Format(MessageTemplate, this.GetTag(key), this.rangeChecker.LowerBound, this.rangeChecker.LowerBoundType, target);
        }

        #region IMessageRetriever members

        /// <summary>
        /// "等于" ("equal to") is added only for an inclusive bound, giving "greater than or equal
        /// to".
        /// </summary>
        private string GetLowerBoundTypeString() {
            if (this.rangeChecker.LowerBoundType != RangeBoundaryType.Inclusive)
                return "";
            else
                return "等于";
        }

        /// <summary>
        /// The template is built on every read, so it follows the checker's current lower bound
        /// type.
        /// </summary>
        protected override string DefaultNonNegatedMessageTemplate {
            get { return "“{0}”长度必须大于" + GetLowerBoundTypeString() + "“{1}”"; }
        }

        /// <summary>
        /// The negated message says the length cannot be greater than, or greater than or equal to,
        /// the bound.
        /// </summary>
        protected override string DefaultNegatedMessageTemplate {
            get { return "“{0}”长度不能大于" + GetLowerBoundTypeString() + "“{1}”"; }
        }
        #endregion
    }
}
