// Stand-in for Unity: Animator without clips. It records its parameters; an event table (AddEvent) stands in for clips' events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [Serializable] class AnimEvent { public string trigger, method; public float delay; public GameObject receiver; public int? value; }
        [SerializeField] List<AnimEvent> m_Events = new List<AnimEvent>();
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();

        // Every trigger set (SetTrigger) and state played (Play), oldest first.
        public readonly List<string> Triggers = new List<string>();

        // After SetTrigger(trigger), SetBool(trigger, true) (from false) or Play(trigger), once `delay` seconds of game time
        // have passed, the animator's GameObject (or the receiver the host names) gets SendMessage(method[, value]) if the animator's is still there and active.
        public void AddEvent(string trigger, string method, float delay = 0f, GameObject receiver = null, int? value = null) =>
            m_Events.Add(new AnimEvent { trigger = trigger, method = method, delay = delay, receiver = receiver, value = value });

        public void SetTrigger(string name) { Triggers.Add(name); Fire(name); }
        public void ResetTrigger(string name) { }
        public void Play(string stateName) { Triggers.Add(stateName); Fire(stateName); }
        public void SetBool(string name, bool value)
        {
            bool was = m_Bools.TryGetValue(name, out var b) && b;
            m_Bools[name] = value;
            if (value && !was) Fire(name);
        }

        // Back to the default state: parameters cleared, pending events dropped.
        public void Rebind()
        {
            m_Bools.Clear();
            Engine.timers.RemoveAll(t => ReferenceEquals(t.owner, this));
        }

        void Fire(string name)
        {
            foreach (var e in m_Events)
                if (e.trigger == name)
                {
                    AnimEvent ev = e;
                    Engine.timers.Add(new Engine.Timer(Time.time + e.delay, this, () => { if (gameObject.activeInHierarchy) (ev.receiver ?? gameObject).SendMessage(ev.method, ev.value); }));
                }
        }
    }
}
