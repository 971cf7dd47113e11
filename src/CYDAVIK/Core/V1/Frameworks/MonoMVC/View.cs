/*
 * Plays queued packs of output commands over time, one pack after another and, within a pack, one
 * tick after another. Packs arrive through AddCommandListToPlayQueue, and Update drives playback
 * each frame by comparing Time.time with m_timeForNextTick. Every played tick pushes that time
 * forward by GetT() or by the longest duration its commands return, whichever is later. When the
 * last pack has played out and its wait has passed, the current controller is told once through
 * OnLastVisualEffectPlayed. Awake publishes the instance that commands are invoked with and
 * registers it with the Facade.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    /*
        View is a low level input-output tranlate circuit.
        View recieve only OutputCommand. 
        Then sort this command by sending tick.
        View play the command by time scale.
    */
    public class View : MonoBehaviour
    {
        #region SingletonEngine
        public static View instance { get; private set; }

        private void Awake()
        {
            instance = this;
            Facade.instance.SetNewView(this);
        }
        #endregion
     
        /// <summary>
        /// Minimum gap in seconds between two ticks of a pack, kept even for tick numbers that have
        /// no commands.
        /// </summary>
        float m_T = 0.1f;

        public float GetT()
        {
            return m_T;
        }

        #region QueueCommandPlaingSystem
        List<OutputCommand> m_currentPack;
        int m_currentTick;
        /// <summary>
        /// Packs wait here in arrival order; index 0 is the one played next.
        /// </summary>
        List<List<OutputCommand>> m_queueForOutputCommandPack = new List<List<OutputCommand>>();
        
        float m_timeForNextTick = 0.1f;

        /// <summary>
        /// Set once the final tick of the final queued pack has played; together with
        /// m_requestWasSent it makes the end notification fire only once per run of packs.
        /// </summary>
        bool m_isStartPlayLastCommand = false;
        bool m_requestWasSent = true;

        public void AddCommandListToPlayQueue(List<OutputCommand> outputCommandList)
        {
            // A reset command anywhere in the list discards all queued and playing packs before
            // the list itself is handled, so the list that carries it starts playback afresh.
            if (IsListContainerReset(outputCommandList))
            {
                ResetCommandList();
            }

            // Nothing is queued in this case, and m_requestWasSent is left as it was.
            if (outputCommandList == null || outputCommandList.Count == 0)//it mean wait for input
            {
                m_waitForInputMode = true;
                return;
            }

            m_waitForInputMode = false;
            // Clearing the flag re-arms the one-time end notification for this new run.
            m_requestWasSent = false;
            m_queueForOutputCommandPack.Add(outputCommandList);
        }

        private bool IsListContainerReset(List<OutputCommand> outputCommandList)
        {
            if (outputCommandList == null)
            {
                return false;
            }
            foreach (var command in outputCommandList)
            {
                if (command as ResetCommandQueueOC != null)
                {
                    return true;
                }
            }
            return false;
        }

        private void ResetCommandList()
        {
            m_queueForOutputCommandPack = new List<List<OutputCommand>>();
            m_currentPack = null;
            // Setting the tick time to now lets the next pack start on a later frame without
            // waiting out the effects that were cut off.
            m_timeForNextTick = Time.time;
            m_currentTick = 0;
            m_waitForInputMode = false;
            m_requestWasSent = false;
        }

        void Update()
        {
            // When IsNeedPlayNextTick finds the pack empty it sets it to null and returns false,
            // so the else branch can start the next pack in that same frame.
            if (IsNeedPlayNextTick())
            {
                m_currentTick++;
                PlayTickInCurrentCommandPack();
            }
            else if (m_currentPack == null && IsNeedPlayNextCommand())
            {
                PlayNextCommandPack();
            }

            // The pack is only set to null on a frame after its last tick, so this notification
            // comes at least one frame after that tick, and not before its longest effect has
            // ended.
            if ( m_isStartPlayLastCommand && !m_requestWasSent && m_currentPack == null && Time.time > m_timeForNextTick)
            {
                m_isStartPlayLastCommand = false;
                m_requestWasSent = true;
                Facade.instance.currentController.OnLastVisualEffectPlayed();
            }
        }

        private bool IsNeedPlayNextTick()
        {
            if (m_currentPack == null)
            {
                return false;
            }
            if (m_currentPack.Count == 0)
            {
                m_currentPack = null;
                return false;
            }
            if (Time.time > m_timeForNextTick)
            {
                return true;
            }
            return false;
        }

        private void PlayTickInCurrentCommandPack()
        {
            PlayAllCommandsByTickNumber(m_currentTick);
            // Commands are removed after playing, so the pack empties once every tick number in it
            // has been reached. The counter rises by one per step, so a pack with commands at
            // ticks 0 and 3 also waits through ticks 1 and 2.
            RemoveAllCommandByTickNumber(m_currentTick);
            if (m_currentPack.Count == 0 && m_queueForOutputCommandPack.Count == 0)
            {
                m_isStartPlayLastCommand = true;
            }
        }

        private void RemoveAllCommandByTickNumber(int tick)
        {
            for (int i = m_currentPack.Count - 1; i >= 0; i--)
            {
                if (m_currentPack[i].tick == tick)
                {
                    m_currentPack.RemoveAt(i);
                }
            }
        }

        private void PlayAllCommandsByTickNumber(int tick)
        {
            // Example: with GetT() at 0.1 and the time at 10, commands of this tick returning 0.5
            // and 0.2 set the next tick to 10.5; a tick with no commands sets it to 10.1.
            m_timeForNextTick = Time.time + GetT();
            for (int i = 0; i < m_currentPack.Count; i++)
            {
                if (m_currentPack[i].tick == tick)
                {
                    float visualEffectTime = Time.time +  m_currentPack[i].Invoke(View.instance);
                    if (visualEffectTime > m_timeForNextTick)
                    {
                        m_timeForNextTick = visualEffectTime;
                    }
                }
            }
        }

        private bool IsNeedPlayNextCommand()
        {
            if (m_queueForOutputCommandPack == null || m_queueForOutputCommandPack.Count == 0)
            {
                return false;
            }
            if (m_currentPack == null && Time.time > m_timeForNextTick)
            {   
                return true;
            }
            return false;
        }

        private void PlayNextCommandPack()
        {
            if (m_queueForOutputCommandPack == null || m_queueForOutputCommandPack.Count == 0)
            {
                Debug.LogError("Unexpected pooint detected. try Play next command but is it is null. may be you add empty OC list?");
                return;
            }
            m_timeForNextTick = Time.time + GetT();

            m_currentPack = m_queueForOutputCommandPack[0];
            m_queueForOutputCommandPack.RemoveAt(0);
            // A new pack starts at tick 0, and that tick is played right away instead of on the
            // next frame.
            m_currentTick = 0;
            PlayTickInCurrentCommandPack();
        }

        public bool IsCommandQueueEmptyAndLastCommandFinishPlay()
        {
            // Checks only the queue and the timer; a pack still being played is not consulted.
            return m_queueForOutputCommandPack.Count == 0 && Time.time > m_timeForNextTick;
        }
        #endregion

        #region InputSystem
        protected bool m_waitForInputMode;
        #endregion
    }
}
