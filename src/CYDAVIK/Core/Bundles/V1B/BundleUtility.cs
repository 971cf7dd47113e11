/*
 * Stub that keeps old call sites compiling: instance only logs an error and returns null, and
 * BundleLoader only logs an error without loading anything or calling its callbacks.
 */
using UnityEngine;
using System;

namespace CYDAVIK.Core.Bundles.V1B
{
    /// <summary>
    /// Obsolete utility for loading AssetBundles
    /// </summary>
    public class BundleUtility : MonoBehaviour
    {
        /// <summary>
        /// Accessor for the shared instance
        /// </summary>
        public static BundleUtility instance
        {
            get
            {
                Debug.LogError("BundleUtility is obsolete, remove from code");
                return null;
            }
        }

        public void BundleLoader(string jsonUrl, string bundleUrl, Action success, Action partialSuccess, Action fail)
        {
            Debug.LogError("[BundleLoader:]Calling obsolete method BundleUtility.BundleLoader()! Remove BundleUtility from code");
        }
    }
}
