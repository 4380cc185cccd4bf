/*
 * Names a Type to emit as script for an interface, class or method, and may be applied several
 * times. The type is required, and ScriptTypeId reads as an empty string until it is set.
 */
namespace Galbenia.Web.Ajax {
    using System;
    using Galbenia.Web.Script;
    using Galbenia.Web.Ajax.Utility;

    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
    public sealed class GenerateScriptTypeAttribute : Attribute {
        private Type _type;
        private string _typeId;

        public GenerateScriptTypeAttribute(Type type) {
            if (type == null) {
                throw new ArgumentNullException("type");
            }
            _type = type;
        }

        public Type Type {
            get { return _type; }
        }

        public string ScriptTypeId {
            get { return _typeId ?? String.Empty; }
            set { _typeId = value; }
        }
    }
}
