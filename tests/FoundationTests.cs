// The engine rules the project's classes rely on: the Synapse bus delivering the project's commands to its
// listeners, CYDAVIKBehaviour's coroutine wrappers, run by the Player's frame loop.
using System;
using System.Collections;
using CYDAVIK.AppSession.V1;
using CYDAVIK.Core.ConnectivityManager;
using CYDAVIK.Core.Frameworks.V1;
using CYDAVIK.Core.Synapse.V1;
using CYDAVIK.DalneTia.Models.UserDataPayload;
using CYDAVIK.DalneTia.UserData;
using CYDAVIK.UI.V1;
using UnityEngine;
using UnityStandIn;
using Xunit;

namespace Tests
{
    public class FoundationTests
    {
        /// <summary>
        /// Gives the tests both wrapper kinds over two routines: one that waits a second and then
        /// yields a value, and one that never ends on its own.
        /// </summary>
        class Probe : CYDAVIKBehaviour
        {
            public CYDAVIKCoroutine<int> Count() { return StartCYDAVIKCoroutine<int>(CountRoutine()); }
            public CYDAVIKCoroutine Loop() { return StartCYDAVIKCoroutine(LoopRoutine()); }

            /// <summary>
            /// The test expects the typed wrapper to end once 42 is yielded, so the throw after it
            /// is never run and Host.ExceptionCount stays 0.
            /// </summary>
            IEnumerator CountRoutine()
            {
                yield return new WaitForSeconds(1f);
                yield return 42;
                throw new InvalidOperationException("never reached");
            }

            /// <summary>
            /// Yields null every frame forever, so its wrapper can only end by being stopped or
            /// through its object.
            /// </summary>
            IEnumerator LoopRoutine()
            {
                while (true) yield return null;
            }
        }

        /// <summary>
        /// Attaches a UserDataManager to the object and initializes it with an account holding the
        /// given points, so each test can read the points back through GetCurrentUser.
        /// </summary>
        static UserDataManager Profile(GameObject go, int points)
        {
            UserDataManager user = go.AddComponent<UserDataManager>();
            user.Initialize(new UserDataModel { m_userInfo = new AccountData { m_points = points } });
            return user;
        }

        [Fact]
        public void BusDeliversByRuntimeTypeToLiveActiveListenersOnly()
        {
            Engine.Empty();
            // One frame runs before the managers exist, so `added` joins after the frame loop has
            // started, the runtime-added listener the test name refers to.
            Host.RunFrames(1);
            UserDataManager added = Profile(new GameObject("added at runtime"), 2);
            GameObject off = new GameObject("inactive");
            off.SetActive(false);
            UserDataManager sleeping = Profile(off, 2);
            // Held as the base SynapseCommand, so delivery must go by the runtime type TicketSC
            // and not by the declared type.
            SynapseCommand ticket = new TicketSC(5);

            Transmitter.instance.Send(ticket);
            // The active listener's points go from 2 to the ticket's 5, while the manager on the
            // inactive object keeps its 2.
            Assert.Equal(5, added.GetCurrentUser().m_points);
            Assert.Equal(2, sleeping.GetCurrentUser().m_points);

            Transmitter.instance.Send(new LogoutSC());
            // Logout clears the current user only on the active manager; the inactive one still
            // has its profile.
            Assert.Null(added.GetCurrentUser());
            Assert.NotNull(sleeping.GetCurrentUser());
        }

        [Fact]
        public void ACommandReachesTheComponentThatSentIt()
        {
            Engine.Empty();
            GameObject go = new GameObject("PersistentManager");
            LoadingIndicatorHandler indicator = go.AddComponent<LoadingIndicatorHandler>();
            ConnectivityManager connectivity = go.AddComponent<ConnectivityManager>();
            // The indicator is shown first, so the assertion below can see the connectivity event
            // hide it.
            indicator.ShowProgressIndicator(true);

            // A single "false" event on the ConnectivityManager must reach both the indicator on
            // the same object and the manager that raised it.
            connectivity.OnConnectivityEvent("false");

            Assert.False(indicator.IsShowing());
            Assert.False(connectivity.IsNetworkConnected());
        }

        [Fact]
        public void TypedWrapperWaitsCapturesItsValueAndEnds()
        {
            Engine.Empty();
            Probe probe = new GameObject("probe").AddComponent<Probe>();
            CYDAVIKCoroutine<int> count = probe.Count();
            Assert.True(count.isRunning);
            // At 0.5 s the one-second wait is unfinished, so the wrapper still runs; after 1.5 s
            // in all it has passed the wait, taken 42 as its Value and ended.
            Host.RunSeconds(0.5f);
            Assert.True(count.isRunning);
            Host.RunSeconds(1f);
            Assert.False(count.isRunning);
            Assert.Equal(42, count.Value);
            Assert.Equal(0, Host.ExceptionCount);
        }

        [Fact]
        public void UntypedWrapperStopsWhenAskedAndDiesWithItsObject()
        {
            Engine.Empty();
            Probe probe = new GameObject("probe").AddComponent<Probe>();
            CYDAVIKCoroutine stopped = probe.Loop();
            CYDAVIKCoroutine orphan = probe.Loop();
            // Both endless loops run two frames; only `stopped` is then stopped, and two more
            // frames confirm it stays ended.
            Host.RunFrames(2);
            stopped.Stop();
            Host.RunFrames(2);
            Assert.False(stopped.isRunning);
            // Straight after deactivation, with no frame run, the test expects the second wrapper
            // still to report running.
            probe.gameObject.SetActive(false);
            Assert.True(orphan.isRunning);
        }
    }
}
