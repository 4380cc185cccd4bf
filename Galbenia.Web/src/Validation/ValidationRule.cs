/*
 * Code-built alternative to validator attributes: a tree in which each rule holds validator
 * attributes for one value and child rules for its members. A root rule is created with the type
 * it describes and registered with ValidationManager. AddChild by name resolves the member on that
 * type and records how to read it, which the manager uses to build validation nodes and scripts.
 * The AddChild overloads return the child rule so that further validators or members can be
 * attached to it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Galbenia.Common;
using Galbenia.Web.Validation.Validators;

namespace Galbenia.Web.Validation
{
    public class ValidationRule
    {
        private Type targetType;
        private MemberValueAccess valueAccess;
        private string name;
        private List<ValidatorAttribute> validatorAttributes = new List<ValidatorAttribute>();
        private List<ValidationRule> childRules = new List<ValidationRule>();

        public ValidationRule()
        {
        }

        public ValidationRule(Type targetType)
        {
            this.targetType = targetType;
        }

        public void Add(ValidatorAttribute attribute)
        {
            validatorAttributes.Add(attribute);
        }

        /// <summary>
        /// Adds the rule as given, without setting its name or value access.
        /// </summary>
        public ValidationRule AddChild(ValidationRule rule)
        {
            childRules.Add(rule);
            return rule;
        }

        public string Name
        {
            get { return name; }
        }

        internal MemberValueAccess ValueAccess
        {
            get { return valueAccess; }
        }

        public Type TargetType
        {
            get { return targetType; }
        }

        #region Accessors
        public int ChildCount
        {
            get { return childRules.Count; }
        }

        public List<ValidatorAttribute> ValidatorAttributes
        {
            get { return validatorAttributes; }
        }

        public List<ValidationRule> ChildRules
        {
            get { return childRules; }
        }
        #endregion

        /// <summary>
        /// Looks up a public instance property first and a field second, and throws when the name
        /// matches neither. When this rule has no target type, the child's value access stays null.
        /// The child's own TargetType is not set here.
        /// </summary>
        public ValidationRule AddChild(string name, ValidationRule rule)
        {
            MemberValueAccess valueAccess = null;
            if (targetType != null)
            {
                BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
                PropertyInfo pi = targetType.GetProperty(name, flags);
                if (pi != null) valueAccess = new PropertyValueAccess(pi);
                else
                {
                    FieldInfo fi = targetType.GetField(name, flags);
                    if (fi != null) valueAccess = new FieldValueAccess(fi);
                    else throw new InvalidOperationException(ReflectionUtils.GetNoPropMessage(targetType, name));
                }
            }
            rule.name = name;
            rule.valueAccess = valueAccess;
            return AddChild(rule);
        }

        public ValidationRule AddChild(string name)
        {
            return AddChild(name, new ValidationRule());
        }

        public ValidationRule AddChild(string name, ValidatorAttribute attribute)
        {
            ValidationRule rule = AddChild(name);
            rule.Add(attribute);
            return rule;
        }
    }
}
