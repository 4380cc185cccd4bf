/*
 * Marks a plugin module class and gives the name under which the manager records and installs it.
 */
using System;

namespace Galbenia.CalbeLix.Extensioins.PlugIn
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class PlugInStartupAttribute : Attribute
    {
     
        public PlugInStartupAttribute(string name)
        {
            this.PlugInStartupName = name;
        }

        public string PlugInStartupName { get; set; }
    }
}
