/*
 * Pairs a plugin name with its module type, as recorded by the manager's Initialize.
 */
using System;

namespace Galbenia.CalbeLix.Extensioins.PlugIn
{
    public class StartUpModel
    {
        public string PlugInName { get; set; }

        /// <summary>
        /// 必须为plugIn module类型
        /// </summary>
        public Type PlugInType { get; set; }
    }
}
