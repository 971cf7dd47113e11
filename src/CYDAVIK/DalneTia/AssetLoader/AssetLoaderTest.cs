/*
 * MonoBehaviour that initializes WebServicesWrapper on Start and defines callbacks that log the
 * success flag and the loaded audio clip, sprite, game object or text asset.
 */
using CYDAVIK.WebServices.V1;
using UnityEngine;

namespace CYDAVIK.DalneTia.AssetLoader
{
    class AssetLoaderTest : MonoBehaviour
    {
        void Start()
        {
            // Start runs once before this object's first Update, so the wrapper is initialized
            // from here when the component first becomes active.
            WebServicesWrapper.instance.Initialize();
        }

        void OnAudioLoaded ( bool isSuccess, AudioClip audio )
        {
            Debug.Log("AssetLoaderTest, isSuccess = " + isSuccess );
            Debug.Log("AssetLoaderTest, audio = " + audio);
        }
        void OnGetSpriteLoaded(bool isSuccess, Sprite sprite)
        {
            Debug.Log("AssetLoaderTest, isSuccess = " + isSuccess);
            Debug.Log("AssetLoaderTest, sprite = " + sprite);
            Debug.Log("AssetLoaderTest, sprite.name = " + sprite.name);
        }

        void OnGetGameObject ( bool isSuccess, GameObject go )
        {
            Debug.Log("AssetLoaderTest, isSuccess = " + isSuccess );
            Debug.Log("AssetLoaderTest, Gameobject = " + go );
            Debug.Log("AssetLoaderTest, sprite.name = " + go.name);
        }

        void OnTextLoaded(bool isSuccess, TextAsset p_text)
        {
            Debug.Log("AssetLoaderTest, isSuccess = " + isSuccess);
        }
    } // AssetLoaderTest
} // CYDAVIK.DalneTia.AssetLoader
