/*
 * Defines dependency injection over a Castle Windsor container: registration by name or only when
 * absent, with a chosen lifestyle; lookups by type or name; resolution with optional constructor
 * arguments; and release. ResolveAsDisposable returns a wrapper whose Dispose calls Release, and
 * disposing the manager disposes the container.
 */
using System;
using Castle.Windsor;

namespace Galbenia.Dependency
{
    /// <summary>
    /// 依赖注入管理器(基于Castle Windsor)
    /// </summary>
    public interface IIocManager : IDisposable
    {
        IWindsorContainer IocContainer { get; }

        /// <summary>
        /// 按名称注册T的实现类型
        /// </summary>
        void Register<T>(string name, Type impl, DependencyLifeStyle lifeStyle = DependencyLifeStyle.Singleton) where T : class;

        /// <summary>
        /// TType未注册时才注册
        /// </summary>
        void RegisterIfNot<TType, TImpl>(DependencyLifeStyle lifeStyle = DependencyLifeStyle.Singleton) where TType : class where TImpl : class, TType;

        bool IsRegistered(Type type);

        /// <summary>
        /// 是否注册了该名称的组件
        /// </summary>
        bool IsRegistered(string name);

        bool IsRegistered<T>();

        object Resolve(Type type);

        /// <summary>
        /// argumentsAsAnonymousType的属性按名称作为构造参数
        /// </summary>
        object Resolve(Type type, object argumentsAsAnonymousType);

        T Resolve<T>();

        T Resolve<T>(object argumentsAsAnonymousType);

        /// <summary>
        /// 按注册名称解析
        /// </summary>
        T Resolve<T>(string name);

        /// <summary>
        /// Counterpart to Resolve; DisposableDependencyObjectWrapper calls it from Dispose.
        /// </summary>
        void Release(object obj);

        IDisposableDependencyObjectWrapper<object> ResolveAsDisposable(Type type);

        IDisposableDependencyObjectWrapper<T> ResolveAsDisposable<T>();
    }
}
