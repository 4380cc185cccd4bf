/*
 * Page for copying formulas across bill types. Initialize puts the provider's bill-type table into
 * Context["dataSource"]. The two web methods forward existence checks and updates to
 * Settings.IFormulaProvider.
 */
using Galbenia.Web.Script;
using System.Collections.Generic;
using System.Data;
using Galbenia.Web.Ajax;
using Galbenia.Web.UI.Grid.Formula;

namespace Galbenia.Web.UI.Grid
{
    public class FormulaCopy : Page
    {
        public override void Initialize()
        {
            base.Initialize();
            Context["dataSource"] = this.Query();
        }

        /// <summary>
        /// Returns null when no formula provider is configured, so the page then receives a null
        /// dataSource.
        /// </summary>
        public DataTable Query()
        {
            if (Settings.IFormulaProvider != null)
            {
                return Settings.IFormulaProvider.QueryBilltypes();
            }

            return null;
        }

        [WebMethod]
        public System.Collections.Generic.List<CheckExistFormulaOutput> checkExistFormula(System.Collections.Generic.List<FormulaBillType> items, string datafield)
        {
            // Both web methods return null without a provider, so the client gets null rather than
            // an empty list.
            System.Collections.Generic.List<CheckExistFormulaOutput> result = null;
            if (Settings.IFormulaProvider != null)
            {
                result = Settings.IFormulaProvider.CheckExistFormula(items, datafield);
            }
            return result;
        }

        [WebMethod]
        public System.Collections.Generic.List<CheckExistFormulaOutput> updateFormula(System.Collections.Generic.List<FormulaBillType> items, FormulaEntity input)
        {
            System.Collections.Generic.List<CheckExistFormulaOutput> result = null;
            if (Settings.IFormulaProvider != null)
            {
                result = Settings.IFormulaProvider.UpdateFormula(items, input);
            }
            return result;
        }
    }
}
