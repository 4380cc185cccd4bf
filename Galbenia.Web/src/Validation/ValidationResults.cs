/*
 * Ordered list of ValidationResult items that validators fill. IsValid is true exactly when the
 * list is empty, which ValidationNode also uses to stop descending.
 */
using System.Collections.Generic;
using System.Text;
using System.Collections;

namespace Galbenia.Web.Validation
{
    public class ValidationResults : IEnumerable<ValidationResult>
    {
        private List<ValidationResult> validationResults;

        public ValidationResults()
        {
            validationResults = new List<ValidationResult>();
        }

        public void AddResult(ValidationResult validationResult)
        {
            validationResults.Add(validationResult);
        }

        public int Count
        {
            get { return validationResults.Count; }
        }

        public bool IsValid
        {
            get { return Count == 0; }
        }

        /// <summary>
        /// One message per line in insertion order; tags and targets are left out.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            foreach (ValidationResult result in this)
                builder.AppendLine(result.Message);

            return builder.ToString();
        }

        #region IEnumerable<ValidationResult> 成员

        /// <summary>
        /// Both enumerators are explicit interface implementations, so callers iterate with foreach
        /// or through the interface type.
        /// </summary>
        IEnumerator<ValidationResult> IEnumerable<ValidationResult>.GetEnumerator()
        {
            return validationResults.GetEnumerator();
        }

        #endregion

        #region IEnumerable 成员

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return validationResults.GetEnumerator();
        }
        #endregion
    }
}
