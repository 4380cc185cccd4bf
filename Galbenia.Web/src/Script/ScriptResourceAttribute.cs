/*
 * Assembly-level attribute, which may be applied more than once, pairing a script path with a
 * binary path; both values are stored as given and exposed read-only.
 */
namespace Galbenia.Web.Script
{
    using System;

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ScriptResourceAttribute : Attribute
    {
        private string scriptPath;
        private string binaryPath;

        public ScriptResourceAttribute(string scriptPath, string binaryPath)
        {
            this.scriptPath = scriptPath;
            this.binaryPath = binaryPath;
        }



        public string ScriptPath
        {
            get
            {
                return scriptPath;
            }
        }

        public string BinaryPath
        {
            get
            {
                return binaryPath;
            }
        }
    }
}
