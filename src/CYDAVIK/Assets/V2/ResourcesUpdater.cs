/*
 * Runs the resource updates of the app's start: once the server has answered (the live parts that are
 * IUpdateAfterServerInit) and once the user has logged in (those that are IUpdateAfterLogin). Each part
 * prepares its update, then the start waits on each of its elements in turn; the parts follow one another.
 */
using System.Collections;
using UnityEngine;

namespace CYDAVIK.Assets.V2
{
    public static class ResourcesUpdater
    {
        public static IEnumerator UpdateAfterServerInit()
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                IUpdateAfterServerInit part = behaviour as IUpdateAfterServerInit;
                if (part != null)
                {
                    yield return part.PrepareUpdateAfterServerInit();
                    for (int i = 0; i < part.GetUpdatedElementAfterServerInitCount(); i++)
                    {
                        yield return part.WaitForResourcesUpdateAfterServerInit(i);
                    }
                }
            }
        }

        public static IEnumerator UpdateAfterLogin()
        {
            foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            {
                IUpdateAfterLogin part = behaviour as IUpdateAfterLogin;
                if (part != null)
                {
                    yield return part.PrepareUpdateAfterLogin();
                    for (int i = 0; i < part.GetUpdatedElementAfterLoginCount(); i++)
                    {
                        yield return part.WaitForResourcesUpdateAfterLogin(i);
                    }
                }
            }
        }
    }
}
