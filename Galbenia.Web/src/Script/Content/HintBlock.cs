/*
 * Renders a hidden, absolutely positioned div holding the tag's body, and passes the owner ID and
 * popup placement to the client script. InitScript requires OwnerID. BeginRender opens the div,
 * and EndRender applies the hiding style, writes the body and closes the div.
 */
using System;
using Galbenia.Web.Script.Core;

namespace Galbenia.Web.Script.Content
{
  [ChildType(new Type[] {}, TypeName = "Control")]
  public class HintBlock : ContentControl
  {
    private string ownerID;
    private PopupLocation popupLocation;
    private int popupOffsetX;
    private int popupOffsetY;

    protected override string GetScriptTypeName()
    {
      return "HintBlock";
    }

    // When Visible is false nothing is written and base.DoTag is not called.
    public override void DoTag(HtmlTextWriter writer)
    {
      if (Visible)
        base.DoTag(writer);
    }

    protected override void InitScript()
    {
      base.InitScript();

      // A null or empty OwnerID stops setup with a MissingAttributeException naming OwnerID.
      if (string.IsNullOrEmpty(ownerID))
        throw new MissingAttributeException("OwnerID");

      AddScriptProperty("ownerId", ownerID);
      // The last argument passes the default for each property: LeftTop for the location and 0 for
      // both offsets.
      AddScriptProperty("popupLocation", this.popupLocation, PopupLocation.LeftTop);
      AddScriptProperty("popupOffsetX", this.popupOffsetX, 0);
      AddScriptProperty("popupOffsetY", this.popupOffsetY, 0);
    }

    protected override void BeginRender(HtmlTextWriter writer)
    {
      base.BeginRender(writer);

      writer.WriteBeginDiv();
    }

    protected override void EndRender(HtmlTextWriter writer)
    {
      // These are set before base.EndRender, so that call sees them: the block is hidden and
      // parked at left -1000, top 0.
      Style.Visible = true;
      Style.Hidden = true;
      Style.Position = "absolute";
      Style.Left = -1000;
      Style.Top = 0;

      base.EndRender(writer);

      InvokeBody(writer);
      writer.WriteEndTag();
    }

    public string OwnerID
    {
      get { return ownerID; }
      set { ownerID = value; }
    }

    public PopupLocation PopupLocation
    {
      get { return popupLocation; }
      set { popupLocation = value; }
    }

    public int PopupOffsetX
    {
      get { return popupOffsetX; }
      set { popupOffsetX = value; }
    }

    public int PopupOffsetY
    {
      get { return popupOffsetY; }
      set { popupOffsetY = value; }
    }
  }
}
