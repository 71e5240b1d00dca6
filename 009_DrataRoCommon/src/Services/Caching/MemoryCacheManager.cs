using System;
using System.Runtime.Caching;

namespace DrataRo.Common.Services.Caching
{
    /// <summary>
    /// Process-wide memory cache with the settings its items are kept under.
    /// </summary>
    public class MemoryCacheManager
    {
        /// <summary>
        /// The process-wide cache.
        /// </summary>
        public class Cache
        {
            private static readonly Cache _instance = new Cache();
            private readonly MemoryCache _memoryCache = new MemoryCache("DrataRo.Common.MemoryCacheManager");
            private CacheItemSettings _settings = CacheItemSettings.GetInstance();

            private Cache()
            {
            }

            /// <summary>
            /// The one cache of the process.
            /// </summary>
            public static Cache GetInstance()
            {
                return _instance;
            }

            /// <summary>
            /// Items added from now on are kept under these settings; returns the cache.
            /// </summary>
            public Cache SetCacheItemSettings(CacheItemSettings settings)
            {
                _settings = settings ?? CacheItemSettings.GetInstance();
                return this;
            }

            /// <summary>
            /// The item kept under key, or null.
            /// </summary>
            public object Get(string key)
            {
                return _memoryCache.Get(key);
            }

            /// <summary>
            /// Keeps the item under key, replacing any older one.
            /// </summary>
            public void Set(string key, object value)
            {
                var policy = new CacheItemPolicy();
                if (_settings.SlidingExpiration > TimeSpan.Zero)
                {
                    policy.SlidingExpiration = _settings.SlidingExpiration;
                }
                _memoryCache.Set(key, value, policy);
            }
        }

        /// <summary>
        /// How long cache items are kept.
        /// </summary>
        public class CacheItemSettings
        {
            private CacheItemSettings()
            {
            }

            /// <summary>
            /// Items are dropped after this time without use; zero keeps them.
            /// </summary>
            public TimeSpan SlidingExpiration { get; private set; } = TimeSpan.Zero;

            /// <summary>
            /// New settings that keep items until removed.
            /// </summary>
            public static CacheItemSettings GetInstance()
            {
                return new CacheItemSettings();
            }

            /// <summary>
            /// Sets the sliding expiration; returns the settings.
            /// </summary>
            public CacheItemSettings SetSlidingExpiration(TimeSpan slidingExpiration)
            {
                SlidingExpiration = slidingExpiration;
                return this;
            }
        }
    }
}
