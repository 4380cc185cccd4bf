/*
 * Describes panel styles and loads them from the application configuration. PanelSettings reads
 * each configured PanelStyleInfo once, in its static constructor, into a name-keyed table, and
 * GetStyle serves Default or a named style from it. RoundedCornerProps parses a style's
 * rounded-corner parameter string into image path, size and border values.
 */
using System.Drawing;
using System;
using System.Collections.Generic;
using Galbenia.Common;
using Galbenia.Web.Configuration;

namespace Galbenia.Web.Script.Content
{
    internal class PanelStyle
    {
        public readonly string CssClass = "ContentPanel";
        public readonly string IconCssClass;
        public readonly string CaptionCssClass = "ContentPanelCaption";
        public readonly string CaptionLeftCssClass = "ContentPanelCaptionLeft";
        public readonly string CaptionTextCssClass = "ContentPanelCaptionText";
        public readonly string CaptionRightCssClass = "ContentPanelCaptionRight";
        public readonly string BodyCssClass = "ContentPanelBody";
        public readonly string RoundedCornerParams;

        /// <summary>
        /// Uses the built-in class names; GetStyle falls back to this when no Default style is
        /// configured.
        /// </summary>
        public PanelStyle()
        {
        }

        /// <summary>
        /// Copies every value from configuration, so whatever the configuration holds, null
        /// included, replaces the built-in names.
        /// </summary>
        public PanelStyle(PanelStyleInfo info)
        {
            CssClass = info.CssClass;
            IconCssClass = info.IconCssClass;
            CaptionCssClass = info.CaptionCssClass;
            CaptionLeftCssClass = info.CaptionLeftCssClass;
            CaptionTextCssClass = info.CaptionTextCssClass;
            CaptionRightCssClass = info.CaptionRightCssClass;
            BodyCssClass = info.BodyCssClass;
            RoundedCornerParams = info.RoundedCornerParams;
        }

        /// <summary>
        /// Rounded corners are on whenever RoundedCornerParams is non-empty.
        /// </summary>
        public bool IsRoundedCorner { get { return !string.IsNullOrEmpty(RoundedCornerParams); } }
    }

    internal class RoundedCornerProps
    {
        public readonly string Images;
        public readonly string Size;
        public readonly string Border;

        /// <summary>
        /// Parses semicolon-separated key:value pairs such as
        /// "images:img/corner;size:6px;border:1px solid gray". Entries without a colon, or with an
        /// empty key or value, are skipped. Only the text between the first and second colon is
        /// kept as the value, and a repeated key keeps its last value. The keys images, size and
        /// border are all required; a missing one makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public RoundedCornerProps(string roundedCornerParams)
        {
            IDictionary<string, string> props = new Dictionary<string, string>();
            var p = roundedCornerParams.Split(new char[] { ';' });
            foreach (string s in p)
            {
                if (string.IsNullOrEmpty(s))
                    continue;
                string[] kv = s.Split(new char[] { ':' });
                if (kv.Length < 2)
                    continue;
                string k = kv[0].Trim();
                string v = kv[1].Trim();
                if (string.IsNullOrEmpty(k) || string.IsNullOrEmpty(v))
                    continue;
                props[k] = v;
            }

            Images = props["images"];
            Size = props["size"];
            Border = props["border"];
        }
    }

    internal static class PanelSettings
    {
        private static IDictionary<string, PanelStyle> styles;

        /// <summary>
        /// Runs once per application domain; without a configuration section the table stays empty,
        /// and a repeated name keeps the last entry.
        /// </summary>
        static PanelSettings()
        {
            styles = new Dictionary<string, PanelStyle>();
            GalbeniaWebSection cws = GalbeniaWebSection.ApplicationSettings.Section;
            if (cws != null)
            {
                foreach (PanelStyleInfo psi in cws.PanelStyles)
                    styles[psi.Name] = new PanelStyle(psi);
            }
        }

        /// <summary>
        /// Null, empty, or any casing of "default" maps to the Default entry, falling back to the
        /// built-in PanelStyle when that entry is not configured. Other names are looked up
        /// case-sensitively and throw a ScriptException when absent.
        /// </summary>
        public static PanelStyle GetStyle(string name)
        {
            bool isDefault = string.IsNullOrEmpty(name) || StringUtils.EqualsIgnoreCase(name, "Default");
            if (isDefault)
                name = "Default";
            PanelStyle s;
            if (!styles.TryGetValue(name, out s))
            {
                if (isDefault)
                {
                    s = new PanelStyle();
                }
                else
                {
                    throw new ScriptException("找不到面板样式 " + name);
                }
            }

            return s;
        }
    }
}
