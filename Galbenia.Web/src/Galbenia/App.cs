/*
 * Static access to services in the IocManager.Instance container. The GetServiceDefault overloads
 * and ResolveDefault are for lookups that may find nothing. GetService resolves directly and
 * leaves a missing registration to the container. RegisterNotExists checks the name before
 * registering, so an existing registration under that name is kept.
 */
using System;
using Galbenia.Dependency;

namespace Galbenia
{
    /// <summary>
    /// 应用服务入口，基于IocManager.Instance容器
    /// </summary>
    public static class App
    {
        /// <summary>
        /// Read on each call, so whatever IocManager.Instance holds at that moment is used.
        /// </summary>
        private static IIocManager Ioc => IocManager.Instance;

        /// <summary>
        /// 未注册时返回null
        /// </summary>
        public static T GetServiceDefault<T>()
        {
            return Ioc.GetServiceDefault<T>();
        }

        /// <summary>
        /// 按名称获取，名称为空时按类型获取；未注册时返回null
        /// </summary>
        public static T GetServiceDefault<T>(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return GetServiceDefault<T>();
            }
            // Resolve is called only for a name that IsRegistered reports. Any other name yields
            // default(T).
            return Ioc.IsRegistered(name) ? Ioc.Resolve<T>(name) : default(T);
        }

        /// <summary>
        /// 未注册时抛出异常
        /// </summary>
        public static T GetService<T>()
        {
            return Ioc.Resolve<T>();
        }

        /// <summary>
        /// Same as the parameterless GetServiceDefault.
        /// </summary>
        public static T ResolveDefault<T>()
        {
            return GetServiceDefault<T>();
        }

        /// <summary>
        /// 该名称未注册时才注册
        /// </summary>
        public static void RegisterNotExists<T>(string name, Type impl, DependencyLifeStyle lifeStyle) where T : class
        {
            // Only the name is checked, not T or impl. A name already taken by another type or
            // implementation is left as it is.
            if (!Ioc.IsRegistered(name))
            {
                Ioc.Register<T>(name, impl, lifeStyle);
            }
        }
    }
}
