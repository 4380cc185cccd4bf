/*
 * Root tag of a documentation page. With a master page set, it runs its body, stores its title in
 * the script context, then runs the master page script on the same writer. Otherwise it writes a
 * full HTML document itself. Body tags may register CSS links and style blocks that belong in the
 * head. So the body is rendered first into a buffer and copied in after the head is written.
 */
using System.Collections.Specialized;
using System.Text;

namespace Galbenia.Web.Script.Doc
{
    public class DocTag:Tag
    {
        private string title="无标题页";
        private string masterPage;//母版页路径
        private string charset="gb2312";
        private CssStyleCollection style=new CssStyleCollection();
        private NameValueCollection cssLinks=new NameValueCollection();
        private NameValueCollection styleBlocks=new NameValueCollection();

        /// <summary>
        /// Context key through which a page passes its title to the master page.
        /// </summary>
        private const string cContextTitle = "__Title";
        
        public override void DoTag(HtmlTextWriter writer)
        {
            if(HasMasterPage)
            {//调用母版页
                InvokeBody(writer);

                // This is stored after the body has run. The master page's DocTag then returns
                // this value from Title instead of its own field.
                context[cContextTitle] = Title;

                context.RunScript(masterPage, writer);
            }
            else
            {
                string webpath=GalbeniaWebResoruceRootPath;
                // The fixed key keeps a single skin entry however often this branch runs.
                RegisterCssLink("__skin", webpath + "skins/doc/doc.css");
                

                //首先将主体部分写入输出器
                StringBuilder body=new StringBuilder(65536);
                HtmlTextWriter writerBody=new HtmlTextWriter(body,writer.Indenting);
                writerBody.WriteBeginBody();
                writerBody.WriteStyleAttribute(style.Value);
                InvokeBody(writerBody);
                writerBody.WriteEndTag();

                //然后写入html头部
                writer.WriteBeginHtml();
                writer.WriteBeginHead();
                writer.WriteTitle(Title);
                writer.WriteContentType(charset);
                // Links come out in the order their keys were first added; registering the same
                // key again replaces its URL in place.
                for(int i=0;i<cssLinks.Count;i++)
                {
                    writer.WriteCssLink(cssLinks[i]);
                }
                //写入为这个文档的css
                if (styleBlocks.Count>0)
                {
                    for(int i=0;i<styleBlocks.Count;i++)
                    {
                        writer.WriteBeginStyle();
                        writer.WriteText(styleBlocks[i]);
                        writer.WriteEndTag();
                    }
                    
                }
                writer.WriteEndTag();

                writer.Write(body.ToString());

                writer.WriteEndHtml();
            }
        }

        /// <summary>
        /// Outside a web context the prefix is empty, so resource URLs stay relative.
        /// </summary>
        private string GalbeniaWebResoruceRootPath
        {
            get
            {
                if (!context.IsWeb)
                    return string.Empty;
                else
                    return PageInfo.GetAssemblyWebResourceRootPath("Galbenia.Web", true);
            }
        }

        /// <summary>
        /// 指定一个相对skins/doc下的页面资源路径
        /// </summary>
        private void RegisterCssLink(string url)
        {
            RegisterCssLink(url, url);
        }

        private void RegisterCssLink(string key,string url)
        {
            cssLinks[key] = url;
        }

        public string GetWebResourceUrl(string path)
        {
            return context.PageInfo.GetWebResourceUrl(path);
        }

        private string GetGalbeniaWebResourceUrl(string path)
        {
            return GalbeniaWebResoruceRootPath + path;
        }

        /// <summary>
        /// 返回一个相对skins/doc下的资源路径
        /// </summary>
        public string GetSkinResourceUrl(string path)
        {
            return GetGalbeniaWebResourceUrl("skins/doc/" + path);
        }

        public void RegisterStyleBlock(string key,string style)
        {
            styleBlocks[key] = style;
        }

        public void RegisterStyleBlock(string style)
        {
            // Generated keys follow the current count, so after two blocks the next key is __2.
            RegisterStyleBlock("__" + styleBlocks.Count, style);
        }

        public string Title
        {
            get
            {
                // A context value wins whenever one is set, so a master page shows the title
                // stored by the page it wraps.
                return (string)context[cContextTitle] ?? title;
            }
            set
            {
                title=value;
            }
        }

        public string MasterPage
        {
            get
            {
                return masterPage;
            }
            set
            {
                masterPage=value;
            }
        }

        public bool HasMasterPage
        {
            get
            {
                // A null or empty path means the page renders itself.
                return !string.IsNullOrEmpty(masterPage);
            }
        }

        public string Margin
        {
            get
            {
                return style.Margin;
            }
            set
            {
                style.Margin=value;
            }
        }

        /// <summary>
        /// Extra CSS text, written together with Margin into the body's style attribute.
        /// </summary>
        public string CssStyle
        {
            get
            {
                return style.AdditionalValue;
            }
            set
            {
                style.AdditionalValue=value;
            }
        }
    }
}
