/*
 * Saves an InsertImg.EditorFileInfo and returns a string.
 */
namespace Galbenia.Web.UI.HtmlEditor
{
	public interface IHtmlEditorUploader
	{
		string SaveData(InsertImg.EditorFileInfo fileInfo);
	}
}
