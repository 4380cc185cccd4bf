using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Galbenia.Configuration;
using Galbenia.Web.Ajax.Serialization;
using Galbenia.Web.Validation;

namespace Galbenia.Web.Ajax
{
	/// <summary>
	/// A [WebMethod] of a web service, with the session and login flags of its attribute.
	/// </summary>
	public class WebServiceMethodData
	{
		private readonly WebServiceData owner;
		private readonly MethodInfo methodInfo;
		private readonly WebMethodAttribute attribute;
		private readonly List<WebServiceParameterData> parameterDatas = new List<WebServiceParameterData>();

		internal WebServiceMethodData(WebServiceData owner, MethodInfo methodInfo, WebMethodAttribute attribute)
		{
			this.owner = owner;
			this.methodInfo = methodInfo;
			this.attribute = attribute;
			foreach (ParameterInfo parameter in methodInfo.GetParameters())
			{
				parameterDatas.Add(new WebServiceParameterData(parameter));
			}
		}

		public WebServiceData Owner
		{
			get { return owner; }
		}

		public string MethodName
		{
			get { return methodInfo.Name; }
		}

		public bool IsStatic
		{
			get { return methodInfo.IsStatic; }
		}

		public bool NeedLogin
		{
			get { return attribute.NeedLogin; }
		}

		public bool RequiresSession
		{
			get { return attribute.EnableSession; }
		}

		public bool ReadOnlySession
		{
			get { return attribute.ReadOnlySession; }
		}

		public ICollection<WebServiceParameterData> ParameterDatas
		{
			get { return parameterDatas; }
		}

		/// <summary>
		/// Converts each raw value (from the request JSON, by parameter name) to its parameter's
		/// type, checks the parameter's validators and the validation rules of its class, then
		/// calls the method on target. A missing value takes the parameter's default when it has
		/// one. When serverElapsed is not negative it receives the call's milliseconds. An
		/// exception of the method arrives wrapped in TargetInvocationException.
		/// </summary>
		public object CallMethodFromRawParams(object target, IDictionary<string, object> rawParams, ref long serverElapsed)
		{
			object[] args = new object[parameterDatas.Count];
			ValidationResults results = new ValidationResults();
			for (int i = 0; i < args.Length; i++)
			{
				ParameterInfo parameter = parameterDatas[i].ParameterInfo;
				object raw;
				if (!rawParams.TryGetValue(parameter.Name, out raw))
				{
					if (!parameter.IsOptional)
					{
						throw new InvalidOperationException(string.Format("调用Web方法“{0}”缺少参数“{1}”", MethodName, parameter.Name));
					}
					args[i] = parameter.DefaultValue;
					continue;
				}
				object value = ObjectConverter.ConvertObjectToType(raw, parameter.ParameterType, owner.Serializer, parameter.Name);
				bool hasValidation;
				ValidationManager.Validate(parameter, value, results, out hasValidation);
				if (value != null && parameter.ParameterType.IsClass && !(value is string) && !(value is IEnumerable))
				{
					ValidationManager.Validate(parameter.ParameterType, value, parameter.Name, results);
				}
				args[i] = value;
			}
			if (!results.IsValid)
			{
				throw new InvalidOperationException(string.Format("调用Web方法“{0}”的参数验证失败：\n{1}", MethodName, results));
			}
			Stopwatch stopwatch = serverElapsed < 0 ? null : Stopwatch.StartNew();
			try
			{
				return methodInfo.Invoke(IsStatic ? null : target, args);
			}
			finally
			{
				if (stopwatch != null)
				{
					serverElapsed = stopwatch.ElapsedMilliseconds;
				}
			}
		}
	}
}
