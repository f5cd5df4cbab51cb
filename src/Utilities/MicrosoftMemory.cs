using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.Extensions.Caching.Memory;
using GarsaNo.Extensions.System;

namespace GarsaNo.Utilities
{
    /// <summary>
    /// Keeps one ArrayPool per element type in a MemoryCache.
    /// </summary>
    public static class MicrosoftMemory
    {
        /// <summary>
        /// With SizeLimit set, MemoryCache rejects entries without a Size; each pool entry has Size
        /// 1, so at most 4 pools are cached at once.
        /// </summary>
        private static readonly MemoryCache _ArrayPoolCache = new MemoryCache(new MemoryCacheOptions() { SizeLimit = 4 });
        private static readonly ConcurrentDictionary<Type, object> _ArrayPoolLocks = new ConcurrentDictionary<Type, object>();
        private static ArrayPool<T> _GetArrayPoolInstance<T>() => _ArrayPoolCache.GetOrCreate(GetorCreateCacheKey(typeof(T)), _CreateArrayPoolInstance<T>);
        /// <summary>
        /// Every pool entry gets Size 1 and a two-minute sliding expiration; an evicted pool is
        /// replaced by a new, empty one on the next call.
        /// </summary>
        private static ArrayPool<T> _CreateArrayPoolInstance<T>(ICacheEntry CacheEntry)
        {
            DefaultInitializeSizedCacheEntry(CacheEntry);
            return ArrayPool<T>.Create();
        }

        public static void ResetPool<T>()
        {
            lock (_ArrayPoolLocks.GetOrAdd(typeof(T), new object()))
            {
                // Passes the member name explicitly so the key matches the one
                // _GetArrayPoolInstance gets from CallerMemberName, replacing the cached pool; the
                // entry is committed when disposed.
                using (var Entry = _ArrayPoolCache.CreateEntry(GetorCreateCacheKey(typeof(T), nameof(_GetArrayPoolInstance))))
                { Entry.SetValue(_CreateArrayPoolInstance<T>(Entry)); }
            }
        }
        /// <summary>
        /// Rents an array of the specified size.
        /// <para>Arrays can potentially be larger, check the array size before using any operation that depends on the size of the array.</para>
        /// </summary>
        public static T[] RentBuffer<T>(ulong TargetSize)
        {
            var Target = Array.Empty<T>();
            // A size of 0 returns Array.Empty without touching a pool.
            if (TargetSize > 0)
            {
                lock (_ArrayPoolLocks.GetOrAdd(typeof(T), new object()))
                { Target = _GetArrayPoolInstance<T>().Rent((int)TargetSize.CheckRangeThrow<ulong>(0, int.MaxValue)); }
            }
            return Target;
        }
        /// <summary>
        /// Rents an array of the specified size.
        /// <para>The rented array is supplied to the delegate method.
        /// <para>Arrays can potentially be larger, check the array size before using any operation that depends on the size of the array.</para></para>
        /// </summary>
        public static void RentBuffer<T>(ulong TargetSize, Action<T[]> Delegate, bool ClearArray)
        {
            // A null Delegate returns without renting.
            if (Delegate == null) { return; }
            var Pool = RentBuffer<T>(TargetSize);
            try
            {
                // Cleared before use because a pooled array can hold an earlier renter's data; the
                // finally returns it even when Delegate throws.
                if (ClearArray) { Array.Clear(Pool, 0, Pool.Length); }
                Delegate(Pool);
            }
            finally { ReturnBuffer(Pool, ClearArray); }
        }
        /// <summary>
        /// Rents an array of the specified size.
        /// <para>The rented array is supplied to the delegate method.
        /// <para>Arrays can potentially be larger, check the array size before using any operation that depends on the size of the array.</para></para>
        /// </summary>
        public static void RentBuffer<T>(ulong TargetSize, Action<T[]> Delegate)
        {
            if (Delegate == null) { return; }
            var Pool = RentBuffer<T>(TargetSize);
            try { Delegate(Pool); }
            finally { ReturnBuffer(Pool, false); }
        }
        /// <summary>
        /// Rents an array of the specified size.
        /// <para>Arrays can potentially be larger, check the array size before using any operation that depends on the size of the array.</para>
        /// </summary>
        public static T[] RentBuffer<T>(int TargetSize) => RentBuffer<T>((ulong)TargetSize);
        /// <summary>
        /// Rents an array of the specified size.
        /// <para>The rented array is supplied to the delegate method.
        /// <para>Arrays can potentially be larger, check the array size before using any operation that depends on the size of the array.</para></para>
        /// </summary>
        public static void RentBuffer<T>(int TargetSize, Action<T[]> Delegate, bool ClearArray) => RentBuffer<T>((ulong)TargetSize, Delegate, ClearArray);
        /// <summary>
        /// Rents an array of the specified size.
        /// <para>The rented array is supplied to the delegate method.
        /// <para>Arrays can potentially be larger, check the array size before using any operation that depends on the size of the array.</para></para>
        /// </summary>
        public static void RentBuffer<T>(int TargetSize, Action<T[]> Delegate) => RentBuffer<T>((ulong)TargetSize, Delegate);
        /// <summary>
        /// Returns the specified array to the memory stack.
        /// </summary>
        /// <param name="ClearArray">If set to true, wipes the entire array. Defaults to false because it assumes you're already clearing the data you need to.</param>
        public static void ReturnBuffer<T>(T[] Array, bool ClearArray = default) => _GetArrayPoolInstance<T>().Return(Array, ClearArray);


        private static readonly object _CacheKeysLock = new object();
        private static readonly Dictionary<string, Guid> _TypeCacheKeys = new Dictionary<string, Guid>();
        public static void DefaultInitializeSizedCacheEntry(ICacheEntry CacheEntry)
        {
            if (CacheEntry == null) { return; }
            CacheEntry.SlidingExpiration = TimeSpan.FromMinutes(2);
            CacheEntry.Size = 1;
        }
        public static Guid GetorCreateCacheKey([global::System.Diagnostics.CodeAnalysis.NotNull] System.Type Target,
            [global::System.Runtime.CompilerServices.CallerMemberName] string MemberName = "")
        {
            // Dictionary is not thread-safe, so lookup and insert share one lock.
            lock (_CacheKeysLock)
            {
                // Example: byte requested from _GetArrayPoolInstance gives "_GetArrayPoolInstance"
                // followed by byte's assembly-qualified name, which always maps to the same Guid
                // for the process.
                var Key = $"{ThrowHelper.AssertArgumentNotNull(MemberName)}{ThrowHelper.AssertArgumentNotNull(Target).AssemblyQualifiedName}";
                if (_TypeCacheKeys.TryGetValue(Key, out var Target_Guid))
                { return Target_Guid; }
                Target_Guid = Guid.NewGuid();
                _TypeCacheKeys.Add(Key, Target_Guid);
                return Target_Guid;
            }
        }
    }
    

}
