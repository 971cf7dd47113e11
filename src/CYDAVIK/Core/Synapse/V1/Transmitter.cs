/*
 * The Synapse bus. Send hands a command at once to every live, active component that implements
 * ISynapseListener<T> for the command's runtime type, including components added at runtime and the
 * sender itself; a command sent from a handler waits until the command being handled has reached all
 * its listeners. Nothing registers with it: listeners are found among the scene's components on each
 * delivery. The instance is the first Transmitter awakened (PersistentManager requires one); if none
 * exists yet, one is made and kept across scene loads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace CYDAVIK.Core.Synapse.V1
{
    public class Transmitter : MonoBehaviour
    {
        private static Transmitter m_instance;
        private static readonly Dictionary<Type, KeyValuePair<Type, MethodInfo>> m_handlers = new Dictionary<Type, KeyValuePair<Type, MethodInfo>>();

        /// <summary>
        /// The commands sent while one is being delivered: they follow, in the order sent, once that
        /// one has reached all its listeners.
        /// </summary>
        private static List<SynapseCommand> m_sentDuringDelivery;

        public static Transmitter instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = FindObjectOfType<Transmitter>();
                    if (m_instance == null)
                    {
                        GameObject holder = new GameObject("Transmitter");
                        DontDestroyOnLoad(holder);
                        m_instance = holder.AddComponent<Transmitter>();
                    }
                }
                return m_instance;
            }
        }

        private void Awake()
        {
            if (m_instance == null)
            {
                m_instance = this;
            }
        }

        /// <summary>
        /// Delivers the command to every listener of its runtime type, in scene order.
        /// </summary>
        public void Send<T>(T command) where T : SynapseCommand
        {
            if (command == null)
            {
                return;
            }
            if (m_sentDuringDelivery != null)
            {
                m_sentDuringDelivery.Add(command);
                return;
            }
            Deliver(command);
        }

        private static void Deliver(SynapseCommand command)
        {
            List<SynapseCommand> sent = new List<SynapseCommand>();
            m_sentDuringDelivery = sent;
            try
            {
                HandOut(command);
            }
            finally
            {
                m_sentDuringDelivery = null;
            }
            foreach (SynapseCommand next in sent)
            {
                Deliver(next);
            }
        }

        private static void HandOut(SynapseCommand command)
        {
            KeyValuePair<Type, MethodInfo> handler = HandlerFor(command.GetType());
            List<MonoBehaviour> listeners = new List<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
            {
                if (behaviour.enabled && handler.Key.IsInstanceOfType(behaviour))
                {
                    listeners.Add(behaviour);
                }
            }
            foreach (MonoBehaviour listener in listeners)
            {
                if (listener == null || !listener.enabled || !listener.gameObject.activeInHierarchy)
                {
                    continue;
                }
                try
                {
                    handler.Value.Invoke(listener, new object[] { command });
                }
                catch (TargetInvocationException exception)
                {
                    ExceptionDispatchInfo.Capture(exception.InnerException ?? exception).Throw();
                }
            }
        }

        private static KeyValuePair<Type, MethodInfo> HandlerFor(Type commandType)
        {
            KeyValuePair<Type, MethodInfo> handler;
            if (!m_handlers.TryGetValue(commandType, out handler))
            {
                Type listenerType = typeof(ISynapseListener<>).MakeGenericType(commandType);
                handler = new KeyValuePair<Type, MethodInfo>(listenerType, listenerType.GetMethod("HandleSC"));
                m_handlers[commandType] = handler;
            }
            return handler;
        }
    }
}
