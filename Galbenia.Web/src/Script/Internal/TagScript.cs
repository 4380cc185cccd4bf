/*
 * Holds one parsed tag: its attribute expressions, its body script and a link to its parent
 * script. At run time it creates the real ITag through a factory, links that tag to the parent's
 * live tag, sets the tag's attributes and calls DoTag. The created tag is kept in a per-thread
 * slot so that child scripts can find their parent's tag. Run saves and restores the context's
 * root and current URLs around each tag, and a tag exposing a client ID is recorded in a shared
 * table that FindTagInfo reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Galbenia.Common;
using Galbenia.Web.Common;
using Galbenia.Web.State;
using Galbenia.Web.Utils;

namespace Galbenia.Web.Script.Internal
{
    /// <summary>
    /// 标记脚本的基础类，其他类继承它并产生出极易的功能各异的具体标记类
    /// </summary>
	internal class TagScript : IScript
	{
        // ClientID为键值，标记信息为存储的内容
		static readonly Hashtable clientTagInfos = Hashtable.Synchronized(new Hashtable());

        // 类型为键值，成员缓存为存储的内容
		static readonly Hashtable typeCache = Hashtable.Synchronized(new Hashtable());

		/// <summary>
		/// Attribute name to expression, filled by AddAttribute while parsing. Dictionary.Add
		/// throws on a duplicate name.
		/// </summary>
		protected Dictionary<string, IExpression> attributes = new Dictionary<string, IExpression>();
		/// <summary>
		/// Each TagScript gets its own thread data slot. The tag created by a run is stored per
		/// thread, so one compiled script can run on several threads at once, each with its own
		/// tag.
		/// </summary>
		LocalDataStoreSlot tagSlot = Thread.AllocateDataSlot();
		private string filename;
        private string localName;
		private Location location;
		private XmlAttributes xmlAttributes;
		private ITagFactory tagFactory;
		private IScript tagBody;
		private TagScript parent;
		private Url scriptUrl;
        private string clientId;
        /// <summary>
        /// Wraps a tag type in a DefaultTagFactory, so every run creates a new instance of that
        /// type.
        /// </summary>
        public static TagScript NewInstance(Type tagType)
        {
            return new TagScript(new DefaultTagFactory(tagType));
        }
        public TagScript()
        {
        }

        public TagScript(ITagFactory tagFactory)
        {
            this.tagFactory = tagFactory;
        }

        #region 属性
		/// <summary>
		/// Setting the file name also derives scriptUrl through GetContextUrl, and a null name
		/// clears it. SetContextUrls later uses scriptUrl to fill in missing context URLs.
		/// </summary>
		public  string Filename
		{
            set
                {
                    this.filename = value;
                    this.scriptUrl = this.filename != null ? new Url(this.filename).GetContextUrl() : null;
                }
        }

        public string LocalName
        {
            set { localName = value; }
        }

		public Location Location
		{
			get { return location; }
			set { location = value; }
		}

		public XmlAttributes XmlAttributes
		{
			get { return xmlAttributes; }
			set { xmlAttributes = value; }
		}

		public TagScript Parent
		{
			set { parent = value; }
		}

		public IScript TagBody
		{
			set { tagBody = value; }
		}
        #endregion

        /// <summary>
        /// Compiles only the body, and keeps the returned script because a ScriptBlock may hand
        /// back its single child instead of itself.
        /// </summary>
        public IScript Compile()
		{
			if (tagBody != null)
				tagBody = tagBody.Compile();
			return this;
		}

		public override string ToString()
		{
			return base.ToString() + "[tag=" + location.ElementInfo + "]";
		}

        /// <summary>
        /// 根据上下文设置两个路径
        /// </summary>
        protected void SetContextUrls(ScriptContext context)
        {
            // Fills in only the URLs that are missing, so values set by an outer tag are kept. Run
            // restores both URLs afterwards, so anything set here lasts only for this tag and its
            // body.
            if ((context.CurrentUrl == null) || (context.RootUrl == null))
            {
                if (scriptUrl != null)
                {
                    if (context.RootUrl == null)
                        context.RootUrl = scriptUrl;
                    if (context.CurrentUrl == null)
                        context.CurrentUrl = scriptUrl;
                }
            }
        }

        /// <summary>
        /// 异常处理
        /// </summary>
		protected void HandleException(ScriptException e)
		{
            // 这使得在返回最上层的输出标记处可以追溯回引起错误的各个标记处
			if (e.Location == null)
				e.Location = this.Location;
            // The same exception object is rethrown. Only the innermost tag that handles it stamps
            // its Location, and outer tags leave that location untouched.
            throw e;
		}

		protected void HandleException(Exception e)
		{
			// A non-script exception is wrapped first, so it also gets this tag's Location.
			ScriptTagException sException = new ScriptTagException(e);
			HandleException(sException);
		}

		public ITag GetTag()
		{
			return (ITag)Thread.GetData(tagSlot);
		}

		protected void SetTag(ITag tag)
		{
			Thread.SetData(tagSlot, tag);
		}
        /// <summary>
        /// 创建标记（对 HTML 标记则放在这里进行分析）
        /// </summary>
		protected ITag CreateTag(ScriptContext context)
		{
			// Without a factory, or when the factory returns null, the tag is null. SetTag(null)
			// still runs, which replaces any tag left in this thread's slot by an earlier run.
			ITag tag = null;
			if (tagFactory != null)
				tag = tagFactory.CreateTag(localName, this.XmlAttributes);
			if (tag != null)
				ConfigureTag(tag, context);
			SetTag(tag);
			return tag;
		}

        /// <summary>
        /// 查找标记的Clientid
        /// </summary>
		internal static TagInfo FindTagInfo(string clientId)
		{
			return (TagInfo)clientTagInfos[clientId];
		}
        /// <summary>
        /// 配置标记
        /// </summary>
        protected void ConfigureTag(ITag tag, ScriptContext context)
        {
            // Reads the parent's tag from the parent script's per-thread slot. If no parent tag is
            // found on this thread, the new tag becomes its own root. Only the first root tag in a
            // context is stored as context.RootTag, and later roots leave it unchanged.
            if (tag is ICompilableTag)
                ((ICompilableTag)tag).Compile();
            // 标记从脚本标记那里继承父标记
            ITag parentTag = null;
            if (parent != null)
                parentTag = parent.GetTag();
            tag.Parent = parentTag;
            if (parentTag == null)
            {
                tag.Root = tag;
                if (context.RootTag == null)
                    context.RootTag = tag;
            }
            else
            {
                tag.Root = parentTag.Root;
            }

            // The live tag shares this script's compiled body, which is how children run inside
            // the parent tag.
            tag.Body = tagBody;
            if (tag is ILocationAware)
                ((ILocationAware)tag).SetLocation(this.Location);
        }

        /// <summary>
        /// 添加属性
        /// </summary>
        public void AddAttribute(string name, IExpression expression)
        {
            attributes.Add(name, expression);
        }

        /// <summary>
        /// 重载的执行方法
        /// </summary>
		public virtual void Run(ScriptContext context, HtmlTextWriter writer)
		{
            // The public entry point runs with no interceptor, so the tag executes its own DoTag.
            Run(context, writer, null);
        }

        /// <summary>
        /// 构造TagInfo
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        private TagInfo CreateTagInfo(ScriptContext context)
		{
			// ParentRunParamsName is the first parent-page variable whose value is the same object
			// as RunParams, compared by reference. If there is no match, or there are no
			// RunParams, it stays null.
			TagInfo info = new TagInfo(this, context.PageInfo.ScriptPath);
			if(context.Parent != null)
            {
				info.ParentScriptPath = context.Parent.PageInfo.ScriptPath;
                object runParams = context.RunParams;
                if (runParams != null)
                {
				    foreach (DictionaryEntry de in context.Parent.Variables) //遍历处理页面变量
				    {
                        if (de.Value == runParams)
					    {
						    info.ParentRunParamsName = (string)de.Key;
						    break;
					    }
                    }
				}
			}
			return info;
		}

        internal class GspxResolveItem
        {
            public GspxResolveItem()
            {
                ExpressionList = new Dictionary<string, List<KeyValuePair<string,GalbeniaExpression>>>();
            }

            public string GspxResolved { get; set; }
            public Dictionary<string, List<KeyValuePair<string, GalbeniaExpression>>> ExpressionList { get; set; }
        }

        /// <summary>
        /// A single static dictionary shared by every page and request, keyed by page ID. Access to
        /// it is guarded by locking the dictionary itself.
        /// </summary>
        static Dictionary<string, GspxResolveItem> gspxResolveCache = new Dictionary<string, GspxResolveItem>();
        internal static Dictionary<string, GspxResolveItem> GspxResolveCache
        {
            get
            {
                // Returns null when the setting is off, and callers test for null to skip all
                // caching.
                if (Settings.GspxResolveCache)
                {
                    return gspxResolveCache;
                }
                else
                    return null;
            }
        }

        /// <summary>
        /// 最终执行的方法，包括了地址的处理，执行设置属性和执行输出到页面响应的调用
        /// </summary>
		internal void Run(ScriptContext context, HtmlTextWriter writer, IScriptInterceptor interceptor)
		{
			// Saved here and restored in finally, even on the early return or when an exception is
			// thrown.
			Url save = context.RootUrl;
			Url current = context.CurrentUrl;

			try
			{
				// 本标记被自动赋予的标记对象
				ITag tag = CreateTag(context);
                // With no tag, nothing is written and attributes are not evaluated.
                if (tag == null)
                    return;

                // 更新上下文信息
				tag.Context = context;

                // 当前是否产生页面结果, 用于服务端控件写到客户端Text属性
                string pageId = writer.PageId;
				SetContextUrls(context);

                // 是否为根标记
                bool isRootTag = object.ReferenceEquals(tag, tag.Root);

				// set expressions with static values and handle complex expressions in TagAttributeInfo
                SetAttributes(context, tag, isRootTag, pageId);

                // With an interceptor, the interceptor decides how the tag runs, and the client ID
                // is not recorded.
                if (interceptor == null)
				{
					// 执行标记对象，DoTag 方法
                    tag.DoTag(writer);
                    if (tag is IUpdatePanel)
                    {
                        // 当含有 UpdatePanel 对象时
                        string clientId = ((IUpdatePanel)tag).ClientID;
						//根据clientid在clientTagInfos这个缓存集合中添加相应的对象
						if (clientId != null && !clientTagInfos.ContainsKey(clientId))
						{
							// The first run that reports a given client ID wins. A later tag with
							// the same ID leaves the table entry as it is and does not get its own
							// ClientID set.
							this.ClientID = clientId;
							clientTagInfos[clientId] = CreateTagInfo(context);
						}
					}
				}
				else
				{
					// using TagScriptInterceptor to assist in partial tag execution.
					interceptor.DoTag(writer, tag);
				}
			}
			catch (ScriptException e)
			{
				// Script errors get this tag's Location if they have none and are rethrown.
				// Message exceptions below are rethrown as they are, and any other exception is
				// wrapped with the location.
				HandleException(e);
			}
			catch (ThreadAbortException)
			{
				// allow ThreadAbortExceptions to propagate
			}
			catch (Exception e)
            {
                if (InternalUtils.GetIsMessageException(e))
                {
                    throw;
                }
                else
                {
				    HandleException(e);
                }
			}
			finally
			{
                // Restore Url Bases to calling page
				context.CurrentUrl = current;
				context.RootUrl = save;
			}
		}

        /// <summary>
        /// 找到标记控件上的表达式，并根据标记属性的类型，分别处理表达式，设置标记上的属性
        /// </summary>
        private void SetAttributes(ScriptContext context, ITag tag, bool isRootTag, string pageId)
        {
            // Dynamic tags receive each attribute by name through SetAttribute. Other tags receive
            // them through reflection on public properties and events.
            if (tag is IDynaTag)
            {
                // 动态标记类的设置
                IDynaTag dynaTag = (IDynaTag)tag;
                foreach (KeyValuePair<string, IExpression> kvp in attributes)
                {
                    string name = kvp.Key;
                    IExpression expression = kvp.Value;

                    Type propType = dynaTag.GetAttributeType(name);
                    object value = null;
                    // The raw expression is passed only when the declared type is IExpression or
                    // one of its base interfaces, but not object. A property typed object
                    // therefore receives the evaluated value, and a null type always leads to
                    // evaluation.
                    if ((propType != null) && propType.IsAssignableFrom(typeof(IExpression)) && !propType.IsAssignableFrom(typeof(object)))
                        value = expression;
                    else
                        value = expression.EvaluateRecurse(context);
                    dynaTag.SetAttribute(name, value);
                }
            }
            else
            {
                // 静态标记类的设置
                Type objType = tag.GetType();
                Hashtable cache = GetMemberCache(objType);
                using (IEnumerator<KeyValuePair<string, IExpression>> it = attributes.GetEnumerator())
                {
                    while (it.MoveNext())
                    {
                        KeyValuePair<string, IExpression> entry = it.Current;
                        string propertyName = entry.Key;
						// On the root tag, names such as xmlns or xmlns:g are namespace
						// declarations and are skipped. On a nested tag they would be looked up as
						// properties.
						if (isRootTag && propertyName.StartsWith("xmlns", StringComparison.Ordinal))
                        {
                            // we ignore xmlns declarations set on the root tag
                            continue;
                        }

						IExpression expression = entry.Value;
                        //如果这个表达式是一个CarpaExpression类型，而tag是个服务器控件
                        if (expression is GalbeniaExpression && tag is Galbenia.Web.Script.UI.Control)
                        {
                            Galbenia.Web.Script.UI.Control control = tag as Galbenia.Web.Script.UI.Control;
                            string controlID = control.ID;
                            // Caching happens only when it is enabled, the writer has a page ID
                            // and the control has an ID. The entries are keyed page ID, then
                            // control ID, then attribute name.
                            if (TagScript.GspxResolveCache != null && !string.IsNullOrEmpty(pageId) && !string.IsNullOrEmpty(controlID))
                            {
                                List<KeyValuePair<string, GalbeniaExpression>> list;
                                string expressionText = ((Expression)entry.Value).ExpressionText;
                                // Drops the first two characters and the last one, so "${a.b}"
                                // (length 6) becomes Substring(2, 3), which is "a.b".
                                expressionText = expressionText.Substring(2, expressionText.Length - 3);
                                GalbeniaExpression cExpression = new GalbeniaExpression(new Galbenia.Expressions.ExpressionBase(expressionText));
                                KeyValuePair<string, GalbeniaExpression> keydValue = new KeyValuePair<string, GalbeniaExpression>(entry.Key, cExpression);
                                // Adds the entry for pageId when SetGspxResolveCache has not yet
                                // added one.
                                Dictionary<string, GspxResolveItem> resolveCache = TagScript.GspxResolveCache;
                                lock (resolveCache)
                                {
                                    GspxResolveItem resolveItem;
                                    if (!resolveCache.TryGetValue(pageId, out resolveItem))
                                    {
                                        resolveItem = new GspxResolveItem();
                                        resolveCache.Add(pageId, resolveItem);
                                    }
                                    if (!resolveItem.ExpressionList.TryGetValue(controlID, out list))
                                    {
                                        list = new List<KeyValuePair<string, GalbeniaExpression>>();
                                        resolveItem.ExpressionList.Add(controlID, list);
                                    }
                                    // Only the first expression recorded for an attribute name is
                                    // kept, and later runs add nothing for that name.
                                    if (!list.Exists(a => a.Key == entry.Key))
                                        list.Add(keydValue);
                                }
                            }
                        }

                        // GetMemberInfo tries public instance properties first and then events, so
                        // a property wins over an event with the same name.
                        MemberInfo member = GetMemberInfo(cache, objType, propertyName);
                        if (member is PropertyInfo)
                        {
                            PropertyInfo property = (PropertyInfo)member;
                            Type propType = property.PropertyType;
                            object value = null;

                            // A property typed IExpression receives the expression itself,
                            // unevaluated, so the tag can evaluate it later.
                            if (propType.IsAssignableFrom(typeof(IExpression)) && !propType.IsAssignableFrom(typeof(object)))
                            {
                                value = expression;
                            }
                            else
                            {
                                value = expression.EvaluateRecurse(context);
                                // String values are converted to the property type. Enums are
                                // parsed by name and case-sensitively, so "Left" gives that
                                // member. Nullable types convert to the underlying type, so "5"
                                // for int? becomes 5. Everything else goes through
                                // Convert.ChangeType. Conversion errors reach Run and are wrapped
                                // there.
                                if ((value is string) && propType != typeof(string))
                                {
                                    if (propType.IsSubclassOf(typeof(Enum)))
                                        value = Enum.Parse(propType, (string)value);
                                    else if (propType.IsGenericType && propType.GetGenericTypeDefinition() == typeof(Nullable<>))
                                        value = Convert.ChangeType(value, Nullable.GetUnderlyingType(propType));
                                    else
                                        value = Convert.ChangeType(value, propType);
                                }
                                else if (propType == typeof(string))
                                {
                                    // For a string property, DBNull becomes an empty string and
                                    // any other non-string value becomes its ToString text. Null
                                    // stays null.
                                    if (value == DBNull.Value)
                                        value = string.Empty;
                                    else if (value != null && !(value is string))
                                        value = value.ToString();
                                }
                            }
                            property.SetValue(tag, value, null);
                        }
                        else if (member is EventInfo)
                        {
                            // The attribute must evaluate to a string naming a method on the
                            // page's Controller. That method is bound as an instance delegate of
                            // the event's handler type and added through the event's add method.
                            object handlerName = expression.EvaluateRecurse(context);
                            if (handlerName == null)
                                throw new ScriptException(string.Format("事件“{0}.{1}”必须赋值", objType.Name, propertyName));
                            if (!(handlerName is string))
                                throw new ScriptException(string.Format("事件“{0}.{1}”的值“{2}”类型“{3}”不对，应该为字符串", objType.Name, propertyName, handlerName.ToString(), handlerName.GetType().Name));
                            Controller controller = context.PageInfo.Controller;
                            EventInfo eventInfo = (EventInfo)member;
                            try
                            {
                                Delegate d = Delegate.CreateDelegate(eventInfo.EventHandlerType, controller, (string)handlerName);
                                eventInfo.GetAddMethod().Invoke(tag, new Object[] { d });
                            }
                            catch (Exception e)
                            {
                                throw new ScriptException(string.Format("事件“{0}.{1}”＝“{2}”绑定失败，可能是因为方法不存在或参数不匹配", objType.Name, propertyName, handlerName.ToString()), e);
                            }
                        }
                        else
                        {
                            // A name that is neither a public property nor a public event is an
                            // error.
                            throw new ScriptException(ReflectionUtils.GetNoPropMessage(tag, propertyName));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For a page tag, the writer's whole buffered output is stored under the page ID. The
        /// entry is created if it is missing and overwritten on each call.
        /// </summary>
        private void SetGspxResolveCache(HtmlTextWriter writer, bool isPage)
        {
            string pageId = writer.PageId;
            if (isPage && TagScript.GspxResolveCache != null && !string.IsNullOrEmpty(pageId))
            {
                Dictionary<string, GspxResolveItem> resolveCache = TagScript.GspxResolveCache;
                lock (resolveCache)
                {
                    if (!resolveCache.ContainsKey(pageId))
                    {
                        resolveCache.Add(pageId, new GspxResolveItem());
                    }
                    resolveCache[pageId].GspxResolved = writer.Buffer.ToString();
                }
            }
        }

        /// <summary>
        /// Sets isPage when the tag is a PageTag. The return value is false whatever the input.
        /// </summary>
        private bool GspxResolveIsCached(HtmlTextWriter writer, ITag tag, out bool isPage)
        {
            isPage = false;
            string pageId = writer.PageId;
            if (tag is Galbenia.Web.Script.UI.PageTag)
            {
                isPage = true;
            }

            if (isPage && TagScript.GspxResolveCache != null && !string.IsNullOrEmpty(pageId))
            {
            }
            return false;
        }


        internal string ClientID
        {
            get { return this.clientId; }
            set { this.clientId = value; }
        }

        /// <summary>
        /// 获取类型对应的成员缓存
        /// </summary>
        private static Hashtable GetMemberCache(Type type)
        {
            // The first read takes no lock. Only when the entry is missing does the code lock and
            // read again, so two threads cannot each create a cache for the same type.
            Hashtable cache = (Hashtable)typeCache[type];
            if (cache == null)
            {
                lock (typeCache)
                {
                    cache = (Hashtable)typeCache[type];
                    if (cache == null)
                    {
                        cache = Hashtable.Synchronized(new Hashtable());
                        typeCache[type] = cache;
                    }
                }
            }
            return cache;
        }

        /// <summary>
        /// 从缓存中获取公共实例属性或事件
        /// </summary>
        private static MemberInfo GetMemberInfo(Hashtable cache, Type type, string name)
        {
            // A name with neither a property nor an event is stored as null. It is therefore
            // looked up again on every call, and SetAttributes reports it as an error.
            MemberInfo member = (MemberInfo)cache[name];
            if (member == null)
            {
                lock (cache)
                {
                    member = (MemberInfo)cache[name];
                    if (member == null)
                    {
                        BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
                        member = type.GetProperty(name, flags);
                        if (member == null)
                            member = type.GetEvent(name, flags);
                        cache[name] = member;
                    }
                }
            }
            return member;
        }

    }
}
