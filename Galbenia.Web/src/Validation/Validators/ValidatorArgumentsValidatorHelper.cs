using System;

namespace Galbenia.Web.Validation.Validators
{
    /// <summary>
    /// Checks the bounds given to range validators and their attributes.
    /// </summary>
    internal static class ValidatorArgumentsValidatorHelper
    {
        /// <summary>
        /// A bound that is not ignored must be given, at least one must be used, and when both
        /// are used the lower may not exceed the upper.
        /// </summary>
        internal static void ValidateRangeValidator(IComparable lowerBound, RangeBoundaryType lowerBoundType, IComparable upperBound, RangeBoundaryType upperBoundType)
        {
            if (lowerBoundType != RangeBoundaryType.Ignore && lowerBound == null)
                throw new ArgumentNullException("lowerBound");
            if (upperBoundType != RangeBoundaryType.Ignore && upperBound == null)
                throw new ArgumentNullException("upperBound");
            if (lowerBoundType == RangeBoundaryType.Ignore && upperBoundType == RangeBoundaryType.Ignore)
                throw new ArgumentException("上下限不能都忽略", "lowerBoundType");
            if (lowerBoundType != RangeBoundaryType.Ignore && upperBoundType != RangeBoundaryType.Ignore && lowerBound.CompareTo(upperBound) > 0)
                throw new ArgumentException("下限不能大于上限", "upperBound");
        }
    }
}
