/*
 * One client validator call: renders "$createValidator(", the script type, and then, when there
 * are any properties, a comma and the serialized property dictionary, then ")".
 */
using System.Collections.Generic;
using System.Text;
using Galbenia.Web.Ajax;

namespace Galbenia.Web.Validation
{
    internal sealed class ValidatorScript
    {
        private string scriptType;
        private Dictionary<string, object> properties;

        public ValidatorScript(string scriptType, Dictionary<string, object> properties)
        {
            this.scriptType = scriptType;
            this.properties = properties;
        }

        public void Render(StringBuilder script, JavaScriptSerializer serializer)
        {
            // scriptType is written as is, without quotes.
            script.Append("$createValidator(").Append(scriptType);
            if (properties.Count > 0)
            {
                script.Append(", ");
                serializer.Serialize(properties, script);
            }
            script.Append(")");
        }
    }
}
