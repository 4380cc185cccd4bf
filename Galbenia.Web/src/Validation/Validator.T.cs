using System;
using Galbenia.Web.Validation.Validators;

namespace Galbenia.Web.Validation
{
    public abstract class Validator<T> : Validator
    {
        protected Validator(string messageTemplate, string tag) : base(messageTemplate, tag)
        {
        }

        protected abstract void DoValidate(T target, string key, ValidationResults validationResults);

        /// <summary>
        /// Uses a fresh result set and a null key.
        /// </summary>
        public ValidationResults Validate(T target)
        {
            ValidationResults results = new ValidationResults();
            Validate(target, null, results);
            return results;
        }

        public void Validate(T target, string key, ValidationResults validationResults)
        {
            if (validationResults == null) throw new ArgumentNullException("validationResults");

            DoValidate(target, key, validationResults);
        }

        /// <summary>
        /// Entry point through the base type, used by ValidationNode and by parameter checks. A
        /// non-null value of the wrong type is logged as a mismatch and the typed check is skipped.
        /// Null skips the type test unless T cannot hold null.
        /// </summary>
        protected internal override void DoValidate(object target, string key, ValidationResults validationResults)
        {
            if (!(target is T) && (target != null || default(T) != null))
            {
                string typeMismatchMessage = string
                    .Format("Value to validate is not of the expected type: expected {0} but got {1} instead.",
                        typeof(T).FullName, target == null ? "null" : target.GetType().FullName);

                LogValidationResult(validationResults, typeMismatchMessage, target);
                return;
            }
            DoValidate((T)target, key, validationResults);
        }
    }
}
