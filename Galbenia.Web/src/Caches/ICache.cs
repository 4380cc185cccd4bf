using System;
using System.Threading.Tasks;

namespace Galbenia.Web.Caches
{
    /// <summary>
    /// 命名缓存
    /// </summary>
    public interface ICache : ICacheStoreType, IDisposable
    {
        /// <summary>
        /// 前缀加名称
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 默认滑动过期时间
        /// </summary>
        TimeSpan DefaultSlidingExpireTime { get; set; }

        /// <summary>
        /// 默认绝对过期时间
        /// </summary>
        TimeSpan? DefaultAbsoluteExpireTime { get; set; }

        /// <summary>
        /// 取缓存，没有时用factory生成并存入
        /// </summary>
        object Get(string key, Func<string, object> factory);

        object GetOrDefault(string key);

        void Set(string key, object value, TimeSpan? slidingExpireTime = null, TimeSpan? absoluteExpireTime = null);

        void Remove(string key);

        Task RemoveAsync(string key);
    }

    /// <summary>
    /// 内存缓存
    /// </summary>
    public interface IMemoryCache : ICache
    {
    }

    /// <summary>
    /// Redis缓存(由应用注册实现)
    /// </summary>
    public interface IRedisCache : ICache
    {
    }

    /// <summary>
    /// 只使用内存存储的缓存管理器
    /// </summary>
    public interface IMemoryCacheManager : ICacheManager
    {
    }
}
