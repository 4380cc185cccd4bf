/*
 * Holds an ordered list of child scripts and runs each of them in turn against the same context
 * and writer, in the order AddScript added them.
 */
using System.Collections;
using System.Collections.Generic;

namespace Galbenia.Web.Script.Internal
{
	/// <summary>
	/// ScriptBlock is a collection of scripts (text, expressions, tags and nested script blocks).
	/// </summary>
	internal class ScriptBlock : IScript
	{
		private List<IScript> list = new List<IScript>();

		public ScriptBlock() { }

		public override string ToString()
		{
			return base.ToString() + "[scripts=" + list + "]";
		}

		public void AddScript(IScript script)
		{
			this.list.Add(script);
		}

		public IScript Compile()
		{
			int count = this.list.Count;
			// A block with exactly one child compiles to that child's compiled script rather than
			// to itself, so callers must keep the returned script. Otherwise each child is
			// replaced in place by its compiled form.
			if (count == 1)
				return ((IScript)list[0]).Compile();
			for (int i = 0; i < count; i++)
			{
				IScript script = list[i];
				list[i] = script.Compile();
			}
			return this;
		}

		public void Run(ScriptContext context, HtmlTextWriter writer)
		{
			IEnumerator it = list.GetEnumerator();
			while (it.MoveNext())
			{
				IScript script = (IScript)it.Current;
				script.Run(context, writer);
			}
		}
	}
}
