using System;

namespace Galbenia.Web.Validation.Validators
{
    /// <summary>
    /// 非空验证器属性
    /// <seealso cref="Galbenia.Web.Validation.Validators.NotEmptyValidator"/>
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter,
    AllowMultiple = false,
    Inherited = false)]
    public sealed class NotEmptyAttribute : ValidatorAttribute
    {
        protected override Validator DoCreateValidator(Type targetType)
        {
            return new NotEmptyValidator();
        }

        protected override string GetScriptTypeName()
        {
            return "NotEmptyValidator";
        }

        /// <summary>
        /// The client check needs no property of its own.
        /// </summary>
        protected override void InitScript()
        {
        }
    }
}
