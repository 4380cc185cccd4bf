/*
 * Base class for script tags, plus a position record for messages. A Tag links to its parent, an
 * optional body script and the script context. InvokeBody runs the body with that context onto a
 * writer, and GetBodyText captures that output as a string. Root and FindAncestorWithType walk the
 * Parent chain upward. Location holds a file name, element name and line position and formats them
 * into readable text.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Specialized;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// Named collection type for tag attributes, as passed to TagLibrary.CreateTag.
    /// </summary>
    public class XmlAttributes : NameValueCollection
    {
    }

    public abstract class Tag : ITag
    {
        protected ITag parent;
        private ITag root;
        protected IScript body;
        protected ScriptContext context;

        /// <summary>
        /// 标签的处理过程
        /// </summary>
        public abstract void DoTag(HtmlTextWriter writer);

        /// <summary>
        /// 获取/设置父标签
        /// </summary>
        public ITag Parent
        {
            get
            {
                return parent;
            }
            set
            {
                parent=value;
            }
        }

        /// <summary>
        /// 获取根标签，如果根标签没有设置，则根据父标签关系向上查找一直到没有父标签的为根标签
        /// </summary>
        public ITag Root
        {
            get
            {
                // Computed once and cached; changing Parent afterwards does not reset it unless
                // Root is assigned again.
                if(root==null)
                {
                    ITag p=this;
                    while(p.Parent!=null)
                        p=p.Parent;
                    root=p;
                }
                return root;
            }
            set
            {
                root=value;
            }
        }

        /// <summary>
        /// 获取/设置标签体
        /// </summary>
        public IScript Body
        {
            get
            {
                return body;
            }
            set
            {
                body=value;
            }
        }

        /// <summary>
        /// 获取/设置脚本运行上下文
        /// </summary>
        public ScriptContext Context
        {
            get
            {
                return context;
            }
            set
            {
                context=value;
            }
        }

        /// <summary>
        /// 运行标签体
        /// </summary>
        public void InvokeBody(HtmlTextWriter writer)
        {
            // A tag with no body writes nothing.
            if(body!=null)body.Run(context,writer);
        }

        protected string GetBodyText(bool indenting,bool showNormalizeNewLine)
        {
            System.Text.StringBuilder builder=new System.Text.StringBuilder();
            // The body writes into a temporary buffer, not the caller's writer.
            InvokeBody(new HtmlTextWriter(builder,indenting));

            string maintext=builder.ToString();
            string NL=Environment.NewLine;
            // Every \n becomes Environment.NewLine; \r\n gets no special treatment.
            if(showNormalizeNewLine)maintext=maintext.Replace("\n",NL);
            // Only one leading NewLine is removed; any further blank lines stay.
            if(maintext.StartsWith(NL))maintext=maintext.Substring(NL.Length);
            return maintext;
        }

        protected string GetBodyText(bool indenting)
        {
            // Defaults to normalizing newlines.
            return GetBodyText(indenting,true);
        }


        /// <summary>
        /// 查找父标签中指定类型的标签
        /// </summary>
        /// <param name="parentType"></param>
        /// <returns></returns>
        protected ITag FindAncestorWithType(Type parentType)
        {
            // The search starts at Parent, so this tag itself is never returned.
            return FindAncestorWithType(Parent,parentType);
        }

        /// <summary>
        /// 顺向查找指定类型的标签
        /// </summary>
        public static ITag FindAncestorWithType(ITag from,Type tagType)
        {
            // Returns the nearest match, which may be from itself, or null after passing the root.
            while(from!=null)
            {
                // IsInstanceOfType also matches subclasses and implemented interfaces.
                if(tagType.IsInstanceOfType(from))
                    return from;
                else
                    from=from.Parent;
            }
            return null;
        }
    }

    /// <summary>
    /// 标签的位置信息
    /// </summary>
    public class Location
    {
        private string filename;
        private string elementName;

        private int lineNumber=-1;
        private int linePosition=-1;

        public Location(string filename,string elementName,int lineNumber,int linePosition)
        {
            this.filename=filename;
            this.elementName=elementName;
            this.lineNumber=lineNumber;
            this.linePosition=linePosition;
        }

        /// <summary>
        /// 脚本文件名
        /// </summary>
        public string Filename
        {
            get{return filename;}
        }

        /// <summary>
        /// 标签名
        /// </summary>
        public string ElementName
        {
            get{return elementName;}
        }

        /// <summary>
        /// 行号
        /// </summary>
        public int LineNumber
        {
            get{return lineNumber;}
        }
        /// <summary>
        /// 行位置
        /// </summary>
        public int LinePosition
        {
            get{return linePosition;}
        }

        /// <summary>
        /// 行号位置信息
        /// </summary>
        public string LineInfo
        {
            get
            {
                return "行 "+lineNumber+"，位置 "+linePosition;
            }
        }

        /// <summary>
        /// 元素位置信息
        /// </summary>
        public string ElementInfo
        {
            get
            {
                return LineInfo+"，标签："+elementName;
            }
        }

        /// <summary>
        /// 文件位置信息
        /// </summary>
        public string FileInfo
        {
            get
            {
                string realfilename=filename;
                if(!string.IsNullOrEmpty(filename))
                {
                    // Plain case-sensitive string replacement of the base directory wherever it
                    // occurs in the path.
                    realfilename=filename.Replace(AppDomain.CurrentDomain.BaseDirectory,@"程序根路径\");
                }
                return "在“"+realfilename+"”";
            }
        }

        /// <summary>
        /// 输出原始位置信息，可用于调试时指导到具体位置
        /// </summary>
        public override string ToString()
        {
            // For example 在“程序根路径\a.xml”，行 3，位置 1，标签：Doc; a null file name leaves the quotes
            // empty.
            return FileInfo+"，"+ElementInfo;
        }
    }
}
