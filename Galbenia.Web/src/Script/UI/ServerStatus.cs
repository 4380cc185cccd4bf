/*
 * A script control that writes only a span around the base rendering and sends a loop interval and
 * a host name to its client-side "ServerStatus" script.
 */
using System.Web;
using Galbenia.Web.Script;

namespace Galbenia.Web.Script.UI
{
	/// <summary>
	/// ServerStatus 的摘要说明。
	/// </summary>
	public class ServerStatus : WebControlEx
	{
		public ServerStatus()
		{
		}

		/// <summary>
		/// Defaults to 5 and is passed to the script unchanged as "loopTime".
		/// </summary>
		private int loopTime = 5;
		/// <summary>
		/// 超时时间
		/// </summary>
		public int LoopTime
		{
			get
			{
				return loopTime;
			}
			set
			{
				loopTime = value;
			}
		}

		/// <summary>
		/// 主机名
		/// </summary>
		public string Host
		{
			get;
			set;
		}

		/// <summary>
		/// 获取客户端脚本类型
		/// </summary>
		/// <returns></returns>
		protected override string GetScriptTypeName()
		{
			return "ServerStatus";
		}

		/// <summary>
		/// The span opened here is closed by EndRender, after base.EndRender has run.
		/// </summary>
		protected override void BeginRender(HtmlTextWriter writer)
		{
			base.BeginRender (writer);
			writer.WriteBeginSpan();
		}

		protected override void EndRender(HtmlTextWriter writer)
		{
			base.EndRender (writer);
			writer.WriteEndTag();
		}

		/// <summary>
		/// 初始化脚本
		/// </summary>
		protected override void InitScript()
		{
			base.InitScript();
			AddScriptProperty("loopTime", loopTime);
			AddScriptProperty("host", Host);
		}
	}
}
