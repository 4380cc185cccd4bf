using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Galbenia.Common;

namespace Galbenia.Serialization.Xml
{
    /// <summary>
    /// 定义内容元素，作为容器使用
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        /// <summary>
        /// 内容属性
        /// </summary>
        /// <param name="name">类中的属性名</param>
        public ContentPropertyAttribute(string name)
        {
            // Rejects both null and "", because an empty name could never match a property when
            // the content list is looked up by reflection.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }
            Name = name;
        }

        /// <summary>
        /// 属性名
        /// </summary>
        public string Name { get; private set; }
    }
    /// <summary>
    /// 默认值
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DefaultValueAttribute : Attribute
    {
        /// <summary>
        /// Holds whatever one constructor stored. The serializer later passes it through
        /// Convert.ChangeType to the property's underlying type before comparing, so a string
        /// default such as "5" on an int property compares equal to 5.
        /// </summary>
        private object value;

        /// <summary>
        /// 设置默认值
        /// </summary>
        /// <param name="value">默认值</param>
        public DefaultValueAttribute(string value)
        {
            this.value = value;
        }

        /// <summary>
        /// 设置默认值
        /// </summary>
        /// <param name="value">默认值</param>
        public DefaultValueAttribute(int value)
        {
            this.value = value;
        }

        /// <summary>
        /// 设置默认值
        /// </summary>
        /// <param name="value">默认值</param>
        public DefaultValueAttribute(bool value)
        {
            this.value = value;
        }

        /// <summary>
        /// 设置默认值
        /// </summary>
        /// <param name="value">默认值</param>
        public DefaultValueAttribute(double value)
        {
            this.value = value;
        }

        /// <summary>
        /// 设置默认值
        /// </summary>
        /// <param name="value">默认值</param>
        public DefaultValueAttribute(object value)
        {
            // Catch-all overload for values the typed overloads do not cover, such as an enum
            // member. It must still be convertible by Convert.ChangeType when the property is
            // written, or writing throws.
            this.value = value;
        }

        /// <summary>
        /// 默认值
        /// </summary>
        public object Value
        {
            get { return value; }
        }
    }
    /// <summary>
    /// 验证工具
    /// </summary>
    public sealed class ValidationHelper
    {
        /// <summary>
        /// 操作的实例
        /// </summary>
        private object instance;

        /// <summary>
        /// 序列化器
        /// </summary>
        private XmlSerializer serializer;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="serializer">Xml数据序列化器</param>
        /// <param name="instance">验证的实例</param>
        internal ValidationHelper(XmlSerializer serializer, object instance)
        {
            // The serializer is kept so that errors raised from IValidation.Validate carry the
            // serializer's current line, column and file name.
            this.serializer = serializer;
            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }
            this.instance = instance;
        }

        /// <summary>
        /// 检查属性是否已经指定
        /// </summary>
        /// <param name="name">属性名</param>
        /// <param name="value">属性值</param>
        public void CheckMissingProperty(string name, object value)
        {
            // Empty string and an empty ICollection count as missing, the same as null.
            if (IsNullOrEmpty(value))
                MissingProperty(name);
        }

        /// <summary>
        /// 检查一个对象是不是null或者为空(字符串类型为空字符串，IList类型为元素数量为0)。
        /// </summary>
        /// <param name="value">被检查的对象</param>
        /// <returns>true:是空 false:不是空</returns>
        public static bool IsNullOrEmpty(object value)
        {
            if (value == null)
            {
                return true;

            }
            if (value is string)
            {
                return ((string)value).Length == 0;

            }
            // Only ICollection is treated as a collection. Any other IEnumerable that is not null
            // counts as not empty.
            if (value is System.Collections.ICollection)
            {
                return ((System.Collections.ICollection)value).Count == 0;

            }
            return false;
        }

        /// <summary>
        /// 属性没有被指定
        /// </summary>
        /// <param name="name">属性名</param>
        public void MissingProperty(string name)
        {
            // Reports the runtime type name of the instance, not the declared type.
            ThrowError("“{0}”必须指定“{1}”属性", instance.GetType().Name, name);
        }


        /// <summary>
        /// 抛出异常
        /// </summary>
        /// <param name="format">异常信息参数</param>
        /// <param name="args">异常信息</param>
        public void ThrowError(string format, params object[] args)
        {
            ThrowError(string.Format(format, args));
        }

        /// <summary>
        /// 抛出异常
        /// </summary>
        /// <param name="message">异常信息</param>
        public void ThrowError(string message)
        {
            serializer.ThrowError(message);
        }
    }

    /// <summary>
    /// 属性值不能为空(字符串类型为空字符串，IList类型为元素数量为0)
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NotEmptyAttribute : Attribute
    {
    }

    /// <summary>
    /// 序列化时忽略类属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class XmlIgnoreAttribute : Attribute
    {
    }
    /// <summary>
    /// Xml序列化器
    /// </summary>
    public class XmlSerializer {
        /// <summary>
        /// 顶层对象
        /// 序列化时用于判断是否是第一层元素
        /// </summary>
        private object rootObj;
        /// <summary>
        /// Used only for the root element of the output. Children are written with no namespace
        /// argument.
        /// </summary>
        private string rootNamespace;
        /// <summary>
        /// 反序列化的顶层类型
        /// </summary>
        private System.Type rootType;
        /// <summary>
        /// 临时保存当前xml读取到的行
        /// </summary>
        private int lineNumber;
        /// <summary>
        /// 临时保存当前xml读取到的列
        /// </summary>
        private int linePosition;
        /// <summary>
        /// 对象对应的内容List缓存
        /// </summary>
        private System.Collections.Generic.IDictionary<object, System.Collections.IList> contentListCache
            = new System.Collections.Generic.Dictionary<object, System.Collections.IList>();
        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="obj">序列对象</param>
        /// <returns>xml</returns>
        public string Serialize(object obj)
        {
            return this.Serialize(obj, (string)null);
        }
        public string Serialize(object obj,string rootNamespace){
            StringBuilder output = new StringBuilder();
            this.Serialize(obj, output, rootNamespace);
            return output.ToString();
        }
        /// <summary>
        /// 序列化对象至Xml
        /// </summary>
        /// <param name="obj">要序列化的对象</param>
        /// <param name="output">存放Xml的StringBuilder</param>
        public void Serialize(object obj, StringBuilder output)
        {
            this.Serialize(obj, output, null);
        }
        /// <summary>
        /// 序列化对象至Xml
        /// </summary>
        /// <param name="obj">要序列化的对象</param>
        /// <param name="output">存放Xml的StringBuilder</param>
        public void Serialize(object obj, StringBuilder output, string rootNamespace)
        {

            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
            settings.Indent = true;
            settings.IndentChars = "  ";
            // The declaration is omitted, so the returned string starts straight at the root
            // element.
            settings.OmitXmlDeclaration = true;
            // Stored so that SerializeObject can tell the root object apart by reference. If the
            // same instance also appears deeper in the graph, it gets the namespace there too.
            rootObj = obj;
            this.rootNamespace = rootNamespace;
            using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(output, settings))
            {
                writer.WriteStartDocument();
                this.SerializeObject(obj, writer);
                writer.WriteEndDocument();
            }
        }
        /// <summary>
        /// XML文件名
        /// </summary>
        public string Filename { get; set; }
        /// <summary>
        /// 反序列化
        /// </summary>
        /// <typeparam name="T">要反序列化的类型</typeparam>
        /// <param name="input">xml输入流</param>
        /// <returns>反序列化后的对象</returns>
        public T Deserialize<T>(string input)
        {
            return (T)Deserialize(input, typeof(T));
        }
        /// <summary>
        /// 反序列化：Xml数据流->对象(XmlReader)
        /// </summary>
        /// <param name="input">Xml输入流</param>
        /// <param name="type">要反序列化的类型</param>
        /// <returns>反序列化的对象</returns>
        private object Deserialize(string input, System.Type type)
        {

            // An empty string is rejected the same way as null, as ArgumentNullException.
            if (string.IsNullOrEmpty(input))
            {
                throw new ArgumentNullException("input");
            }

            // Every tag name is resolved to a type in the namespace and assembly of this type.
            // This is why the requested type fixes the whole type universe for the document.
            rootType = type;

            try
            {
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                // 忽略xml中一些无用的内容,仅序列化含有效数据的内容
                settings.IgnoreWhitespace = true;  // 忽略空白
                settings.IgnoreComments = true;    // 忽略注释

                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(new System.IO.StringReader(input), settings))
                {
                    return Parse(reader);
                }
            }
            catch (XmlSerializerException ex)
            {
                // 由于这些错误信息报出的时候没有行号和位置信息
                // latest reader 使用的时候已经关闭，这里补充设置这些错误信息。
                if (ex.LineNumber == 0)
                {
                    // Errors thrown before any element was read, or built without position, pick
                    // up the last recorded element position here. A zero field is treated as "not
                    // set", not as a real line 0.
                    ex.LineNumber = this.lineNumber;
                }
                if (ex.LinePosition == 0)
                {
                    ex.LinePosition = this.linePosition;
                }
                if (string.IsNullOrEmpty(ex.Filename))
                {
                    ex.Filename = this.Filename;
                }
                // Rethrown with "throw;" to keep the original stack.
                throw;
            }
            catch (Exception ex)
            {
                // Non-serializer failures, such as XmlException, a conversion error or a missing
                // constructor, are wrapped. An XmlException inner error then supplies its own line
                // info through Message.
                throw new XmlSerializerException(ex);
            }
        }

        /// <summary>
        /// 解析xml文本
        /// </summary>
        /// <param name="reader">解析</param>
        /// <returns>最先创建的一个对象</returns>
        private object Parse(System.Xml.XmlReader reader)
        {
            // 当前正在解析中间对象
            System.Collections.Generic.Stack<object> stackObj = new System.Collections.Generic.Stack<object>();
            // 只会被赋值一次
            object answer = null;

            // 从xml reader中读取xml文本,以树型结构解析xml
            while (reader.Read())
            {
                // The stack holds one entry per open element, including null entries, so every
                // EndElement pop stays paired with its Element push.
                System.Xml.XmlNodeType nType = reader.NodeType;
                switch (nType)
                {
                    // 当前一个新的节点解析完成，反序列化新节点
                    case System.Xml.XmlNodeType.Element:
                        string tagName = reader.LocalName;  // 新节点名
                        bool isEmpty = reader.IsEmptyElement; // 是否含有子节点

                        // 获得行号和列号
                        System.Xml.IXmlLineInfo li = reader as System.Xml.IXmlLineInfo;
                        // The position is recorded before any object is created, so every later
                        // ThrowError for this element reports this element's start tag.
                        this.lineNumber = li.LineNumber;
                        this.linePosition = li.LinePosition;

                        // 获得属性集合
                        XmlAttributes attrs = new XmlAttributes();
                        if (reader.MoveToFirstAttribute())
                        {
                            do
                            {
                                // Attribute names must be unique within an XML element, so Add
                                // never hits a duplicate key here.
                                attrs.Add(reader.Name, reader.Value);
                            } while (reader.MoveToNextAttribute());
                        }

                        // 获得父节点
                        object lastObj = null;
                        if (stackObj.Count > 0)
                        {
                            lastObj = stackObj.Peek(); // 父节点
                        }

                        // 创建新节点
                        object newObj = TryCreateNewObject(lastObj, tagName);
                        // 记录新节点
                        stackObj.Push(newObj);

                        // 如果新节点是自定义类的话，初始化节点的属性
                        if (newObj != null)
                        {
                            // 反序列化新节点
                            DeserializeTo(newObj, attrs);
                            // 添加到lastObj的list当中，以便遍历使用
                            if (lastObj is System.Collections.IList)
                            {
                                (lastObj as System.Collections.IList).Add(newObj);
                            }
                            // 返回第一个非空对象
                            if (answer == null)
                            {
                                // Only the first non-null object is returned, which is normally
                                // the root. Everything else is reachable only through the
                                // properties and lists of the root.
                                answer = newObj;
                            }

                            // 检查不允许为空的属性
                            ValidateNotEmptyProperties(newObj);

                            // 对象自己进行数据验证
                            IValidation v = newObj as IValidation;
                            if (v != null)
                            {
                                // Runs after the attributes are applied but before any child
                                // elements are read. Validate cannot see the children of this
                                // object.
                                v.Validate(new ValidationHelper(this, newObj));
                            }
                        }

                        // 已经没有子节点了
                        if (isEmpty)
                        {
                            // An empty element like <A/> produces no EndElement node, so it is
                            // popped here to keep the stack balanced.
                            stackObj.Pop();
                        }


                        break;

                    // 一个节点解析完成,弹出解析好的节点
                    case System.Xml.XmlNodeType.EndElement:
                        // Pops whatever the matching Element pushed, including a null placeholder.
                        stackObj.Pop();
                        break;

                    // Program Error
                    case System.Xml.XmlNodeType.Text:
                    case System.Xml.XmlNodeType.CDATA:
                        // Any text content is an error. Values may only come from attributes.
                        ThrowError("不支持嵌入文本“{0}”", reader.Value);
                        break;

                    case System.Xml.XmlNodeType.Attribute:
                        // 属性已在元素节点中处理
                        break;

                    // Whitespace is already dropped by the reader settings. This case stays only
                    // for completeness.
                    case System.Xml.XmlNodeType.Whitespace:
                    case System.Xml.XmlNodeType.SignificantWhitespace:
                        break;
                }
            }

            // 仅仅返回解析出来的第一个对象
            return answer;
        }

        /// <summary>
        /// 尝试创建对象
        /// </summary>
        /// <param name="lastObject">当前对象的父对象</param>
        /// <param name="tagOrPropName">标签名(父对象是集合类型中)或属性名称(父对象为自定类型)</param>
        /// <returns>创建的对象(不会为空)</returns>
        private object TryCreateNewObject(object lastObject, string tagOrPropName)
        {
            // root elements can be created directly
            if (lastObject == null)
            {
                // Create the instance with type namespace
                return TryCreateInstance(tagOrPropName);
            }

            // 尝试标签下是否有List
            System.Collections.IList containerList = null;

            // 获得与解析的标签名同名的属性
            // 该样处理后，在xml文件中写入自定义类时，可以将该类作为一个标签写入，也可以将该类作为一个属性写入
            // 既能兼容将类型作为标签，也兼容将类型作为属性
            System.Reflection.BindingFlags bindingFlags
                = System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.Instance;

            // The tag is first matched against a public property of the parent, so a child can be
            // written either as <PropName> or as a type tag that goes into the content list.
            System.Type ltype = lastObject.GetType();
            System.Reflection.PropertyInfo propInfo
                = ltype.GetProperty(tagOrPropName, bindingFlags);

            // 具有属性值
            if (propInfo != null)
            {
                System.Type propertyType = propInfo.PropertyType;
                // if the type implements IList then it is a content list
                if (typeof(System.Collections.IList).IsAssignableFrom(propertyType))
                {
                    object value = propInfo.GetValue(lastObject, null);
                    if (value == null)
                    {
                        // An IList property is never created by the deserializer. The owning class
                        // must create it, and child elements of this tag are then added to it by
                        // Parse.
                        ThrowError("“{0}.{1}”属性值为IList类型，该属性必须只读并且实例由类自己提供",
                            ltype.Name, tagOrPropName);
                    }

                    // The list itself becomes the "object" for this tag. Its children go through
                    // the IList branch in Parse and are added to it.
                    return value;
                }

                // -------------------------------- //
                // The problem with this is that every value is then treated as an object
                // because Enum's, DateTime's are not primitive.  So working around this
                // This first we return if it's an enumerable or dictionary--two object types 
                // not presently supported
                // -------------------------------- //
                // Note that strings are also not supported by this, but strings don't fall
                // into the definition of IEnumerable
                if (typeof(System.Collections.IDictionary).IsAssignableFrom(propertyType)
                    || typeof(System.Collections.IEnumerable).IsAssignableFrom(propertyType))
                {
                    // Unreachable after the throw in NotSupportedType. The return only satisfies
                    // the compiler.
                    NotSupportedType(propertyType);
                    return null;
                }


                // Needs a public parameterless constructor. The new object replaces any existing
                // value of the property.
                object newObj = System.Activator.CreateInstance(propertyType);
                propInfo.SetValue(lastObject, newObj, null);
                return newObj;
            }

            // 尝试标签下是否有List
            if (TryGetContentList(lastObject, out containerList))
            {
                // 查找多级继承类型
                object newObj = TryCreateInstance(tagOrPropName);
                // The object is added here. Parse adds it again only when the parent itself is an
                // IList, which it is not on this path, so there is no duplicate.
                containerList.Add(newObj);

                return newObj;
            }

            // 查找多级继承类型
            return TryCreateInstance(tagOrPropName);
        }

        /// <summary>
        /// 尝试获得标签下的List集合
        /// </summary>
        /// <param name="lastObject">标签所属对象</param>
        /// <param name="contentList">返回标签下的List集合</param>
        /// <returns>尝试获得List是否成功</returns>
        private bool TryGetContentList(object lastObject, out System.Collections.IList contentList)
        {
            // 查询List高速缓存
            if (!this.contentListCache.TryGetValue(lastObject, out contentList))
            {
                // A miss is cached as null as well, so a type with no content property is only
                // checked once per parent instance.
                contentList = null;

                System.Type type = lastObject.GetType();

                // check for an content property attribute
                object[] attributes = type.GetCustomAttributes(typeof(ContentPropertyAttribute), true);
                // Only the first ContentPropertyAttribute is used. The attribute allows only one
                // per class anyway.
                if (attributes.Length != 0)
                {
                    ContentPropertyAttribute cAttr
                        = (ContentPropertyAttribute)attributes[0];

                    System.Reflection.BindingFlags bindingFlags
                        = System.Reflection.BindingFlags.Public
                        | System.Reflection.BindingFlags.Instance;

                    // 获得List属性
                    System.Reflection.PropertyInfo propInfo
                        = type.GetProperty(cAttr.Name, bindingFlags);

                    if (propInfo != null)
                    {
                        // get the content property from the attribute
                        System.Type propertyType = propInfo.PropertyType;
                        object value = propInfo.GetValue(lastObject, null);

                        // check that it is a content list
                        contentList = value as System.Collections.IList;

                        // 对象的List属性一定是存在的
                        if (contentList == null)
                        {
                            ThrowError("“{0}.{1}”属性值必须为IList类型，该属性必须只读并且实例由类自己提供",
                                type.Name, cAttr.Name);
                        }
                    }
                    else
                    {
                        ThrowError("“{0}.{1}”属性不存在",
                            type.Name, cAttr.Name);
                    }
                }

                // 建立缓存
                this.contentListCache[lastObject] = contentList;
            }

            return contentList != null;
        }

        /// <summary>
        /// 尝试创建一个对象
        /// </summary>
        /// <param name="tagName">标签名</param>
        /// <returns>对象实例(不会为空)</returns>
        private object TryCreateInstance(string tagName)
        {
            // Example: rootType Shop.Config and tag "Item" make "Shop.Config.Item" resolved in the
            // same assembly. Nested types or types in other namespaces cannot be found.
            string fullName = rootType.Namespace + "." + tagName;

            // 根据代码层次或者映射规则，映射到相同程序集的相同命名空间的类型上
            System.Type type = rootType.Assembly.GetType(fullName, false);
            if (type == null)
            {
                ThrowError("找不到“{0}”对应的类“{1}”", tagName, fullName);
            }
            return System.Activator.CreateInstance(type);
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="obj">要反序列化的对象</param>
        /// <param name="attributes">属性集合</param>
        private void DeserializeTo(object obj, XmlAttributes attributes)
        {
            System.Reflection.BindingFlags bindingFlags
                = System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.Instance;

            // 这里比较好的处理应该首先获得类对应的Tag
            // 然后检查该类是否标记了该属性，如果标记了，则用另外的名子
            System.Reflection.PropertyInfo[] props
                = obj.GetType().GetProperties(bindingFlags);

            foreach (System.Reflection.PropertyInfo prop in props)
            {
                // Read-only properties are skipped, which also excludes the IList properties
                // filled through child elements.
                if (!prop.CanWrite)
                {
                    continue;
                }

                // 解析目标对象的某个只的的名称
                string propName = prop.Name;

                // 可以解析简单值类型，或者枚举类型
                System.Type underlyingType;
                if (IsSimpleType(prop.PropertyType, out underlyingType))
                {
                    // 从源XML中将属性取出来
                    string xmlAttrValue;
                    // A missing attribute gives null, which makes GetXmlAttrValue fall back to a
                    // DefaultValueAttribute if there is one.
                    if (!attributes.TryGetValue(propName, out xmlAttrValue))
                    {
                        xmlAttrValue = null;
                    }

                    object value;
                    // 获得默认值，如果没有值被写入属性，则使用默认值写入
                    if (GetXmlAttrValue(prop, underlyingType, xmlAttrValue, out value))
                    {
                        // If there is no attribute and no DefaultValueAttribute, the property
                        // keeps the value set by the constructor.
                        prop.SetValue(obj, value, null);
                    }

                }

                // else skip it, we can't handle it

            }
        }

        /// <summary>
        /// 验证属性不为空
        /// </summary>
        /// <param name="obj">验证对象</param>
        private void ValidateNotEmptyProperties(object obj)
        {
            System.Reflection.BindingFlags flags
                = System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.Instance;

            System.Reflection.PropertyInfo[] properties
                = obj.GetType().GetProperties(flags);

            foreach (System.Reflection.PropertyInfo prop in properties)
            {
                // Only writable properties are checked, so a NotEmpty mark on a read-only list has
                // no effect.
                if (!prop.CanWrite)
                {
                    continue;
                }

                // check that it has the not empty tag
                // only supported for string and IList
                if (prop.IsDefined(typeof(NotEmptyAttribute), true)
                    && ValidationHelper.IsNullOrEmpty(prop.GetValue(obj, null)))
                {
                    ThrowError("“{0}”必须指定“{1}”属性",
                        obj.GetType().Name, prop.Name);
                }
            }
        }

        /// <summary>
        /// 获得Xml属性值填充到类的属性中
        /// </summary>
        /// <param name="member">类中的某个属性或者字段</param>
        /// <param name="type">属性的类型</param>
        /// <param name="strValue">xml属性值</param>
        /// <param name="value">返回对象属性的值</param>
        /// <returns>属性存在并写入</returns>
        private static bool GetXmlAttrValue(System.Reflection.MemberInfo member, System.Type type, string strValue, out object value)
        {
            value = null;

            // 不支持的类型
            if (type == typeof(byte[]) || type == typeof(char[]))
            {
                NotSupportedType(type);
            }

            if (strValue != null)
            {
                // Matching is case-sensitive. An unknown name returns false, so the property
                // silently keeps its current value instead of raising an error.
                if (type.IsEnum)
                {
                    // 枚举，字符串转换成目标的枚示类型时，大小写敏感
                    try
                    {
                        value = System.Enum.Parse(type, strValue, false);
                    }
                    catch (System.ArgumentException)
                    {
                        // 找不到枚举中的指定值
                        return false;
                    }
                }
                else
                {
                    // 类型检查将由上级调用者完成
                    // 前面已经过滤了不支持的类型，只有支持的类型才能到这里
                    value = System.Convert.ChangeType(strValue, type);
                }

                return true;
            }

            // 没有指定默认值，则尝试向属性中获得默认值写入
            if (!GetDefaultValueFromAttribute(member, out value))
            {
                return false;
            }
            if (value is string && type.IsEnum)
            {
                value = System.Enum.Parse(type, (string)value, false);
            }
            else if (value != null && !type.IsEnum)
            {
                value = System.Convert.ChangeType(value, type);
            }
            return true;
        }

        /// <summary>
        /// 抛出异常(格式化信息)
        /// </summary>
        /// <param name="format">异常信息格式</param>
        /// <param name="args">异常参数</param>
        private void ThrowError(string format, params object[] args)
        {
            ThrowError(string.Format(format, args));
        }

        /// <summary>
        /// 抛出异常
        /// </summary>
        /// <param name="message">异常文本</param>
        internal void ThrowError(string message)
        {
            // Position and file come from the last Element node read, not the exact failing token.
            throw new XmlSerializerException(message, this.lineNumber, this.linePosition, this.Filename);
        }

        /// <summary>
        /// 序列化对象
        /// </summary>
        /// <param name="obj">对象</param>
        /// <param name="writer">xml 输出流writer</param>
        private void SerializeObject(object obj, System.Xml.XmlWriter writer)
        {
            System.Type type = obj.GetType();
            string tagName = GetTagName(type);
            SerializeObject(tagName, type, obj, writer);
        }

        /// <summary>
        /// 序列化对象(已知标签名，类型，对象实例)
        /// </summary>
        /// <param name="tagName">标签名</param>
        /// <param name="type">类型</param>
        /// <param name="obj">对象实例</param>
        /// <param name="writer">xml 输出流writer</param>
        private void SerializeObject(string tagName, System.Type type, object obj, System.Xml.XmlWriter writer)
        {
            // 序列顶层元素
            if (obj == rootObj && !string.IsNullOrEmpty(rootNamespace))
            {
                // Only the root gets the namespace. Children are written without a namespace
                // argument and so inherit the default namespace of the root in the output.
                writer.WriteStartElement(tagName, rootNamespace);
            }
            else
            {
                writer.WriteStartElement(tagName);
            }

            // 序列Xml节点(标签)中的属性和子节点(标签)
            WriteProperties(obj, type, writer);
            // 结束一个自定义类的序列化
            writer.WriteEndElement();
        }

        /// <summary>
        /// 序列化对象(已知标签名，类型，对象实例)
        /// </summary>
        /// <param name="obj">对象实例</param>
        /// <param name="type">类型</param>       
        /// <param name="writer">xml 输出流writer</param>
        private void WriteProperties(object obj, System.Type type, System.Xml.XmlWriter writer)
        {
            System.Reflection.BindingFlags bindingFlags
                = System.Reflection.BindingFlags.Public
                | System.Reflection.BindingFlags.Instance;

            // The same property array is walked twice: all attributes first, then child elements,
            // because XmlWriter rejects attributes once element content has started.
            System.Reflection.PropertyInfo[] props
                = type.GetProperties(bindingFlags);

            /*
         * We are writing attributes first since the generic list implements the IList interface and would essentially be treated as
         * a standard content list (which we do not want for non-containers), but writing standard attributes first avoids this problem
         */
            foreach (System.Reflection.PropertyInfo prop in props)
            {
                System.Type propType = prop.PropertyType;
                object value = prop.GetValue(obj, null);

                // if the property is readonly skip it or it is marked as ignore
                if (!GetPropNeedWrite(prop, propType, value))
                {
                    continue;
                }

                // if the prop is a simple value write it as an element, otherwise
                // it's a complex value and it has to be written as a new tag
                string propName = prop.Name;
                System.Type underlyingType;
                if (IsSimpleType(propType, out underlyingType))
                {
                    // check if the value is the same as the default
                    bool serializeValue = true;
                    // Simple values equal to their default are omitted. Without a
                    // DefaultValueAttribute, numbers default to 0 and bool to false, so for
                    // example Count = 0 is not written.
                    object defaultValue = GetDefaultValue(prop, propType, underlyingType);
                    if (defaultValue != null)
                    {
                        // 类型转换
                        defaultValue = System.Convert.ChangeType(defaultValue, underlyingType);
                        if (defaultValue.Equals(value))
                        {
                            serializeValue = false;
                        }
                    }

                    if (serializeValue)
                    {
                        string str = GetPropStr(value, underlyingType);

                        // write the attribute
                        writer.WriteAttributeString(propName, str);
                    }

                }
            }

            // write the instance and attribute members before e the content list
            // 如果是content list的话，单独写，这里跳过
            // get content list 查找content list
            System.Collections.IList contentList;
            // The content list is found first so its items can be written straight under this
            // element, without a wrapper tag.
            TryGetContentList(obj, out contentList);

            foreach (System.Reflection.PropertyInfo prop in props)
            {
                System.Type propType = prop.PropertyType;
                object value = prop.GetValue(obj, null);

                if (!GetPropNeedWrite(prop, propType, value))
                {
                    continue;
                }

                string propName = prop.Name;
                System.Type underlyingType;
                // write other complex objects, value type elements have been wrote in 
                // previous foreach loop
                if (!IsSimpleType(propType, out underlyingType))
                {
                    // check if the object is a list
                    System.Collections.IList rhList = value as System.Collections.IList;

                    // is it a collection or a simple instance presentation member
                    if (rhList != null)
                    {
                        // if it's the content list from above then do not write it
                        bool isContentList = object.ReferenceEquals(rhList, contentList);
                        if (!isContentList)
                        {
                            // Lists other than the content list get a wrapper tag named after the
                            // property, which matches the IList property lookup used when reading.
                            writer.WriteStartElement(propName); // 标签，要写
                        }

                        foreach (object item in rhList)
                        {
                            if (item != null)
                            {
                                // Items are written under their type name. Null items are dropped,
                                // so the item count can shrink on a round trip.
                                SerializeObject(item, writer);
                            }
                        }
                        if (!isContentList)
                        {
                            writer.WriteEndElement(); // 标签，要写
                        }
                    }
                    else if (value is System.Collections.IDictionary
                        || value is System.Collections.IEnumerable)
                    {
                        NotSupportedType(propType);
                    }
                    else
                    {
                        // 自定义类的可序列化属性
                        // 在这里序列化属性，实际上生成子节点(标签)
                        SerializeObject(propName, propType, value, writer);
                    }
                }
            }
        }

        /// <summary>
        /// 检验属性的值类型是不是能被xml序列化器所能支持的(如果属性的值是数组类型或者枚举类型，不能处理成属性)
        /// </summary>
        /// <param name="propType">属性的类型</param>
        /// <param name="underlyingType">属性的类型，如果时Nullable类型，该值为Nullable泛型参数类型</param>
        /// <returns>true:是基本类型或者枚举类型  false：不是</returns>
        private static bool IsSimpleType(System.Type propType, out System.Type underlyingType)
        {
            // 是基础类型或者枚举
            return Galbenia.Common.ReflectionUtils.IsPrimitiveType(propType, out underlyingType)
                || underlyingType.IsEnum;
        }

        /// <summary>
        /// 找到属性中的非空内容
        /// </summary>
        /// <param name="prop">属性</param>
        /// <param name="propType">属性的类型</param>
        /// <param name="value">属性的值(object类型)</param>
        /// <returns>是否能被xml序列化</returns>
        private static bool GetPropNeedWrite(System.Reflection.PropertyInfo prop,
            System.Type propType, object value)
        {
            // Null values are never written, so they read back as the constructor's default rather
            // than null.
            if (value == null)
            {
                return false;
            }

            // readonly list membes will be null or will be
            // in the content list
            System.Collections.IList ilist = value as System.Collections.IList;

            // don't write property marked with XmlIgnore
            return (prop.CanWrite || ilist != null)
                && !prop.IsDefined(typeof(XmlIgnoreAttribute), false);
        }

        /// <summary>
        /// 类型转字符串
        /// </summary>
        /// <param name="value">要转换的值</param>
        /// <param name="type">值的类型</param>
        /// <returns>值</returns>
        private string GetPropStr(object value, System.Type type)
        {
            if (type == typeof(byte[]) || type == typeof(char[]))
            {
                NotSupportedType(type);
            }

            if (type == typeof(DateTime))
            {
                // 用户已经显示地将日期用统一的格式俄字符串写入到属性中
                // 输出的时候应该以同样的U.S 格式输出
                // （刚写入过的数据进行序列化时格式应该一样，防止在数据集中出现不同的格式)
                return DateUtils.DateTimeToStr(value);
            }

            string str = value.ToString();
            // bool values need to be converted to lower
            if (value is bool)
            {
                // bool.ToString gives "True"/"False". Lower case gives "true"/"false".
                str = str.ToLower();
            }

            return str;
        }

        /// <summary>
        /// 抛出一个信息类型的异常
        /// </summary>
        /// <param name="type">操作的类型</param>
        private static void NotSupportedType(System.Type type)
        {
            // InvalidOperationException, not XmlSerializerException, so during reading it gets
            // wrapped with no position of its own.
            throw new InvalidOperationException("不支持类型 " + type.FullName);
        }

        /// <summary>
        /// 获得属性的默认值
        /// </summary>
        /// <param name="member">属性或者字段</param>
        /// <param name="type">属性或字段的类型</param>
        /// <param name="underlyingType">类型</param>
        /// <returns>属性的默认值</returns>
        private static object GetDefaultValue(System.Reflection.MemberInfo member,
            System.Type type, System.Type underlyingType)
        {
            // 获得默认值
            object answer;
            if (GetDefaultValueFromAttribute(member, out answer))
            {
                return answer;
            }

            // Generic types, including Nullable<T>, get no implicit default. Null is therefore
            // written only as absence and 0 is always written for int?.
            if (type.IsGenericType)
            {
                return null;
            }
            // 默认值只有数据类型初话(最重要目的防止可写的引用类型 默认值为null)
            if (underlyingType == typeof(int)
                || underlyingType == typeof(decimal)
                || underlyingType == typeof(long)
                || underlyingType == typeof(ulong)
                || underlyingType == typeof(byte)
                || underlyingType == typeof(uint)
                || underlyingType == typeof(double)
                || underlyingType == typeof(float)
                || underlyingType == typeof(sbyte)
                || underlyingType == typeof(short)
                || underlyingType == typeof(ushort)
                )
            {
                // A boxed int 0. The caller converts it to the underlying type before comparing,
                // for example to 0m for decimal.
                return 0;
            }
            if (underlyingType == typeof(bool)
                )
            {
                return false;
            }

            // 其余类型没有默认值
            return null;
        }

        /// <summary>
        /// 获得制定属性成员DefaultValueAttribute的值
        /// </summary>
        /// <param name="member">属性或字段(只需要 MemberInfo 的父类 MemberInfo)</param>
        /// <param name="answer">方法返回的结果</param>
        /// <returns>结果</returns>
        private static bool GetDefaultValueFromAttribute(
            System.Reflection.MemberInfo member, out object answer)
        {
            // 从属性或成员字段上获得DefaultValueAttribute attribute，查其是否有默认值
            object[] attributes = member.GetCustomAttributes(typeof(DefaultValueAttribute), false);

            if (attributes.Length != 0)
            {
                // A DefaultValueAttribute holding null still counts as "has a default". When
                // reading, SetValue then assigns null.
                answer = (attributes[0] as DefaultValueAttribute).Value;
                return true;
            }

            answer = null;
            return false;
        }


        /// <summary>
        /// 获得类对应的标签名
        /// </summary>
        /// <param name="type">类</param>
        /// <returns>标签名</returns>
        private static string GetTagName(System.Type type)
        {
            // 通过类名直接找其对应的节点名
            // 更多的情况下，没必要按照namespace类创建xml，序列化好后修改节点名子就可以了
            return type.Name;
        }

        /// <summary>
        /// Xml节点的属性集合
        /// </summary>
        private class XmlAttributes : System.Collections.Generic.Dictionary<string, string>
        {
        }
    }
}
