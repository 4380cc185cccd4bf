using System;
using System.Collections.Generic;
using Galbenia.Web.Common;

namespace Galbenia.Web.Script.Internal
{
	/// <summary>
	/// TagScript is used to represent an XML tag. The TagScript contains all attributes and a body of scripts.
	/// </summary>
	internal class StaticTagScript : TagScript
	{
		public StaticTagScript()
		{
		}

		public StaticTagScript(ITagFactory tagFactory)
			: base(tagFactory)
		{
		}

		/// <summary>
		/// The StaticTag is swapped for a library tag when one is registered at render time for its
		/// namespace; otherwise it renders as plain markup.
		/// </summary>
		public override void Run(ScriptContext context, HtmlTextWriter writer)
		{
			ITag tag = null;
			try
			{
				tag = CreateTag(context);
				StaticTag staticTag = tag as StaticTag;
				if (staticTag != null)
				{
					tag = FindDynamicTag(context, staticTag);
					SetTag(tag);
				}
			}
			catch (ScriptException e)
			{
                throw new ScriptTagException(e);
			}
			// The URLs are saved before the null check so that the finally block always restores
			// them, even on the early return.
			Url save = context.RootUrl;
			Url current = context.CurrentUrl;

			try
			{
				if (tag == null)
					return;
				tag.Context = context;

				SetContextUrls(context);

				// We know that we're dealing in DynaTags in the case of static tags,
				// so cast it here
				IDynaTag dynaTag = (IDynaTag)tag;
				foreach (KeyValuePair<string, IExpression> kvp in attributes)
				{
					string name = kvp.Key;
					IExpression expression = kvp.Value;
					object value = null;
                    // An attribute whose declared type accepts IExpression gets the unevaluated
                    // expression; every other attribute gets the value from a single Evaluate.
                    if (typeof(IExpression).IsAssignableFrom(dynaTag.GetAttributeType(name)))
                        value = expression;
                    else
                        value = expression.Evaluate(context);
					dynaTag.SetAttribute(name, value);
				}
				tag.DoTag(writer);
			}
			catch (ScriptException e)
			{
				HandleException(e);
			}
			catch (Exception e)
			{
				HandleException(e);
			}
			finally
			{
				context.CurrentUrl = current;
				context.RootUrl = save;
			}
        }

        /// <summary>
        /// 找到一个动态标记
        /// </summary>
        protected ITag FindDynamicTag(ScriptContext context, StaticTag tag)
		{
            // 查介名字空间的标记库
			TagLibrary library = context.GetTagLibrary(tag.Uri);
			if (library != null)
			{
				// 并建立动态标记库
                ITag dynaTag = library.CreateTag(tag.LocalName, this.XmlAttributes);
				if(dynaTag != null)
				{
					dynaTag.Parent = tag.Parent;
					dynaTag.Body = tag.Body;
					// return the DynaTag instead
					return dynaTag;
				}
			}
			return tag;
		}
	}
}
