using ni.utils.str;
using UnityEngine;

namespace App.Config
{
    /// <summary>
    /// A loaded asset.
    /// </summary>
    public class ResourceHandle<T>
    {
        private readonly T myAsset;

        public ResourceHandle(T asset)
        {
            this.myAsset = asset;
        }

        public T getAsset()
        {
            return this.myAsset;
        }
    }

    /// <summary>
    /// Loads the game's assets by resource path.
    /// </summary>
    public class ResourceManager
    {
        /// <summary>
        /// The asset of type T at the path, or null when there is none.
        /// </summary>
        public ResourceHandle<T> load<T>(Str path) where T : Object
        {
            T asset = Resources.Load<T>(path.String);
            return asset == null ? null : new ResourceHandle<T>(asset);
        }
    }
}
