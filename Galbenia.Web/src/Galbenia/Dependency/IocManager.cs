/*
 * Implements IIocManager over one WindsorContainer per instance, and the static constructor builds
 * a process-wide instance. The constructor registers the manager under both its class and its
 * interface, so components can take it as a dependency. Registrations map DependencyLifeStyle to a
 * Windsor lifestyle through ApplyLifestyle, resolution forwards to the container, and
 * ResolveAsDisposable wraps results so that disposing them calls Release.
 */
using System;
using Castle.MicroKernel;
using Castle.MicroKernel.Registration;
using Castle.Windsor;

namespace Galbenia.Dependency
{
    /// <summary>
    /// 依赖注入管理器，Instance为全局唯一容器(App也使用它)
    /// </summary>
    public class IocManager : IIocManager
    {
        public static IIocManager Instance { get; private set; }

        static IocManager()
        {
            // The static constructor runs before the class is first used, so Instance is set
            // before anyone reads it.
            Instance = new IocManager();
        }

        public IocManager()
        {
            IocContainer = new WindsorContainer();
            // 容器自身可被注入，例如CacheManager的构造参数
            IocContainer.Register(Component.For<IocManager, IIocManager>().Instance(this));
        }

        public IWindsorContainer IocContainer { get; private set; }

        public void Register<T>(string name, Type impl, DependencyLifeStyle lifeStyle = DependencyLifeStyle.Singleton) where T : class
        {
            // The name becomes the key that IsRegistered(string) and Resolve<T>(string) look up.
            IocContainer.Register(ApplyLifestyle(Component.For<T>().ImplementedBy(impl).Named(name), lifeStyle));
        }

        public void RegisterIfNot<TType, TImpl>(DependencyLifeStyle lifeStyle = DependencyLifeStyle.Singleton) where TType : class where TImpl : class, TType
        {
            // Any existing component for TType wins, and this call then registers nothing,
            // whatever the requested lifestyle.
            if (!IsRegistered<TType>())
            {
                IocContainer.Register(ApplyLifestyle(Component.For<TType, TImpl>().ImplementedBy<TImpl>(), lifeStyle));
            }
        }

        public bool IsRegistered(Type type)
        {
            return IocContainer.Kernel.HasComponent(type);
        }

        public bool IsRegistered(string name)
        {
            return IocContainer.Kernel.HasComponent(name);
        }

        public bool IsRegistered<T>()
        {
            return IsRegistered(typeof(T));
        }

        public object Resolve(Type type)
        {
            return IocContainer.Resolve(type);
        }

        public object Resolve(Type type, object argumentsAsAnonymousType)
        {
            // Arguments.FromProperties turns each public property of the anonymous object into a
            // named argument; for example, new { id = 5 } supplies a constructor parameter named
            // id.
            return IocContainer.Resolve(type, Arguments.FromProperties(argumentsAsAnonymousType));
        }

        public T Resolve<T>()
        {
            return IocContainer.Resolve<T>();
        }

        public T Resolve<T>(object argumentsAsAnonymousType)
        {
            return IocContainer.Resolve<T>(Arguments.FromProperties(argumentsAsAnonymousType));
        }

        public T Resolve<T>(string name)
        {
            return IocContainer.Resolve<T>(name);
        }

        public void Release(object obj)
        {
            IocContainer.Release(obj);
        }

        public IDisposableDependencyObjectWrapper<object> ResolveAsDisposable(Type type)
        {
            return new DisposableDependencyObjectWrapper<object>(this, Resolve(type));
        }

        public IDisposableDependencyObjectWrapper<T> ResolveAsDisposable<T>()
        {
            return new DisposableDependencyObjectWrapper<T>(this, Resolve<T>());
        }

        public void Dispose()
        {
            IocContainer.Dispose();
        }

        private static ComponentRegistration<T> ApplyLifestyle<T>(ComponentRegistration<T> registration, DependencyLifeStyle lifeStyle) where T : class
        {
            // Every value other than Transient, including Singleton, maps to Windsor's singleton
            // lifestyle.
            return lifeStyle == DependencyLifeStyle.Transient ? registration.LifestyleTransient() : registration.LifestyleSingleton();
        }
    }

    public static class IocManagerExtensions
    {
        /// <summary>
        /// 未注册时返回默认值(null)
        /// </summary>
        public static T GetServiceDefault<T>(this IIocManager iocManager)
        {
            // Checking first avoids the exception Windsor throws for an unregistered service;
            // default(T) is null for reference types and 0 for int.
            return iocManager.IsRegistered<T>() ? iocManager.Resolve<T>() : default(T);
        }
    }
}
