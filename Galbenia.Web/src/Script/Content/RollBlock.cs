/*
 * Scrolling content block with a client-side "RollBlock" script object, configured from direction,
 * delay time, step time and step. BeginRender opens a div, and EndRender finishes the styling,
 * calls the base, writes the body and closes the div, so the content sits inside that div.
 */
using Galbenia.Web.Script.UI;
using Galbenia.Web.Html;

namespace Galbenia.Web.Script.Content
{
	/// <summary>
	/// 表示上滚效果的块
	/// </summary>
	[ChildType(TypeName="Control")]
	public class RollBlock : ContentControl
	{
		protected override string GetScriptTypeName()
		{
			return "RollBlock";
		}

		protected override void InitScript()
		{
			base.InitScript();
			// Direction and step are passed with RollDirection.Up and 1 as an extra argument; the
			// delay and step times are not.
			AddScriptProperty("direction", direction, RollDirection.Up);
			AddScriptProperty("delayTime", delayTime);
			AddScriptProperty("stepTime", stepTime);
			AddScriptProperty("step", step, 1);
		}

		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender(writer);
			writer.WriteBeginDiv();
		}

		protected override void EndRender(HtmlTextWriter writer)
		{
			// With no explicit Align and an HBlock parent, the block floats left; this goes
			// through the Align setter, which also sets the flag.
			if (!alignSetted && parent is HBlock)
			{
				this.Align = FloatPosition.Left;
			}
			Style.Overflow = "hidden";
			base.EndRender(writer);
			InvokeBody(writer);
			writer.WriteEndTag();
		}

		public int Width
		{
			get { return Style.Width; }
			set { Style.Width = value; }
		}
		public int Height
		{
			get { return Style.Height; }
			set { Style.Height = value; }
		}

		private RollDirection direction;

		public RollDirection Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		private int delayTime = 1000;
		private int stepTime = 100;
		private int step = 1;

		public int DelayTime
		{
			get { return delayTime; }
			set { delayTime = value; }
		}

		public int StepTime
		{
			get { return stepTime; }
			set { stepTime = value; }
		}

		public int Step
		{
			get { return step; }
			set { step = value; }
		}

		private bool alignSetted;

		/// <summary>
		/// 设置当前内容的浮动位置
		/// </summary>
		public FloatPosition Align
		{
			get { return Style.Float; }
			set 
			{
				Style.Float = value;
				alignSetted = true;
				// Setting the float also asks a CustomBlock parent to force a clear.
				if (parent is CustomBlock)
				{
					((CustomBlock)parent).ForceClear = true;
				}
			}
		}
	}
}
