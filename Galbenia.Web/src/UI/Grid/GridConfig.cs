/*
 * Grid configuration page. Initialize publishes every public property of the limit settings to the
 * client context. The web methods serve base-info configuration and lookups, and forward formula
 * saves, updates and report-formula delete and clear calls to the configured providers. When a
 * provider is absent they do nothing or return an empty result. GridConfigLimitEntity holds the
 * default permissions, and SysConfigyAttribute marks the properties that are published without a
 * prefix.
 */
using Galbenia.Web.Script;
using System;
using System.Linq;
using Galbenia.Web.Ajax;
using System.Reflection;
using System.Data;
using Galbenia.Core;
using Galbenia.Web.UI.Grid.Formula;
using Galbenia.Web.UI.Grid.BaseInfoExpand;
using Galbenia.Web.UI.Grid.BaseInfoExpand.Model;

namespace Galbenia.Web.UI.Grid
{
    public class GridConfig : Page
    {
        public override void Initialize()
        {
            base.Initialize();
            this.LimitBind(base.Context);
        }

        private void LimitBind(ScriptContext context)
        {
            IGridConfigLimitProvider provider = Settings.GridConfigLimitProvider;
            GridConfigLimitEntity limit = new GridConfigLimitEntity();
            // Without a provider every flag defaults to true and ReportFormulaVersion to 1.
            limit = provider == null ? new GridConfigLimitEntity() : provider.Limit();
            PropertyInfo[] limitProperty = limit.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public);
            foreach (PropertyInfo prop in limitProperty)
            {
                // Marked properties keep their lowercased name, and the others get a "limit_"
                // prefix. IsMoveUp becomes "limit_ismoveup", while ReportFormulaVersion becomes
                // "reportformulaversion". Only whether the attribute is present counts, not its
                // text.
                if (prop.IsDefined(typeof(SysConfigyAttribute), false))
                {
                    AddClientContext(string.Format("{0}", prop.Name.ToLower().Trim()), prop.GetValue(limit), true);
                }
                else
                {
                    AddClientContext(string.Format("limit_{0}", prop.Name.ToLower().Trim()), prop.GetValue(limit), true);
                }
            }
        }

        #region 高级菜单 基础资料配置
        [WebMethod]
        public XMLConfig GetConfig(string TypeName, string DisplayField, string ExcludeField, string CaptionClass)
        {
            BaseInfoConfig baseInfoConfig = new BaseInfoConfig();
            
           // Uses a new BaseInfoConfig for each call, which returns an empty XMLConfig when no
           // base-info provider is set.
           return baseInfoConfig.GetBaseInfoConfig(TypeName, DisplayField, ExcludeField, CaptionClass);
        }

        [WebMethod]
        public IHashObjectList GetBaseInfo(BaseInfoInputEntity entity)
        {
            if (Settings.IGetBaseInfoExpand != null)
            {
                return Settings.IGetBaseInfoExpand.GetBaseInfo(entity);
            }
            // With no provider this returns an empty list, whereas the FormulaCopy web methods
            // return null.
            return new HashObjectList();
        }
        #endregion

        [WebMethod]
        public void SaveData(FormulaEntity input)
        {
            if (Settings.IFormulaProvider != null)
            {
                Settings.IFormulaProvider.SaveData(input);
            }
        }

        [WebMethod]
        public void UpdateDigitalAndSum(string KeyID,string DataField,int Digital,int Sum)
        {
            if (Settings.IFormulaProvider != null)
            {
                Settings.IFormulaProvider.UpdateDigitalAndSum(KeyID,DataField,Digital,Sum);
            }
        }

        [WebMethod]
        public void DeleteReportFormula(IHashObject hash)
        {
            if (Settings.IFormulaProvider != null)
            {
                // Delete and Clear share one provider entry point and differ only in the method
                // type wrapped with the arguments.
                Settings.IFormulaProvider.ReportFormulaInvoker(new ReportFormulaMethodDto(ReportFormulaMethodType.Delete,hash));
            }
        }

        [WebMethod]
        public void ClearReportFormula(IHashObject hash)
        {
            if (Settings.IFormulaProvider != null)
            {
                Settings.IFormulaProvider.ReportFormulaInvoker(new ReportFormulaMethodDto(ReportFormulaMethodType.Clear, hash));
            }
        }
    }

    [Serializable]
    public class GridConfigLimitEntity
    {
        public bool IsMoveUp { get; set; } = true;
        public bool IsMoveDown { get; set; } = true;
        public bool IsTop { get; set; } = true;
        public bool IsDown { get; set; } = true;
        public bool IsToggleVisible { get; set; } = true;
        public bool IsFrozen { get; set; } = true;
        public bool IsModifyCaption { get; set; } = true;
        public bool IsReset { get; set; } = true;
        public bool IsFormula { get; set; } = true;
        public bool IsReportFormul { get; set; } = true;

        /// <summary>
        /// This attribute makes LimitBind publish the property as "reportformulaversion", without
        /// the limit_ prefix.
        /// </summary>
        [SysConfigy("报表公式版本")]
        public int ReportFormulaVersion { get; set; } = 1;

    }

    [AttributeUsage(AttributeTargets.All)]
    public class SysConfigyAttribute : Attribute
    {
        /// <summary>
        /// The stored text surfaces only through ToString, so a value X prints as "Value: X";
        /// LimitBind never reads it.
        /// </summary>
        readonly string _value;

        public SysConfigyAttribute(string value)
        {
            _value = value;
        }

        public override string ToString()
        {
            return string.Format("Value: {0}", _value);
        }
    }

}
