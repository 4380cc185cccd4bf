/*
 * Checks that the length of a value's text lies between the bounds, or outside them when negated.
 * ConvertValue turns the value into the int that the RangeValidator<int> base compares.
 */
namespace Galbenia.Web.Validation.Validators
{
    /// <summary>
    /// Range check on the length of the text of the value.
    /// </summary>
    public class LengthValidator : RangeValidator<int>
    {
        public LengthValidator(int lowerBound, RangeBoundaryType lowerBoundType, int upperBound, RangeBoundaryType upperBoundType, string messageTemplate, bool negated)
            : base(lowerBound, lowerBoundType, upperBound, upperBoundType, messageTemplate, negated)
        {
        }

        protected override int ConvertValue(object target)
        {
            // The length is taken from ToString, so the number 12345 counts as length 5.
            return target.ToString().Length;
        }

        protected override string DefaultNonNegatedMessageTemplate
        {
            get { return "“{0}”长度必须在“{1}”和“{2}”之间"; }
        }

        protected override string DefaultNegatedMessageTemplate
        {
            get { return "“{0}”长度不能在“{1}”和“{2}”之间"; }
        }
    }
}
