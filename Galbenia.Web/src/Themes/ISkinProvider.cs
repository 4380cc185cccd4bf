/*
 * Maps process paths, resource sources and skin paths to host strings.
 */
namespace Galbenia.Web.Themes {
	public interface ISkinProvider
	{
		string GetProcessHost(string path);

		string GetResourceHost(string src);

		string GetSkinHost(string skinPath);

		string GetSkinJsResourceHost(string skinPath);
	}
}
