using System;
using UnityEngine;

namespace I2.Loc
{
    //=======================================================================================================
    // Override this class to provide your own implementation of the Resources Manager
    // (ex. using cloud streaming and caching or the asset management system)
    // I2Localization will fallback to this behaviour if an AssetBundle is not assigned.
    public interface IResourceManager_Bundles
    {
        /// <summary>
        /// The constraint limits loads to UnityEngine.Object types such as textures, sprites and
        /// audio clips.
        /// </summary>
        T LoadFromBundle<T>(string path) where T : UnityEngine.Object;
    }
}
