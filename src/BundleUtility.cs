using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Collections;
using Newtonsoft.Json;
using CYDAVIK.Core.V1.Bundles;

public class BundleUtility : MonoBehaviour
{    
    public static readonly string CONTAINER_NAME = "BundleUtility";

    private BundledSystem m_bundledSystem;

    private static BundleUtility m_instance;
    public static BundleUtility instance
    {
        get
        {
            if (m_instance == null)
            {
                return Create(); //create will return the instance automatically
            }

            return m_instance; //instance will already be set
        }
    }

    public BundledSystem bundledSystem
    {
        get { return m_bundledSystem; }
    }

    public static BundleUtility Create()
    {
        GameObject gameObject = null;

        //validation added for when there are multiple datastores in a scene, accounts for different configurations
        if (m_instance == null)
        {
            Debug.Log("BundleUtility: is creating a new instance, since none exist already.");
            gameObject = new GameObject(CONTAINER_NAME);
            m_instance = gameObject.AddComponent<BundleUtility>();
        }
        else
        {
			Debug.Log("BundleUtility: Did not create new instance, because existing instance was found. Returning.");
        }

        // either go is set to the new gameobject with the component we need, or the instance is already set and we can return it
        return m_instance;
    }

    public void BundleLoader(string jsonUrl, string bundleUrl, Action success, Action partialSuccess, Action fail)
    {
        StartCoroutine(bundleLoader(jsonUrl, bundleUrl, success, partialSuccess, fail));
    }

    private IEnumerator bundleLoader(string jsonUrl, string bundleUrl, Action success, Action partialSuccess, Action fail)
    {
        WWW www = new WWW(jsonUrl);
        yield return www;
        if(!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError(www.error);
            www.Dispose();
            fail();
            yield break;
        }

        string bsContainerJson = www.text;
        www.Dispose();

        m_bundledSystem = new BundledSystem();
        BundledSystemContainer bsContainer = JsonConvert.DeserializeObject<BundledSystemContainer>(bsContainerJson);
        foreach(BundlePackageMetadata m in bsContainer.m_manifest.m_packages)
        {
            m.m_url = bundleUrl;
        }

        m_bundledSystem.Initialize(bsContainer.m_manifest, bsContainer.m_metadata);

        success();
    }
}
