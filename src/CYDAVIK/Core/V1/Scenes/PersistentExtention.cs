/*
 * Instantiates prefabs for a requesting behaviour: by Resources path, or from a prefab already
 * loaded. A persistent instance survives scene loads (DontDestroyOnLoad). A missing prefab gives
 * null.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Scenes
{
    public static class PersistentExtention
    {
        public static GameObject InstantiatePrefabByName(this MonoBehaviour requester, string resourcesPath, bool isPersistent)
        {
            GameObject prefab = Resources.Load<GameObject>(resourcesPath);
            if (prefab == null)
            {
                Debug.LogError("PersistentExtention: no prefab in Resources at " + resourcesPath);
                return null;
            }

            return InstantiatePrefab(requester, prefab, isPersistent);
        }

        public static GameObject InstantiatePrefab(this MonoBehaviour requester, GameObject prefab, bool isPersistent)
        {
            if (prefab == null)
            {
                return null;
            }

            GameObject instance = Object.Instantiate(prefab);
            if (isPersistent)
            {
                Object.DontDestroyOnLoad(instance);
            }

            return instance;
        }
    }
}
