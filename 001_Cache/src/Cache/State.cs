/*
 * Keeps a process-wide registry of named MemoryCache instances. The static constructor creates one
 * default cache, so it exists before any call. The public Add overloads build a sliding-expiration
 * policy, or pass none, and all lead to the private Add. That Add writes only when the named cache
 * is registered, and Get and Remove likewise do nothing for unknown names. InitCache must run
 * before a non-default name can hold items.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.Caching;

namespace BrideDex.Aura.Cache
{
    public static class State
    {
        private const string DEFAULT = "AuraDefault";
        private static readonly ConcurrentDictionary<string, MemoryCache> CacheDictionary;

        static State()
        {
            CacheDictionary = new ConcurrentDictionary<string, MemoryCache>();
            CacheDictionary.TryAdd(DEFAULT, new MemoryCache(DEFAULT));
        }

        public static void InitCache(string cacheName)
        {
            // On a duplicate name, TryAdd keeps the existing cache and its items, and the newly
            // constructed MemoryCache is not stored.
            CacheDictionary.TryAdd(cacheName, new MemoryCache(cacheName));
        }

        public static void RemoveCache(string cacheName)
        {
            // An unknown name does nothing; only a cache actually removed from the registry is
            // disposed.
            if (CacheDictionary.TryRemove(cacheName, out MemoryCache cache)) cache.Dispose();
        }

        public static void Add(string cacheName, string key, object @object, TimeSpan slidingExpiration)
        {
            CacheItemPolicy policy = new CacheItemPolicy {SlidingExpiration = slidingExpiration};
            Add(cacheName, key, @object, policy);
        }

        public static void Add(string cacheName, string key, object @object) =>
            Add(cacheName, key, @object, (CacheItemPolicy) null);

        public static void Add(string key, object @object) => Add(DEFAULT, key, @object, (CacheItemPolicy) null);

        public static void Add(string key, object value, TimeSpan expiration) =>
            Add(DEFAULT, key, value, expiration);

        public static void Add(string key, string value, TimeSpan expiration) =>
            Add(DEFAULT, key, (object) value, expiration);

        public static object Get(string cacheName, string key)
        {
            object cachedItem = null;

            // Null comes back for an unknown cache name, a missing key, or an item that has
            // expired.
            if (CacheDictionary.TryGetValue(cacheName, out MemoryCache cache))
                if (cache.Contains(key)) cachedItem = cache.Get(key);

            return cachedItem;
        }

        public static object Get(string key) => Get(DEFAULT, key);

        public static void Remove(string cacheName, string key)
        {
            if (CacheDictionary.TryGetValue(cacheName, out MemoryCache cache))
                if (cache.Contains(key)) cache.Remove(key);
        }

        public static void Remove(string key) => Remove(DEFAULT, key);

        private static void Add(string cacheName, string key, object @object, CacheItemPolicy cachePolicy)
        {
            CacheItem cacheItem = new CacheItem(key) {Value = @object};

            // Set replaces any item already stored under the same key, and an unknown cache name
            // silently drops the value.
            if (CacheDictionary.TryGetValue(cacheName, out MemoryCache cache)) cache.Set(cacheItem, cachePolicy);
        }
    }
}
