/*
 * Defines the framework's base exception, which may carry an error code, and a subclass that
 * reports a service type with no registration.
 */
using System;

namespace Galbenia.Exceptions
{
    /// <summary>
    /// 框架异常基类，Code为可选的错误代码
    /// </summary>
    public class GalbeniaException : Exception
    {
        public GalbeniaException(string message) : base(message)
        {
        }

        public GalbeniaException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Only this constructor sets Code; the other constructors leave it null.
        /// </summary>
        public GalbeniaException(string code, string message) : base(message)
        {
            Code = code;
        }

        public string Code { get; private set; }
    }

    /// <summary>
    /// 服务未注册
    /// </summary>
    public class NotRegServiceException : GalbeniaException
    {
        /// <summary>
        /// The message reads serviceType.FullName, so serviceType must not be null.
        /// </summary>
        public NotRegServiceException(Type serviceType) : base(string.Format("服务{0}未注册", serviceType.FullName))
        {
            ServiceType = serviceType;
        }

        public Type ServiceType { get; private set; }
    }
}
