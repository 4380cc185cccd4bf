using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using Galbenia.Web.Script;
using Galbenia.Web.Utils;

namespace Galbenia.Web.Ajax
{
	/// <summary>
	/// A web service class as the Ajax handlers see it: the class named by a path
	/// "&lt;Assembly&gt;/&lt;Full.Type.Name&gt;.ajax" and its public [WebMethod] methods. One
	/// instance per path is kept for the life of the application.
	/// </summary>
	public class WebServiceData
	{
		private const string AjaxExtension = ".ajax";
		private static readonly Hashtable cache = Hashtable.Synchronized(new Hashtable());

		private readonly WebServiceTypeData typeData;
		private readonly Dictionary<string, WebServiceMethodData> methodDatas = new Dictionary<string, WebServiceMethodData>(StringComparer.OrdinalIgnoreCase);
		private readonly JavaScriptSerializer serializer = JavaScriptSerializer.CreateInstance();
		private readonly bool requiresSession;
		private readonly bool needLogin;

		private WebServiceData(Type type)
		{
			typeData = new WebServiceTypeData(type);
			// [WebService] is inherited, so a subclass of WebService or Controller has session on.
			WebServiceAttribute service = (WebServiceAttribute)Attribute.GetCustomAttribute(type, typeof(WebServiceAttribute), true);
			requiresSession = service != null && service.EnableSession;
			needLogin = type.IsDefined(typeof(NeedLoginAttribute), true);
			foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy))
			{
				WebMethodAttribute webMethod = (WebMethodAttribute)Attribute.GetCustomAttribute(method, typeof(WebMethodAttribute), true);
				if (webMethod != null)
				{
					methodDatas.Add(method.Name, new WebServiceMethodData(this, method, webMethod));
				}
			}
		}

		/// <summary>
		/// The path is app-relative without "~/", for example
		/// "Galbenia.Web/Galbenia.Web.Script.DataService.ajax"; text after ".ajax" is left aside. An
		/// unknown class gives HTTP 404.
		/// </summary>
		public static WebServiceData GetWebServiceData(string path)
		{
			WebServiceData data = (WebServiceData)cache[path];
			if (data == null)
			{
				int slash = path.IndexOf('/');
				int end = path.IndexOf(AjaxExtension, StringComparison.OrdinalIgnoreCase);
				if (slash <= 0 || end <= slash)
				{
					throw new HttpException(404, "无效的Web服务路径：" + path);
				}
				Assembly assembly = ResourceUtils.GetAssembly(path.Substring(0, slash));
				string typeName = path.Substring(slash + 1, end - slash - 1);
				Type type = assembly.GetType(typeName, false, true);
				if (type == null)
				{
					throw new HttpException(404, "找不到Web服务：" + typeName);
				}
				data = new WebServiceData(type);
				cache[path] = data;
			}
			return data;
		}

		public WebServiceTypeData TypeData
		{
			get { return typeData; }
		}

		public ICollection<WebServiceMethodData> MethodDatas
		{
			get { return methodDatas.Values; }
		}

		public JavaScriptSerializer Serializer
		{
			get { return serializer; }
		}

		public bool RequiresSession
		{
			get { return requiresSession; }
		}

		/// <summary>
		/// True when the class carries [NeedLogin], as for pages; a web method of such a class
		/// may still opt out with [WebMethod(NeedLogin = false)].
		/// </summary>
		public bool NeedLogin
		{
			get { return needLogin; }
		}

		/// <summary>
		/// Method names are matched ignoring case.
		/// </summary>
		public WebServiceMethodData GetMethodData(string methodName)
		{
			WebServiceMethodData methodData;
			if (!methodDatas.TryGetValue(methodName, out methodData))
			{
				throw new ArgumentException(string.Format("Web服务 {0} 没有Web方法“{1}”", typeData.Type.FullName, methodName));
			}
			return methodData;
		}
	}

	/// <summary>
	/// The class behind a web service.
	/// </summary>
	public class WebServiceTypeData
	{
		private readonly Type type;

		internal WebServiceTypeData(Type type)
		{
			this.type = type;
		}

		public Type Type
		{
			get { return type; }
		}
	}
}
