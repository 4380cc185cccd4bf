using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using Galbenia.Configuration;

namespace Galbenia.Web.Ajax.Utility
{
	/// <summary>
	/// Writes the client script of a web service in the form of the Ajax library's service
	/// proxies: a Sys.Net.WebServiceProxy class named after the service class, with a static
	/// instance (&lt;Type&gt;._staticInstance) whose path is GetProxyPath(), and one function per
	/// web method that takes the method's parameters followed by onSuccess, onFailed and
	/// userContext, on the class and on its instances.
	/// </summary>
	public abstract class ClientProxyGenerator
	{
		protected abstract string GetProxyPath();

		public string GetClientProxyScript(WebServiceData webServiceData)
		{
			return GetClientProxyScript(webServiceData, false, false);
		}

		/// <summary>
		/// generateTypes also writes the enums that the web methods take and the enums named by
		/// [GenerateScriptType] on the class. inline is for a copy embedded in a page: the class is
		/// then only defined when the page has not defined it already.
		/// </summary>
		public string GetClientProxyScript(WebServiceData webServiceData, bool generateTypes, bool inline)
		{
			Type type = webServiceData.TypeData.Type;
			string name = GetClientTypeName(type);
			StringBuilder sb = new StringBuilder();
			if (generateTypes)
			{
				AppendEnums(sb, webServiceData);
			}
			AppendNamespace(sb, name);
			if (inline)
			{
				sb.Append("if (!Type.isClass(").Append(name).Append(")) {\n");
			}
			sb.Append(name).Append("=function() {\n")
				.Append(name).Append(".initializeBase(this);\n")
				.Append("this._timeout = 0;\nthis._userContext = null;\nthis._succeeded = null;\nthis._failed = null;\n}\n");
			sb.Append(name).Append(".prototype={\n_get_path:function() {\n var p = this.get_path();\n if (p) return p;\n else return ")
				.Append(name).Append("._staticInstance.get_path();}");
			foreach (WebServiceMethodData method in webServiceData.MethodDatas)
			{
				string args = GetArguments(method);
				sb.Append(",\n").Append(method.MethodName).Append(":function(").Append(args)
					.Append("succeededCallback, failedCallback, userContext) {\nreturn this._invoke(this._get_path(), '")
					.Append(method.MethodName).Append("',false,{");
				bool first = true;
				foreach (WebServiceParameterData parameter in method.ParameterDatas)
				{
					if (!first)
					{
						sb.Append(',');
					}
					first = false;
					sb.Append(parameter.ParameterInfo.Name).Append(':').Append(parameter.ParameterInfo.Name);
				}
				sb.Append("},succeededCallback,failedCallback,userContext); }");
			}
			sb.Append("}\n");
			sb.Append(name).Append(".registerClass('").Append(name).Append("',Sys.Net.WebServiceProxy);\n");
			sb.Append(name).Append("._staticInstance = new ").Append(name).Append("();\n");
			sb.Append(name).Append(".set_path = function(value) { ").Append(name).Append("._staticInstance.set_path(value); }\n");
			sb.Append(name).Append(".get_path = function() { return ").Append(name).Append("._staticInstance.get_path(); }\n");
			sb.Append(name).Append(".set_timeout = function(value) { ").Append(name).Append("._staticInstance.set_timeout(value); }\n");
			sb.Append(name).Append(".get_timeout = function() { return ").Append(name).Append("._staticInstance.get_timeout(); }\n");
			sb.Append(name).Append(".set_path(\"").Append(GetProxyPath()).Append("\");\n");
			foreach (WebServiceMethodData method in webServiceData.MethodDatas)
			{
				string args = GetArguments(method);
				sb.Append(name).Append('.').Append(method.MethodName).Append("= function(").Append(args)
					.Append("onSuccess,onFailed,userContext) {").Append(name).Append("._staticInstance.")
					.Append(method.MethodName).Append('(').Append(args).Append("onSuccess,onFailed,userContext); }\n");
			}
			if (inline)
			{
				sb.Append("}\n");
			}
			return sb.ToString();
		}

		private static string GetClientTypeName(Type type)
		{
			return type.FullName.Replace('+', '.');
		}

		/// <summary>
		/// "a,b," for parameters a and b.
		/// </summary>
		private static string GetArguments(WebServiceMethodData method)
		{
			StringBuilder sb = new StringBuilder();
			foreach (WebServiceParameterData parameter in method.ParameterDatas)
			{
				sb.Append(parameter.ParameterInfo.Name).Append(',');
			}
			return sb.ToString();
		}

		private static void AppendNamespace(StringBuilder sb, string name)
		{
			int dot = name.LastIndexOf('.');
			if (dot > 0)
			{
				sb.Append("Type.registerNamespace('").Append(name.Substring(0, dot)).Append("');\n");
			}
		}

		private static void AppendEnums(StringBuilder sb, WebServiceData webServiceData)
		{
			List<Type> enums = new List<Type>();
			foreach (GenerateScriptTypeAttribute attribute in webServiceData.TypeData.Type.GetCustomAttributes(typeof(GenerateScriptTypeAttribute), true))
			{
				AddEnum(enums, attribute.Type);
			}
			foreach (WebServiceMethodData method in webServiceData.MethodDatas)
			{
				foreach (WebServiceParameterData parameter in method.ParameterDatas)
				{
					AddEnum(enums, parameter.ParameterInfo.ParameterType);
				}
			}
			foreach (Type type in enums)
			{
				string name = GetClientTypeName(type);
				AppendNamespace(sb, name);
				sb.Append("if (typeof(").Append(name).Append(") === 'undefined') {\n")
					.Append(name).Append(" = function() { throw Error.invalidOperation(); }\n")
					.Append(name).Append(".prototype = {");
				string[] names = Enum.GetNames(type);
				for (int i = 0; i < names.Length; i++)
				{
					if (i > 0)
					{
						sb.Append(',');
					}
					sb.Append(names[i]).Append(": ").Append(Convert.ToInt64(Enum.Parse(type, names[i])));
				}
				sb.Append("}\n").Append(name).Append(".registerEnum('").Append(name).Append("', ")
					.Append(type.IsDefined(typeof(FlagsAttribute), false) ? "true" : "false").Append(");\n}\n");
			}
		}

		private static void AddEnum(List<Type> enums, Type type)
		{
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type.IsEnum && !enums.Contains(type))
			{
				enums.Add(type);
			}
		}
	}
}
