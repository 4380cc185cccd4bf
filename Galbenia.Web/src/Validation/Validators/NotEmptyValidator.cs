/*
 * Logs one result when the value is DBNull or when ValidationHelper reports it empty, with the tag
 * found for the key put into the message template. A value that passes logs nothing.
 */
using System;
using Galbenia.Serialization.Xml;

namespace Galbenia.Web.Validation.Validators
{
    /// <summary>
    /// 非空验证器: null, DBNull, an empty string and an empty collection fail.
    /// </summary>
    public class NotEmptyValidator : Validator
    {
        public NotEmptyValidator()
            : base(null, null)
        {
        }

        protected internal override void DoValidate(object target, string key, ValidationResults validationResults)
        {
            // DBNull is tested here as well, so a null read from a DataRow fails like a plain
            // null.
            if (target == DBNull.Value || ValidationHelper.IsNullOrEmpty(target))
                LogValidationResult(validationResults, string.Format(MessageTemplate, GetTag(key)), target);
        }

        protected override string DefaultMessageTemplate
        {
            get { return "“{0}”不能为空"; }
        }
    }
}
