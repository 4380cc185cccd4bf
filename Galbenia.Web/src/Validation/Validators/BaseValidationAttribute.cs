/*
 * Base for validator attributes, holding an optional message template and tag that can be set as
 * named attribute arguments.
 */
using System;

namespace Galbenia.Web.Validation.Validators
{
    public abstract class BaseValidationAttribute : Attribute
    {
        private string messageTemplate;
        private string tag;

        public string MessageTemplate
        {
            get { return messageTemplate; }
            set { messageTemplate = value; }
        }

        public string Tag
        {
            get { return tag; }
            set { tag = value; }
        }
    }
}
