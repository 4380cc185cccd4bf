/*
 * Describes a control's label settings, client ID, access key and location, and renders its tag to
 * a writer.
 */
using Galbenia.Web.Script.Content;

namespace Galbenia.Web.Script.UI
{
	public interface IWebControl
	{
		bool ShowLabel
		{
			get;
		}

		string ClientID
		{
			get;
		}

		char AccessKey
		{
			get;
		}

		/// <summary>
		/// Visible is the only settable member; every other property is get-only.
		/// </summary>
		bool Visible
		{
			get;
			set;
		}

		Location Location
		{
			get;
		}

		string OnLabelClick
		{
			get;
		}

		string LabelHint
		{
			get;
		}

		string LabelStyle
		{
			get;
		}

		string LabelCssClass
		{
			get;
		}

		void RenderTag(HtmlTextWriter writer);
	}
}
