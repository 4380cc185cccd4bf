/*
 * Provides shared read-through caching for cache stores. Get and GetAsync look up a key; on a miss
 * they run a caller-supplied factory under a lock, store any non-null result and return it.
 * Derived classes supply the storage through the abstract members. The async wrappers call those
 * synchronous members and return tasks that are already completed. The sync path locks SyncObj and
 * the async path locks _asyncLock, so each path serializes misses only against callers of the same
 * path.
 */
using Galbenia.Logging;
using Galbenia.Web.Caches.Configuration;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Galbenia.Web.Caches
{
    public abstract class CacheBase : ICache, ICacheStoreType, IDisposable
    {
        /// <summary>
        /// Protected so derived stores can lock on the same object. GetData holds it for the whole
        /// miss path, including the factory call, so misses on every key of one instance wait on
        /// each other.
        /// </summary>
        protected readonly object SyncObj = new object();
        private readonly AsyncLock _asyncLock = new AsyncLock();

        protected CacheBase(string name) : this(name, "")
        {
        }

        protected CacheBase(string name, string prefix = "")
        {
            // Both constructors end here; the shorter one passes an empty prefix to CacheItemName.
            this.Name = new CacheItemName(prefix, name).ToString();
        }
        /// <summary>
        /// 设置默认绝对过期时间
        /// </summary>
        public TimeSpan? DefaultAbsoluteExpireTime { get; set; }

        /// <summary>
        /// 默认滑动过期时间(从最后一次被访问开始计时)。
        /// </summary>
        public TimeSpan DefaultSlidingExpireTime { get; set; }

        public string Name { get; private set; }

        public virtual Task ClearAsync()
        {
            this.Clear();
            return Task.FromResult(0);
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// 使用指定Key 取得缓存中的内容, 如果从缓存中未提取到(第一次获取) ,factory为获取 items 的委托,使用该委托从数据库获取内容。
        /// factory 的value 不能是NULL ,即 数据库不存在 ,也必须返回实体，否则就会出现重复读取数据库的现象。
        /// factory 不可过度依赖外部变量,如果 factory 引用的是 cache.Get 时所在方法体之外的内容,请使用其他 Get 重载函数。
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="factory">获取 items 的委托</param>
        /// <returns></returns>
        public object Get(string key, Func<string, object> factory)
        {
            // Any exception from GetData, including one thrown by factory, is logged and becomes a
            // null result. The finally block logs the elapsed seconds on success and failure
            // alike.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            try
            {
                return GetData(key, factory);
            }
            catch (Exception ex)
            {
                Log.Error(string.Format("执行{0}的Get方法时出现异常", GetType()), ex);
            }
            finally
            {
                sw.Stop();

                var t = sw.Elapsed;
                var totalSeconds = t.TotalSeconds;

                Log.Debug($"获取Key:{key}的执行的总时间为：{totalSeconds}");
            }
            return null;
        }

        private object GetData(string key, Func<string, object> factory)
        {
            object item = null;
            try
            {
                item = GetOrDefault(key);
            }
            catch (Exception ex)
            {
                Log.Error("GetData(1)；异常信息如下：\r\n", ex);
            }
            if (item != null)
            {
                return item;
            }
            // This is a double-checked lookup. A caller that missed while another thread was
            // running factory finds the stored value on this re-check instead of running factory a
            // second time.
            lock (SyncObj)
            {
                try
                {
                    item = GetOrDefault(key);
                }
                catch (Exception ex)
                {
                    Log.Error("Carpa平台缓存GetData(2)；异常信息如下：\r\n", ex);
                }
                if (item != null)
                {
                    return item;
                }
                if (factory == null)
                {
                    return null;
                }
                item = factory(key);
                if (item == null)
                {
                    return null;
                }
                try
                {
                    // Both expiry arguments are null, so the derived Set decides the expiry. If
                    // Set fails, the failure is only logged and the item just built is still
                    // returned.
                    this.Set(key, item, null, null);
                }
                catch (Exception ex)
                {
                    Log.Error("Carpa平台缓存GetData(3)；异常信息如下：\r\n", ex);
                }
            }
            return item;
        }

        /// <summary>
        /// 使用指定Key 取得缓存中的内容, 如果从缓存中未提取到(第一次获取) ,factory为获取 items 的委托,使用该委托从数据库获取内容。
        /// factory 的value 不能是NULL ,即 数据库不存在 ,也必须返回实体，否则就会出现重复读取数据库的现象。
        ///  factory 不可过度依赖外部变量,如果 factory 引用的是 cache.Get 时所在方法体之外的内容,请使用其他 Get 重载函数。
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="factory">获取 items 的委托</param>
        /// <returns></returns>
        public virtual async Task<object> GetAsync(string key, Func<string, Task<object>> factory)
        {
            object item = null;
            try
            {
                item = await GetOrDefaultAsync(key);
            }
            catch (Exception ex)
            {
                Log.Error("Carpa平台缓存GetAsync异常(Row:77)；异常信息如下：\r\n", ex);
            }
            if (item != null)
            {
                return item;
            }
            using (await _asyncLock.LockAsync())
            {
                try
                {
                    item = await GetOrDefaultAsync(key);
                }
                catch (Exception ex)
                {
                    Log.Error("Carpa平台缓存GetAsync异常(Row:93)；异常信息如下：\r\n", ex);
                }
                if (item != null)
                {
                    return item;
                }

                // Unlike Get, this call has no catch around it, so an exception from factory
                // reaches the caller. Disposing the lock handle at the end of the using block
                // still releases the lock.
                item = await factory(key);
                if (item == null)
                {
                    return null;
                }

                try
                {
                    await this.SetAsync(key, item, null, null);
                }
                catch (Exception ex)
                {
                    Log.Error("Carpa平台缓存GetAsync异常(Row:114)；异常信息如下：\r\n", ex);
                }
            }

            return item;
        }

        public Task<object> GetOrDefaultAsync(string key)
        {
            // GetOrDefault runs synchronously on the calling thread and the returned task is
            // already completed. An exception from GetOrDefault is thrown before any task exists.
            return Task.FromResult(this.GetOrDefault(key));
        }

        public virtual Task RemoveAsync(string key)
        {
            this.Remove(key);
            return Task.FromResult(0);
        }

        /// <summary>
        /// Like ClearAsync and RemoveAsync, the default does the work synchronously and returns a
        /// completed task; derived stores may override it with real asynchronous I/O.
        /// </summary>
        public virtual Task SetAsync(string key, object value, TimeSpan? slidingExpireTime = null, TimeSpan? absoluteExpireTime = null)
        {
            this.Set(key, value, slidingExpireTime, absoluteExpireTime);
            return Task.FromResult(0);
        }
        public abstract bool ContainsKey(string key);

        public abstract void Clear();

        /// <summary>
        /// GetData and GetAsync treat a null result as a miss, so a null value can never be served
        /// as a hit through Get.
        /// </summary>
        public abstract object GetOrDefault(string key);

        public abstract void Remove(string key);

        public abstract void Set(string key, object value, TimeSpan? slidingExpireTime = null, TimeSpan? absoluteExpireTime = null);

        public abstract string StoreType();

        public abstract long GetCount();
    }
}
