/*
 * Pairs an object resolved from an IIocManager with that manager, so that a using block hands the
 * object back to the container on Dispose.
 */
using System;

namespace Galbenia.Dependency
{
    /// <summary>
    /// 包装从容器解析出的对象，Dispose时把对象交还容器释放
    /// </summary>
    public interface IDisposableDependencyObjectWrapper<out T> : IDisposable
    {
        T Object { get; }
    }

    internal class DisposableDependencyObjectWrapper<T> : IDisposableDependencyObjectWrapper<T>
    {
        private readonly IIocManager iocManager;

        public DisposableDependencyObjectWrapper(IIocManager iocManager, T obj)
        {
            this.iocManager = iocManager;
            Object = obj;
        }

        public T Object { get; private set; }

        public void Dispose()
        {
            // Release lets the container dispose of components it tracks, such as transient ones.
            iocManager.Release(Object);
        }
    }
}
