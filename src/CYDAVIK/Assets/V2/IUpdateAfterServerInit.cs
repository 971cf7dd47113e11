/*
 * A part that brings resources up to date once the server has answered the app's start: the start
 * runs PrepareUpdateAfterServerInit, then waits on WaitForResourcesUpdateAfterServerInit for each
 * index below GetUpdatedElementAfterServerInitCount.
 */
using System.Collections;

namespace CYDAVIK.Assets.V2
{
    public interface IUpdateAfterServerInit
    {
        IEnumerator PrepareUpdateAfterServerInit();
        int GetUpdatedElementAfterServerInitCount();
        IEnumerator WaitForResourcesUpdateAfterServerInit(int resIndex);
    }
}
