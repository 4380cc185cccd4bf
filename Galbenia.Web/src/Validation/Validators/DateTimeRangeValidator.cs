/*
 * Range check over DateTime values that specializes RangeValidator<DateTime>. Each constructor
 * only forwards its bounds, boundary types, message template and negation flag to the matching
 * base constructor, so the comparison itself happens in the base class.
 */
using System;

namespace Galbenia.Web.Validation.Validators
{
    public class DateTimeRangeValidator : RangeValidator<DateTime>
    {
        /// <summary>
        /// The one-bound forms pass only an upper bound; RangeValidator decides how the missing
        /// lower bound is handled.
        /// </summary>
        public DateTimeRangeValidator(DateTime upperBound) : base(upperBound)
        {
        }
        public DateTimeRangeValidator(DateTime upperBound, bool negated) : base(upperBound, negated)
        {
        }
        public DateTimeRangeValidator(DateTime lowerBound, DateTime upperBound) : base(lowerBound, upperBound)
        {
        }
        public DateTimeRangeValidator(DateTime lowerBound, DateTime upperBound, bool negated) : base(lowerBound, upperBound, negated)
        {
        }
        public DateTimeRangeValidator(DateTime lowerBound, RangeBoundaryType lowerBoundType, DateTime upperBound, RangeBoundaryType upperBoundType) : base(lowerBound, lowerBoundType, upperBound, upperBoundType)
        {
        }
        public DateTimeRangeValidator(DateTime lowerBound, RangeBoundaryType lowerBoundType, DateTime upperBound, RangeBoundaryType upperBoundType, bool negated) : base(lowerBound, lowerBoundType, upperBound, upperBoundType, negated)
        {
        }
        public DateTimeRangeValidator(DateTime lowerBound, RangeBoundaryType lowerBoundType, DateTime upperBound, RangeBoundaryType upperBoundType, string messageTemplate) : base(lowerBound, lowerBoundType, upperBound, upperBoundType, messageTemplate)
        {
        }
        public DateTimeRangeValidator(DateTime lowerBound, RangeBoundaryType lowerBoundType, DateTime upperBound, RangeBoundaryType upperBoundType, string messageTemplate, bool negated) : base(lowerBound, lowerBoundType, upperBound, upperBoundType, messageTemplate, negated)
        {
        }
    }
}
