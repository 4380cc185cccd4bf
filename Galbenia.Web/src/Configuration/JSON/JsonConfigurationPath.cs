/*
 * Immutable pair of a directory path and a file name, both fixed by the constructor.
 */
namespace Galbenia.Web.Configuration.JSON
{
    public class JsonConfigurationPath
    {
        public string Path { get; }

        public string FileName { get; }

        public JsonConfigurationPath(string path, string fileName)
        {
            Path = path;
            FileName = fileName;
        }
    }
}
