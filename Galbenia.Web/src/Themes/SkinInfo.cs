/*
 * Holds a skin's name, path and source assembly, and flags in IsResources whether the skin is read
 * from assembly resources. The Assembly constructor takes the simple name from the assembly
 * itself. The string constructor keeps only the name and leaves Assembly null. Every field is set
 * in a constructor and only read afterwards.
 */
using System;
using System.Reflection;

namespace Galbenia.Web.Themes
{
    [Serializable]
    public class SkinInfo
    {
        private string skinName;
        private Assembly assembly;

        private string skinPath;
        private string assemblyName;
        public SkinInfo(string skinName, string skinPath, Assembly assembly = null)
        {
            this.skinName = skinName;
            this.assembly = assembly;
            this.skinPath = skinPath;
            // GetName().Name gives the simple name without version, so a null assembly yields a
            // null name and IsResources false.
            this.assemblyName = this.assembly != null ? this.assembly.GetName().Name : null;
            this.IsResources = this.assembly != null;
        }
        public SkinInfo(string skinName, string skinPath, string assemblyName = "")
        {
            this.skinName = skinName;
            this.skinPath = skinPath;
            this.assemblyName = assemblyName;
            // A null, empty or whitespace-only name leaves IsResources at its default of false.
            if (!string.IsNullOrWhiteSpace(assemblyName))
            {
                this.IsResources = true;
            }
        }

        public bool IsResources { get; private set; }

        public string SkinName
        {
            get
            {
                return this.skinName;
            }
        }

        public string AssemblyName
        {
            get
            {
                return this.assemblyName;
            }
        }

        public string GetAssemblyName()
        {
            string assName = this.assemblyName;
            // The ?? guard lets a null name pass through unchanged. "Skins.Blue.DLL" matches
            // without regard to case and becomes "Skins.Blue".
            if ((this.assemblyName ?? "").Trim().ToLower().EndsWith(".dll"))
            {
                assName = this.assemblyName.Substring(0, assName.LastIndexOf(".dll", StringComparison.OrdinalIgnoreCase));
            }
            return assName;
        }

       


        public Assembly Assembly
        {
            get
            {
                return this.assembly;
            }
        }

        public string SkinPath
        {
            get
            {
                return this.skinPath;
            }
        }
    }
}
