/*
 * Range validator with only an upper bound. Every constructor ends in the four-argument one, which
 * passes RangeValidator a null lower bound marked Ignore. The defaults are an inclusive bound, no
 * negation and no message template.
 */
using System;
using Galbenia.Web.Script;
namespace Galbenia.Web.Validation.Validators {
    public class MaxValueValidator : RangeValidator {
        public MaxValueValidator(IComparable upperBound) : this(upperBound, RangeBoundaryType.Inclusive) { }
        public MaxValueValidator(IComparable upperBound, RangeBoundaryType upperBoundType) : this(upperBound, upperBoundType, false) { }
        public MaxValueValidator(IComparable upperBound, RangeBoundaryType upperBoundType, bool negated) : this(upperBound, upperBoundType, null, negated) { }

        public MaxValueValidator(IComparable upperBound,
            RangeBoundaryType upperBoundType,
            string messageTemplate,
            bool negated)
            : base(upperBound,
                   upperBoundType,
                   null,
                   RangeBoundaryType.Ignore,
                   messageTemplate,
                   negated) { }

        /// <summary>
        /// Format slots are {0} for the tag of key, {1} for the upper bound, {2} for its boundary
        /// type and {3} for the validated value.
        /// </summary>
        protected override string GetMessage(object target, string key) {
            return string.Format(MessageTemplate, this.GetTag(key), this.rangeChecker.UpperBound, this.rangeChecker.UpperBoundType, target);
        }

        #region IMessageRetriever members

        /// <summary>
        /// "等于" is added to the default messages only for an inclusive bound, so an exclusive bound
        /// reads as strictly less than.
        /// </summary>
        private string GetUpperBoundTypeString() {
            if (this.rangeChecker.UpperBoundType != RangeBoundaryType.Inclusive)
                return "";
            else
                return "等于";
        }

        protected override string DefaultNonNegatedMessageTemplate {
            get { return "“{0}”必须小于" + GetUpperBoundTypeString() + "“{1}”"; }
        }

        protected override string DefaultNegatedMessageTemplate {
            get { return "“{0}”不能小于" + GetUpperBoundTypeString() + "“{1}”"; }
        }

        #endregion
    }
}
