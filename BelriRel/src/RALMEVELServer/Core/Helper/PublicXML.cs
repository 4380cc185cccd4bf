using System.Xml;

namespace RALMEVELServer.Core.Helper
{
    /// <summary>
    /// The settings file SystemConfig\DataCfgXml.DB: an XML document whose sections (such as SqlSource)
    /// hold one element per key.
    /// </summary>
    public static class PublicXML
    {
        private static string FilePath
        {
            get { return PublicClass.RunAddress + "\\SystemConfig\\DataCfgXml.DB"; }
        }

        /// <summary>The text of the key in the section, or "" when the file has no such key.</summary>
        public static string GetXml(string key, string section)
        {
            XmlDocument document = new XmlDocument();
            document.Load(FilePath);
            XmlNode node = document.SelectSingleNode("//" + section + "/" + key);
            return node == null ? string.Empty : node.InnerText;
        }

        /// <summary>Writes the key's text in the section, adding the section or key when missing.</summary>
        public static void UpdateXml(string key, string value, string section)
        {
            XmlDocument document = new XmlDocument();
            document.Load(FilePath);
            XmlNode parent = document.SelectSingleNode("//" + section) ?? document.DocumentElement.AppendChild(document.CreateElement(section));
            XmlNode node = parent.SelectSingleNode(key) ?? parent.AppendChild(document.CreateElement(key));
            node.InnerText = value;
            document.Save(FilePath);
        }
    }
}
