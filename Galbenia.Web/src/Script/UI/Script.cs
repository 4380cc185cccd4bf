/*
 * Script tag that, depending on which properties are set, either registers a script include with
 * the page or writes inline script. Url takes precedence over Src, and Src over the inline body
 * text. With Url, AssemblyName selects an assembly-embedded resource, and AfterLoad chooses the
 * after-load include list instead of the normal resource include. Inline text is written as a
 * script element on normal requests, or handed to the page as a script block on async requests. It
 * derives from LiteralControl, so it emits no init script.
 */
using System.Reflection;

namespace Galbenia.Web.Script.UI
{
    /// <summary>
    /// 脚本控件
    /// </summary>
    public class Script : LiteralControl
    {
        private bool afterLoad;
        private string url;
        private string src;
        private string assemblyName;

        protected override void Render(HtmlTextWriter writer)
        {
            if (!string.IsNullOrEmpty(url))
            {
                // No assembly given: the url names a script resource of the application.
                if (string.IsNullOrEmpty(assemblyName))
                {
                    if (afterLoad)
                    {
                        // The after-load list takes a finished URL, so the resource path is
                        // resolved through PageInfo first.
                        this.Page.RegisterAfterScriptInclude(context.PageInfo.GetScriptResourceUrl(url));
                    }
                    else
                    {
                        this.Page.RegisterScriptResourceInclude(url);
                    }
                }
                else
                {
                    string scriptAssemblyName;
                    // Assembly and url are combined as "assembly/url" and parsed back; parsing
                    // overwrites the url field, so the Url property holds the parsed path after
                    // rendering. If parsing fails, ScriptException names the AssemblyName.
                    if (PageTag.ParseActionScriptPath(string.Format("{0}/{1}", assemblyName, url), out url, out scriptAssemblyName))
                    {
                        if (afterLoad)
                        {
                            url = Context.PageInfo.GetAssemblyScriptResourceUrl(scriptAssemblyName, url, true);
                            this.Page.RegisterAfterScriptInclude(url);
                        }
                        else
                        {
                            this.Page.RegisterScriptResourceInclude(scriptAssemblyName, url);
                        }
                    }
                    else
                    {
                        throw new ScriptException(string.Format("Script标签AssemblyName={0}属性没有找到匹配的程序集", assemblyName));
                    }
                }
            }
            else if(!string.IsNullOrEmpty(src))
            {
                // Src is converted through the context, so app-relative paths resolve.
                this.Page.RegisterScriptInclude(context.ConvertUrl(src));
            }
            else
            {
                // The tag's body text is used as the script; the writer's indenting setting is
                // passed through.
                var scriptContent = GetBodyText(writer.Indenting);
                // On async requests no script element is written; the page receives the code as a
                // script block instead.
                if (!this.Page.IsAsyncRequest)
                {
                    writer.WriteBeginScript();
                    writer.Write(scriptContent);
                    writer.WriteEndTag();
                }
                else
                {
                    this.Page.AddScriptBlock(scriptContent);
                }
            }
        }

        /// <summary>
        /// 脚本的url。使用相对路径时相对应用程序根目录。
        /// </summary>
        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        /// <summary>
        /// 脚本的src。使用相对路径时相对应用程序根目录。
        /// </summary>
        public string Src
        {
            get
            {
                return src;
            }
            set
            {
                src = value;
            }
        }

        /// <summary>
        /// Url的程序集名称。如果没有设置Url则该程序集名称将被忽略
        /// </summary>
        public string AssemblyName
        {
            get
            {
                return assemblyName;
            }
            set
            {
                assemblyName = value;
            }
        }

        /// <summary>
        /// 加载完毕后才执行该脚本
        /// </summary>
        public bool AfterLoad
        {
            get { return afterLoad; }
            set { afterLoad = value; }
        }
    }
}
