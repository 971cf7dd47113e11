/*
 * Marks the root of a kept-alive scene with the name its loader gave it, which PersistentScenesContainer
 * finds it by.
 */
using UnityEngine;

namespace CYDAVIK.Core.V1.Scenes
{
    public class PersistentScene : MonoBehaviour
    {
        public string prefabName;
    }
}
