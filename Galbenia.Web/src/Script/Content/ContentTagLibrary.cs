/*
 * Builds the content tag library: its constructor registers the resource, layout, input,
 * data-bound, grid, list and content classes as tags. Registration happens only in the
 * constructor, so the set is fixed once an instance exists. Most classes go through the type-only
 * RegisterTag overload. A handful, namely PageTag, LabelTag, RunTag and IMStatusTag, are given an
 * explicit tag name that drops their class's Tag suffix.
 */
using System.Web;
using Galbenia.Web.Script.Core;
using Galbenia.Web.Script.UI;
using Galbenia.Web.Script.Content;

namespace Galbenia.Web.Script.Content
{
  public class ContentTagLibrary : TagLibrary
  {
    /// <summary>
    /// The base constructor runs before any registration, then each RegisterTag call adds one tag;
    /// the inline comments split them into UI resources, layout, input controls, core and content
    /// tags.
    /// </summary>
    public ContentTagLibrary()
      : base()
    {
      //UI Res
      RegisterTag("Page", typeof(PageTag));
      // Unlike Page above, which is registered under the explicit name "Page" for PageTag, these
      // calls pass only the type.
      RegisterTag(typeof(Meta));
      RegisterTag(typeof(Image));
      RegisterTag(typeof(Title));

      //UI Layout
      RegisterTag(typeof(HPanel));
      RegisterTag(typeof(VPanel));
      RegisterTag(typeof(HSpacer));
      RegisterTag(typeof(VSpacer));

      //UI
      RegisterTag("Label", typeof(LabelTag));
      // Label is named explicitly for LabelTag; the buttons and editors that follow pass only
      // their types.
      RegisterTag(typeof(Button));
      RegisterTag(typeof(TextEdit));
      RegisterTag(typeof(PasswordEdit));
      RegisterTag(typeof(NumberEdit));

      RegisterTag(typeof(ButtonEdit));
      RegisterTag(typeof(SelectorEdit));
      RegisterTag(typeof(DateEdit));
      RegisterTag(typeof(DateTimeEdit));
      RegisterTag(typeof(TimeEdit));
      RegisterTag(typeof(SpinEdit));
      RegisterTag(typeof(DropDownEdit));
      RegisterTag(typeof(MemoEdit));
      RegisterTag(typeof(CheckBox));
      RegisterTag(typeof(RadioButton));
      RegisterTag(typeof(CheckBoxList));
      RegisterTag(typeof(RadioButtonList));
      RegisterTag(typeof(FileEdit));
      RegisterTag(typeof(FileUpload));
      RegisterTag(typeof(HiddenField));
      RegisterTag(typeof(ImageButton));
      RegisterTag(typeof(ListBox));
      RegisterTag(typeof(ListItem));
      RegisterTag(typeof(OkButton));
      RegisterTag(typeof(CancelButton));
      RegisterTag(typeof(CloseButton));
      RegisterTag(typeof(OkCancelButton));
      RegisterTag(typeof(SpeedButton));
      RegisterTag(typeof(Hotkey));

      RegisterTag(typeof(Style));
      RegisterTag(typeof(HtmlPanel));
      RegisterTag(typeof(IFrame));
      RegisterTag(typeof(PageControl));
      RegisterTag(typeof(TabPage));
      RegisterTag(typeof(TreeView));
      RegisterTag(typeof(TreeNode));
      RegisterTag(typeof(VerificationCode));
      RegisterTag(typeof(Chart));

      //Core
      RegisterTag("Run", typeof(RunTag));

      //Content
      RegisterTag(typeof(VBlock));
      RegisterTag(typeof(HBlock));
      RegisterTag(typeof(Block));
      RegisterTag(typeof(Group));
      RegisterTag(typeof(Text));
      RegisterTag(typeof(Memo));

      RegisterTag(typeof(Panel));
      RegisterTag(typeof(PanelCaption));
      RegisterTag(typeof(PanelBody));
      RegisterTag(typeof(PanelTabs));
      RegisterTag(typeof(PanelTab));

      RegisterTag(typeof(Link));
      RegisterTag(typeof(MenuLink));
      RegisterTag(typeof(SetActiveMenuLink));
      RegisterTag(typeof(ImageLink));
      RegisterTag(typeof(LinkButton));
      RegisterTag(typeof(FloatHintLink));
      RegisterTag(typeof(FloatHint));
      RegisterTag(typeof(LinkCommand));
      RegisterTag(typeof(LinkCommandParam));

      // The Data-prefixed classes form their own group, and each is registered separately by type.
      RegisterTag(typeof(DataText));
      RegisterTag(typeof(DataNumber));
      RegisterTag(typeof(DataTextEdit));
      RegisterTag(typeof(DataNumberEdit));
      RegisterTag(typeof(DataMemo));
      RegisterTag(typeof(DataLink));
      RegisterTag(typeof(DataImage));
      RegisterTag(typeof(DataFloatHint));
      RegisterTag(typeof(DataDate));
      RegisterTag(typeof(DataBookmark));
      RegisterTag(typeof(DataHidden));
      RegisterTag(typeof(DataNumberHidden));
      RegisterTag(typeof(DataCDATA));

      // GridView and each of its column classes are registered as separate tags, from Column
      // through HExpandCheckBoxColumn.
      RegisterTag(typeof(GridView));
      RegisterTag(typeof(Column));
      RegisterTag(typeof(RowNoColumn));
      RegisterTag(typeof(TextColumn));
      RegisterTag(typeof(MemoColumn));
      RegisterTag(typeof(DateColumn));
      RegisterTag(typeof(LinkColumn));
      RegisterTag(typeof(CheckBoxColumn));
      RegisterTag(typeof(RadioButtonColumn));
      RegisterTag(typeof(HiddenColumn));
      RegisterTag(typeof(ExpandableColumn));
      RegisterTag(typeof(CommandColumn));
      RegisterTag(typeof(HExpandCheckBoxColumn));

      // The list and detail views, including ListTemplate, follow the grid group.
      RegisterTag(typeof(ListView));
      RegisterTag(typeof(FloatView));
      RegisterTag(typeof(ListTemplate));
      RegisterTag(typeof(InstanceView));
      RegisterTag(typeof(DetailGridView));
      RegisterTag(typeof(DetailListView));

      // Br, HR, Table, Tr and Td are each registered as a tag of their own, by type.
      RegisterTag(typeof(Br));
      RegisterTag(typeof(HR));
      RegisterTag(typeof(Table));
      RegisterTag(typeof(Tr));
      RegisterTag(typeof(Td));

      RegisterTag(typeof(HintMenu));
      RegisterTag(typeof(HintMenuItem));
      RegisterTag(typeof(RollBlock));
      RegisterTag(typeof(MusicPlayer));
      RegisterTag(typeof(HintBlock));
      RegisterTag(typeof(ImageSlide));

      // Like Page, Label and Run, IMStatus is given a name that omits the Tag suffix of its class
      // IMStatusTag.
      RegisterTag("IMStatus", typeof(IMStatusTag));
    }
  }
}
