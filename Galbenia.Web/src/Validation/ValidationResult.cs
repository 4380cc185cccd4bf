/*
 * Immutable record of one failed check: the message, the value that failed, the tag naming the
 * member, the validator that reported it, and any nested results.
 */
using System.Collections.Generic;

namespace Galbenia.Web.Validation
{
    public class ValidationResult
    {
        /// <summary>
        /// Shared empty array used by the four-argument constructor, so NestedValidationResults is
        /// null only when a caller passes null to the five-argument one.
        /// </summary>
        private static readonly IEnumerable<ValidationResult> NoNestedValidationResults = new ValidationResult[0];
        private string message;
        private string tag;
        private object target;
        private Validator validator;
        private IEnumerable<ValidationResult> nestedValidationResults;

        public ValidationResult(string message, object target, string tag, Validator validator) : this(message, target, tag, validator, NoNestedValidationResults)
        {
        }

        public ValidationResult(string message, object target, string tag, Validator validator, IEnumerable<ValidationResult> nestedValidationResults)
        {
            this.message = message;
            this.target = target;
            this.tag = tag;
            this.validator = validator;
            this.nestedValidationResults = nestedValidationResults;
        }

        public string Message
        {
            get { return message; }
        }

        public string Tag
        {
            get { return tag; }
        }

        public object Target
        {
            get { return target; }
        }

        public Validator Validator
        {
            get { return validator; }
        }

        public IEnumerable<ValidationResult> NestedValidationResults
        {
            get { return nestedValidationResults; }
        }
    }
}
