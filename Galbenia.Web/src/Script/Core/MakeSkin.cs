using System.Text;
using System.IO;
using Galbenia.Web.Configuration;

namespace Galbenia.Web.Script.Core
{
	/// <summary>
	/// Writes the rendered body text to a file under the skins folder of the Galbenia.Web resource
	/// path, instead of to the page.
	/// </summary>
	public class MakeSkin : Tag
	{
    private string name;

    public override void DoTag(HtmlTextWriter writer)
    {
      if (string.IsNullOrEmpty(name))
        throw new MissingAttributeException("Name");

      // OutputDir must be set as a script variable before this tag runs; it names the skin
      // subfolder.
      string skinName = (string)context["OutputDir"];
      if (string.IsNullOrEmpty(skinName))
        throw new ScriptException("没有传入变量 OutputDir");

      string assemblyResPath = (string)GalbeniaWebSection.ApplicationSettings.AssemblyResourcePaths["Galbenia.Web"];
      string fileName = Path.Combine(
        Path.Combine(
          Path.GetFullPath(Path.Combine(Path.GetDirectoryName(context.Request.PhysicalApplicationPath), assemblyResPath)),
          "skins\\" + skinName
          ),
        name);

      string bodyText = GetBodyText(writer.Indenting);
      // Encoding.Default is the machine's ANSI code page, so the file bytes depend on server
      // settings.
      File.WriteAllText(fileName, bodyText, Encoding.Default);

      writer.WriteText(fileName + " 生成成功");
      writer.WriteBr();
    }
    public string Name
    {
      get { return name; }
      set { name = value;}
    }
	}
}
