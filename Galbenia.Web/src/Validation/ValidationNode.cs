/*
 * Each node of the cached validation tree reads its value from the parent's value through its
 * ValueAccess, runs its validators on that value, then passes it to its children. When the value
 * is an enumerator, the node instead checks each element through a copy of itself. Descent stops
 * at the first failure anywhere in the results.
 */
using System.Collections.Generic;
using System.Collections;

namespace Galbenia.Web.Validation
{
    internal sealed class ValidationNode
    {
        private ValueAccess valueAccess;
        private string tag;
        private List<Validator> validators = new List<Validator>();
        private List<ValidationNode> childNodes = new List<ValidationNode>();

        public ValidationNode(ValueAccess valueAccess, string tag)
        {
            this.valueAccess = valueAccess;
            this.tag = tag;
        }

        /// <summary>
        /// The copy shares the same validator and child lists and differs only in value access, so
        /// per-element checks reuse this node's validators and children against the element itself.
        /// </summary>
        public ValidationNode Clone(ValueAccess valueAccess)
        {
            return new ValidationNode(valueAccess, tag) { validators = validators, childNodes = childNodes };
        }

        public string Tag
        {
            get { return tag; }
        }

        internal void AddValidator(Validator validator)
        {
            validators.Add(validator);
        }

        public void AddChild(ValidationNode node)
        {
            childNodes.Add(node);
        }

        public List<ValidationNode> ChildNodes
        {
            get { return childNodes; }
        }

        /// <summary>
        /// key is passed unchanged to children and replaced by "[i]" for collection elements.
        /// Example: with three elements where the second fails, elements [0] and [1] are checked
        /// and [2] is skipped.
        /// </summary>
        public void Validate(object target, string key, ValidationResults validationResults)
        {
            object value = valueAccess.GetValue(target);
            foreach (Validator validator in validators)
                validator.Validate(value, key, validationResults);

            // 如果上一步验证引发错误结果
            if (!validationResults.IsValid) return;
            // 没有数据需要进一步验证
            if (value == null) return;

            // 对于数组类型，逐个对每一个数组元素进行验证
            if (value is IEnumerator)
            {
                IEnumerator enumerator = (IEnumerator)value;
                // The count is taken before the loop so that the first element that adds any
                // result ends the walk.
                int errorCount = validationResults.Count;
                int i = 0;
                while (enumerator.MoveNext())
                {
                    Clone(new ObjectValueAccess()).Validate(enumerator.Current, "[" + i + "]", validationResults);
                    if (validationResults.Count > errorCount) return;
                    i++;
                }
            }
            else foreach (ValidationNode childNode in ChildNodes)
                childNode.Validate(value, key, validationResults);
        }
    }
}
