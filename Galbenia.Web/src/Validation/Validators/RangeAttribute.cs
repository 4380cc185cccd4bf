/*
 * Converts range bounds given as text to the bound type once, in the constructor. It uses them for
 * the server check, where DoCreateValidator builds a RangeValidator with the attribute's Negated
 * flag, and for the client check, where InitScript passes them to the script RangeValidator. Both
 * converted bounds and their boundary types go through ValidatorArgumentsValidatorHelper before
 * the boundary types are stored.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Galbenia.Web.Validation.Validators
{
    /// <summary>
    /// 范围验证器属性: bounds written as text and converted to boundType.
    /// <seealso cref="Galbenia.Web.Validation.Validators.RangeValidator"/>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter,
    AllowMultiple = true,
    Inherited = false)]
    public sealed class RangeAttribute : ValueValidatorAttribute
    {
        /// <summary>
        /// The bounds are held as IComparable so that values can be compared with them. A converted
        /// bound that does not implement IComparable fails the cast in the constructor.
        /// </summary>
        private IComparable lowerBound;
        private RangeBoundaryType lowerBoundType;
        private IComparable upperBound;
        private RangeBoundaryType upperBoundType;

        public RangeAttribute(Type boundType, string lowerBound, RangeBoundaryType lowerBoundType, string upperBound, RangeBoundaryType upperBoundType)
        {
            // For example, boundType int with the text "10" gives the int 10, and a null text
            // gives a null bound.
            this.lowerBound = (IComparable)ConvertBound(boundType, lowerBound, "lowerBound");
            this.upperBound = (IComparable)ConvertBound(boundType, upperBound, "upperBound");
            ValidatorArgumentsValidatorHelper.ValidateRangeValidator(this.lowerBound, lowerBoundType, this.upperBound, upperBoundType);
            this.lowerBoundType = lowerBoundType;
            this.upperBoundType = upperBoundType;
        }

        /// <summary>
        /// Converts bound text to boundType with the invariant culture; null stays null. Text
        /// that does not convert throws an ArgumentException naming boundParameter.
        /// </summary>
        internal static object ConvertBound(Type boundType, string bound, string boundParameter)
        {
            if (boundType == null)
                throw new ArgumentNullException("boundType");
            if (bound == null)
                return null;
            try
            {
                // With the invariant culture, the text "1.5" reads the same on every server
                // culture, so a decimal bound does not depend on the local decimal separator.
                return TypeDescriptor.GetConverter(boundType).ConvertFromInvariantString(bound);
            }
            catch (Exception e)
            {
                // The converter's exception is kept as the inner exception, and the parameter name
                // shows which bound failed.
                throw new ArgumentException(string.Format("“{0}”不能转换为类型“{1}”", bound, boundType.FullName), boundParameter, e);
            }
        }

        protected override Validator DoCreateValidator(Type targetType)
        {
            return new RangeValidator(lowerBound, lowerBoundType, upperBound, upperBoundType, null, Negated);
        }

        protected override string GetScriptTypeName()
        {
            return "RangeValidator";
        }

        protected override void InitScript()
        {
            AddScriptProperty("lowerBound", lowerBound, null);
            AddScriptProperty("lowerBoundType", lowerBoundType, RangeBoundaryType.Ignore);
            AddScriptProperty("upperBound", upperBound, null);
            AddScriptProperty("upperBoundType", upperBoundType, RangeBoundaryType.Ignore);
        }
    }
}
