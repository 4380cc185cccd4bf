using System;

namespace Galbenia.Web.Validation.Validators
{
    /// <summary>
    /// Range check on IComparable bounds: the value is converted to the type of the bounds
    /// before it is compared.
    /// </summary>
    public class RangeValidator : RangeValidator<IComparable>
    {
        public RangeValidator(IComparable lowerBound, RangeBoundaryType lowerBoundType, IComparable upperBound, RangeBoundaryType upperBoundType, string messageTemplate, bool negated)
            : base(lowerBound, lowerBoundType, upperBound, upperBoundType, messageTemplate, negated)
        {
        }

        protected override IComparable ConvertValue(object target)
        {
            Type boundType = (rangeChecker.LowerBound ?? rangeChecker.UpperBound).GetType();
            if (boundType.IsInstanceOfType(target))
                return (IComparable)target;
            return (IComparable)Convert.ChangeType(target, boundType);
        }
    }
}
