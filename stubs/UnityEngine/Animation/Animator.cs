// Stand-in for Unity's Animator, RuntimeAnimatorController and AnimatorOverrideController (not Unity's code): the
// Animator keeps its parameters and runs no state machine; a trigger, a bool turned on or a state played sends the
// events the scene stand-in gave for that name (UnityStandIn.AnimationEvents) after their delays in game time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityStandIn;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal List<AnimationClip> m_clips = new List<AnimationClip>();
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> m_overrides = new Dictionary<string, AnimationClip>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>The clip replacing the controller's clip of that name (the original clip when none is set).</summary>
        public AnimationClip this[string name]
        {
            get
            {
                AnimationClip c;
                if (m_overrides.TryGetValue(name, out c)) return c;
                return runtimeAnimatorController != null ? runtimeAnimatorController.m_clips.FirstOrDefault(x => x.name == name) : null;
            }
            set { m_overrides[name] = value; }
        }
    }

    public class Animator : Behaviour
    {
        [Serializable]
        internal sealed class Parameter { public string name; public float value; }

        readonly List<Parameter> m_parameters = new List<Parameter>();
        internal readonly List<StandInAnimationEvent> m_standInEvents = new List<StandInAnimationEvent>();
        int m_generation;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

        Parameter Param(string name)
        {
            Parameter p = m_parameters.Find(x => x.name == name);
            if (p == null) m_parameters.Add(p = new Parameter { name = name });
            return p;
        }

        public void SetTrigger(string name) { Param(name); Enter(name); }

        public void SetBool(string name, bool value)
        {
            Parameter p = Param(name);
            bool was = p.value != 0f;
            p.value = value ? 1f : 0f;
            if (value && !was) Enter(name);
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime) { Enter(stateName); }

        // The state the name leads to starts: its stand-in events are sent while the Animator stays enabled and active.
        void Enter(string name)
        {
            if (!enabled || !gameObject.activeInHierarchy) return;
            int gen = m_generation;
            foreach (StandInAnimationEvent e in m_standInEvents)
                if (e.key == name)
                    Host.After(speed > 0f ? e.delay / speed : e.delay, () =>
                    {
                        if (gen == m_generation && !m_destroyed && enabled && gameObject.activeInHierarchy)
                            gameObject.SendMessage(e.method, SendMessageOptions.DontRequireReceiver);
                    });
        }

        // The entry state plays whenever the Animator is enabled (key ""); disabling it drops what was pending.
        void OnEnable() { Enter(""); }
        void OnDisable() { m_generation++; }
    }

    [Serializable]
    internal sealed class StandInAnimationEvent { public string key, method; public float delay; }
}

namespace UnityStandIn
{
    using UnityEngine;

    /// <summary>The animation events a scene or prefab stand-in gives, since no animation asset is read.</summary>
    public static class AnimationEvents
    {
        /// <summary>When the object's Animator gets the trigger, the bool turned on or the state played named
        /// `triggerOrClip` ("" = its entry state, played on enable), or its legacy Animation plays the clip of that
        /// name, `method` is sent to the object (SendMessage, no receiver required) `delay` seconds of game time
        /// later, if the object is still active. Kept on the component, so Instantiate copies it.</summary>
        public static void Add(GameObject go, string triggerOrClip, string method, float delay)
        {
            var e = new StandInAnimationEvent { key = triggerOrClip ?? "", method = method, delay = delay };
            Animator animator = go.GetComponent<Animator>();
            Animation animation = go.GetComponent<Animation>();
            if (animator == null && animation == null) throw new InvalidOperationException(go.name + " has no Animator or Animation");
            if (animator != null) animator.m_standInEvents.Add(e);
            if (animation != null) animation.m_standInEvents.Add(e);
        }
    }
}
