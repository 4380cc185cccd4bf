/*
 * Server-side range check that converts the value to T, asks a RangeChecker and records a result
 * with a formatted message when the outcome matches the negated flag. Every constructor overload
 * funnels into the six-argument one, which checks the bounds before the checker is built.
 * Overloads without a lower bound pass default(T) marked Ignore, and the two-bound ones make both
 * bounds Inclusive. Subclasses can change how a value is converted and how the message is built.
 */
using System;

namespace Galbenia.Web.Validation.Validators
{
    /// <summary>
    /// Fails when the value lies outside the range, or inside it when negated. Null is not
    /// checked; a value of another type is converted to T, and one that cannot be converted
    /// fails.
    /// </summary>
    public class RangeValidator<T> : Validator where T : IComparable
    {
        /// <summary>
        /// Protected so a subclass's ConvertValue can read the bounds, as the non-generic
        /// RangeValidator does to pick the conversion type.
        /// </summary>
        protected RangeChecker<T> rangeChecker;
        private bool negated;

        /// <summary>
        /// Upper bound only, inclusive, with default(T) filling the ignored lower slot: new
        /// RangeValidator&lt;int&gt;(10) accepts 10 and rejects 11.
        /// </summary>
        public RangeValidator(T upperBound)
            : this(default(T), RangeBoundaryType.Ignore, upperBound, RangeBoundaryType.Inclusive)
        {
        }

        public RangeValidator(T upperBound, bool negated)
            : this(default(T), RangeBoundaryType.Ignore, upperBound, RangeBoundaryType.Inclusive, negated)
        {
        }

        public RangeValidator(T lowerBound, T upperBound)
            : this(lowerBound, RangeBoundaryType.Inclusive, upperBound, RangeBoundaryType.Inclusive)
        {
        }

        public RangeValidator(T lowerBound, T upperBound, bool negated)
            : this(lowerBound, RangeBoundaryType.Inclusive, upperBound, RangeBoundaryType.Inclusive, negated)
        {
        }

        public RangeValidator(T lowerBound, RangeBoundaryType lowerBoundType, T upperBound, RangeBoundaryType upperBoundType)
            : this(lowerBound, lowerBoundType, upperBound, upperBoundType, null, false)
        {
        }

        public RangeValidator(T lowerBound, RangeBoundaryType lowerBoundType, T upperBound, RangeBoundaryType upperBoundType, bool negated)
            : this(lowerBound, lowerBoundType, upperBound, upperBoundType, null, negated)
        {
        }

        public RangeValidator(T lowerBound, RangeBoundaryType lowerBoundType, T upperBound, RangeBoundaryType upperBoundType, string messageTemplate)
            : this(lowerBound, lowerBoundType, upperBound, upperBoundType, messageTemplate, false)
        {
        }

        public RangeValidator(T lowerBound, RangeBoundaryType lowerBoundType, T upperBound, RangeBoundaryType upperBoundType, string messageTemplate, bool negated)
            : base(messageTemplate, null)
        {
            // Throws before any checker exists, e.g. a lower bound of 10 with an upper bound of 5
            // when both are used, or both bounds set to Ignore.
            ValidatorArgumentsValidatorHelper.ValidateRangeValidator(lowerBound, lowerBoundType, upperBound, upperBoundType);
            rangeChecker = new RangeChecker<T>(lowerBound, lowerBoundType, upperBound, upperBoundType);
            this.negated = negated;
        }

        public bool Negated
        {
            get { return negated; }
        }

        protected internal override void DoValidate(object target, string key, ValidationResults validationResults)
        {
            if (target == null)
                return;
            bool inRange;
            try
            {
                // ConvertValue can throw FormatException, InvalidCastException or
                // OverflowException; only those three are caught below, and any other exception
                // propagates.
                inRange = rangeChecker.IsInRange(ConvertValue(target));
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                // Setting inRange to negated makes the test below always log, so a value that
                // cannot be converted fails whether or not the check is negated.
                inRange = negated;
            }
            // A plain check of 11 against 1..10 gives false == false and is logged; a negated
            // check of 5 gives true == true and is also logged.
            if (inRange == negated)
                LogValidationResult(validationResults, GetMessage(target, key), target);
        }

        /// <summary>
        /// The value compared with the bounds.
        /// </summary>
        protected virtual T ConvertValue(object target)
        {
            // The direct cast skips Convert.ChangeType when the value already is T.
            if (target is T)
                return (T)target;
            // The string "12" with T int becomes 12. "abc" throws FormatException, and an object
            // that is not IConvertible throws InvalidCastException; DoValidate turns both into a
            // failure.
            return (T)Convert.ChangeType(target, typeof(T));
        }

        /// <summary>
        /// Formats MessageTemplate with {0} the tag, {1} the lower bound, {2} the upper bound and
        /// {3} the value.
        /// </summary>
        protected virtual string GetMessage(object target, string key)
        {
            // The bounds come from the checker, so an ignored lower bound is formatted as
            // default(T), e.g. 0 for int.
            return string.Format(MessageTemplate, GetTag(key), rangeChecker.LowerBound, rangeChecker.UpperBound, target);
        }

        protected override string DefaultMessageTemplate
        {
            // Chosen per instance from the flag, so a negated validator without its own template
            // gets the negated wording.
            get { return negated ? DefaultNegatedMessageTemplate : DefaultNonNegatedMessageTemplate; }
        }

        protected virtual string DefaultNonNegatedMessageTemplate
        {
            get { return "“{0}”必须在“{1}”和“{2}”之间"; }
        }

        protected virtual string DefaultNegatedMessageTemplate
        {
            get { return "“{0}”不能在“{1}”和“{2}”之间"; }
        }
    }
}
