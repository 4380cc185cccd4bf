/*
 * Extends IControlsConfiguration with a dictionary of NumberDigitEntity values keyed by string.
 */
using System.Collections.Generic;
using Galbenia.Web.Script.UI.Columns;

namespace Galbenia.Web.Script.UI.Configurations
{
    public interface INumberDigitConfiguration : IControlsConfiguration
    {
        IDictionary<string, NumberDigitEntity> TypeNameList();
    }
}
