/*
 * Keeps process-wide named in-memory caches in a concurrent dictionary, with a default cache
 * created when the class is first used. Each public Add overload settles on a policy, either
 * sliding expiration or none, and funnels into the private Add, which replaces any entry already
 * stored under the key. Operations on a cache name that was never initialised, or was removed, do
 * nothing, and Get then returns null. Overloads without a cache name act on the default cache.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.Caching;

namespace BrideDex.Aura.Cache
{
    public static class State
    {
        /// <summary>
        /// Name of the default cache registered in the static constructor; removing it through
        /// RemoveCache leaves the name-less overloads with no cache to act on.
        /// </summary>
        const string DEFAULT = "AuraDefault";

        static readonly ConcurrentDictionary<string, MemoryCache> CacheDictionary;

        static State()
        {
            CacheDictionary = new ConcurrentDictionary<string, MemoryCache>();
            CacheDictionary.TryAdd(DEFAULT, new MemoryCache(DEFAULT));
        }

        public static void InitCache(string cacheName)
        {
            // TryAdd leaves an already registered cache and its entries untouched.
            CacheDictionary.TryAdd(cacheName, new MemoryCache(cacheName));
        }

        public static void RemoveCache(string cacheName)
        {
            // Removal from the dictionary comes before disposal, so later lookups by this name
            // find nothing and InitCache can then register a fresh empty cache.
            if (CacheDictionary.TryRemove(cacheName, out var cache))
            {
                cache.Dispose();
            }
        }

        public static void Add(string cacheName, string key, object @object, TimeSpan slidingExpiration)
        {
            // Reading the item restarts the sliding expiration, so with 5 minutes the entry lives
            // until 5 minutes pass without access.
            var cachePolicy = new CacheItemPolicy
            {
                SlidingExpiration = slidingExpiration
            };

            Add(cacheName, key, @object, cachePolicy);
        }

        public static void Add(string cacheName, string key, object @object)
        {
            // The cast selects the private policy overload, which passes a null policy with no
            // expiration settings.
            Add(cacheName, key, @object, (CacheItemPolicy)null);
        }

        public static void Add(string key, object @object)
        {
            Add(DEFAULT, key, @object, (CacheItemPolicy)null);
        }

        public static void Add(string key, object @object, TimeSpan slidingExpiration)
        {
            Add(DEFAULT, key, @object, slidingExpiration);
        }

        public static object Get(string cacheName, string key)
        {
            object res = null;
            if (CacheDictionary.TryGetValue(cacheName, out var cache) && cache.Contains(key))
            {
                res = cache.Get(key);
            }

            return res;
        }

        public static object Get(string key)
        {
            return Get(DEFAULT, key);
        }

        public static void Remove(string cacheName, string key)
        {
            if (CacheDictionary.TryGetValue(cacheName, out var cache) && cache.Contains(key))
            {
                cache.Remove(key);
            }
        }

        public static void Remove(string key)
        {
            Remove(DEFAULT, key);
        }

        static void Add(string cacheName, string key, object @object, CacheItemPolicy cachePolicy)
        {
            var ci = new CacheItem(key)
            {
                Value = @object
            };

            if (CacheDictionary.TryGetValue(cacheName, out var cache))
            {
                // Set overwrites an entry with the same key rather than failing.
                cache.Set(ci, cachePolicy);
            }
        }
    }
}
