/*
 * A part that brings resources up to date once the user has logged in: the app's start runs
 * PrepareUpdateAfterLogin, then waits on WaitForResourcesUpdateAfterLogin for each index below
 * GetUpdatedElementAfterLoginCount.
 */
using System.Collections;

namespace CYDAVIK.Assets.V2
{
    public interface IUpdateAfterLogin
    {
        IEnumerator PrepareUpdateAfterLogin();
        int GetUpdatedElementAfterLoginCount();
        IEnumerator WaitForResourcesUpdateAfterLogin(int resIndex);
    }
}
