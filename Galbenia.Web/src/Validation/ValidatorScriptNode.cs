/*
 * Node of the client script tree that holds rendered validators for one member and child nodes for
 * its members, and renders itself as a nested object literal. All nodes in a tree point at the
 * same root, whose HasValidation flag turns true once any node receives a validator, so the
 * manager can skip empty trees.
 */
using System.Collections.Generic;
using System.Text;
using Galbenia.Web.Ajax;

namespace Galbenia.Web.Validation
{
    internal sealed class ValidatorScriptNode
    {
        private string tag;
        private ValidatorScriptNode root;
        internal ValidatorScriptNode Root
        {
            set { root = value; }
        }

        private bool hasValidation;
        public bool HasValidation
        {
            get { return hasValidation; }
        }

        private List<ValidatorScript> validators = new List<ValidatorScript>();
        private List<ValidatorScriptNode> childNodes = new List<ValidatorScriptNode>();

        public ValidatorScriptNode(string tag)
        {
            this.tag = tag;
        }

        public string Tag
        {
            get { return tag; }
        }

        public void AddValidator(ValidatorScript validator)
        {
            validators.Add(validator);
            // The flag is set on the root, not on this node, so root must already be assigned
            // through Root or AddChild.
            if (!root.hasValidation) root.hasValidation = true;
        }

        public void AddChild(ValidatorScriptNode node)
        {
            childNodes.Add(node);
            // Only the added node gets the root, not children it already holds, so a node must be
            // attached to its parent before its own children are added.
            node.root = root;
        }

        public void Render(StringBuilder script, JavaScriptSerializer serializer)
        {
            // Example: tag "Name" with two validators and no children renders {"Name":
            // [$createValidator(A),$createValidator(B)]}; a null tag renders as an empty key.
            script.Append("{\"").Append(Tag).Append("\": [");
            bool isFirstItem = true;

            foreach (ValidatorScript child in validators)
            {
                if (!isFirstItem) script.Append(',');
                else isFirstItem = false;
                child.Render(script, serializer);
            }
            script.Append("]");
            if (childNodes.Count > 0)
            {
                script.Append(", childNodes: [");
                isFirstItem = true;

                foreach (ValidatorScriptNode child in childNodes)
                {
                    if (!isFirstItem) script.Append(',');
                    else isFirstItem = false;
                    child.Render(script, serializer);
                }
                script.Append("]");
            }
            script.Append("}");
        }
    }
}
