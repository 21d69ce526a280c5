// Stand-in for the Addressables package (UnityEngine.AddressableAssets and the
// ResourceManagement namespaces): assets that the start registers under a key and labels,
// handed out by LoadAssetAsync and LoadAssetsAsync.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetReference
    {
        public string key;
    }

    [Serializable]
    public class AssetLabelReference
    {
        public string labelString;
        public override string ToString() { return labelString; }
    }

    public static class Addressables
    {
        internal static readonly List<(object asset, string key, string[] labels)> registry = new List<(object, string, string[])>();

        /// <summary>What the build's catalogue holds: an asset under its key and labels.</summary>
        public static void Register(object asset, string key, params string[] labels) { registry.Add((asset, key, labels)); }

        public static ResourceManagement.AsyncOperations.AsyncOperationHandle<T> LoadAssetAsync<T>(object key)
        {
            var found = registry.FirstOrDefault(r => r.key == key?.ToString() && r.asset is T);
            return new ResourceManagement.AsyncOperations.AsyncOperationHandle<T>(found.asset is T t, found.asset is T a ? a : default(T));
        }

        public static ResourceManagement.AsyncOperations.AsyncOperationHandle<IList<T>> LoadAssetsAsync<T>(object key, Action<T> callback)
        {
            string label = key?.ToString();
            var assets = registry.Where(r => r.labels.Contains(label) && r.asset is T).Select(r => (T)r.asset).ToList();
            foreach (T asset in assets) callback(asset);
            return new ResourceManagement.AsyncOperations.AsyncOperationHandle<IList<T>>(assets.Count > 0, assets);
        }
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    public class AsyncOperationHandle<T> : IWait
    {
        public AsyncOperationHandle(bool succeeded, T result)
        {
            Status = succeeded ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
            Result = result;
        }
        public AsyncOperationStatus Status { get; }
        public T Result { get; }
        /// <summary>
        /// IsDone is true as soon as the handle exists, and LoadAssetsAsync runs its callback
        /// before returning, because lookups here read the registry at once. In Addressables a
        /// handle usually completes on a later frame.
        /// </summary>
        public bool IsDone { get { return true; } }
    }
}

namespace UnityEngine.ResourceManagement.ResourceLocations
{
    public interface IResourceLocation { }
}
