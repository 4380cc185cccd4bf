/*
 * Decides whether a value lies between two bounds, each inclusive, exclusive or skipped. The
 * bounds are fixed when the object is built. IsInRange calls CompareTo on the bound and passes the
 * value as the argument, never the reverse.
 */
using System;

namespace Galbenia.Web.Validation.Validators
{
    /// <summary>
    /// Tests a value against a lower and an upper bound; a bound of type Ignore is not tested.
    /// </summary>
    public sealed class RangeChecker<T> where T : IComparable
    {
        public RangeChecker(T lowerBound, RangeBoundaryType lowerBoundType, T upperBound, RangeBoundaryType upperBoundType)
        {
            LowerBound = lowerBound;
            LowerBoundType = lowerBoundType;
            UpperBound = upperBound;
            UpperBoundType = upperBoundType;
        }

        public T LowerBound { get; private set; }

        public RangeBoundaryType LowerBoundType { get; private set; }

        public T UpperBound { get; private set; }

        public RangeBoundaryType UpperBoundType { get; private set; }

        public bool IsInRange(T target)
        {
            if (LowerBoundType != RangeBoundaryType.Ignore)
            {
                // A positive result means the lower bound is above the target, e.g. bound 5 and
                // target 3 fails; equality fails only for Exclusive.
                int result = LowerBound.CompareTo(target);
                if (result > 0 || (result == 0 && LowerBoundType == RangeBoundaryType.Exclusive))
                    return false;
            }
            if (UpperBoundType != RangeBoundaryType.Ignore)
            {
                int result = UpperBound.CompareTo(target);
                // A negative result means the target is past the upper bound: with 1..10
                // Inclusive, 10 passes and 11 fails.
                if (result < 0 || (result == 0 && UpperBoundType == RangeBoundaryType.Exclusive))
                    return false;
            }
            return true;
        }
    }
}
