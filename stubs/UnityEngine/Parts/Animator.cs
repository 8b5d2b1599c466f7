// Stand-in for UnityEngine's Animator, AnimatorStateInfo, StateMachineBehaviour and ScriptableObject (one timed state per animator, started on enable or by a trigger).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Minimal animator: enabling adds it to a shared running list, its one state starts at once or
    /// on its trigger, and TickAll adds scaled time and tells the behaviours when it ends.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type);
    }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        static readonly List<Animator> running = new List<Animator>();

        // Stand-in: seconds of scaled time the current state lasts (0 = endless), and the behaviours told when it ends.
        public float stateLength;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        // Stand-in: the trigger that starts the state; empty, it starts when the animator is enabled.
        public string stateTrigger = "";

        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        float stateTime;
        bool exited;

        public void SetTrigger(string name)
        {
            parameters[name] = true;
            if (name == stateTrigger && running.Contains(this)) StartState();
        }
        public void ResetTrigger(string name) => parameters[name] = false;
        public bool GetTrigger(string name) => GetBool(name);
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;

        internal override void EngineEnable()
        {
            running.Add(this);
            exited = true;
            if (string.IsNullOrEmpty(stateTrigger)) StartState();
        }

        void StartState()
        {
            stateTime = 0f;
            exited = false;
            // Behaviours get an empty AnimatorStateInfo and layer 0, not the state details Unity
            // passes.
            foreach (var behaviour in behaviours.ToArray())
                behaviour.OnStateEnter(this, default, 0);
        }

        internal override void EngineDisable() => running.Remove(this);

        internal static void TickAll()
        {
            foreach (var animator in running.ToArray())
            {
                if (animator.exited || animator.stateLength <= 0f || !running.Contains(animator)) continue;
                animator.stateTime += Time.deltaTime;
                if (animator.stateTime < animator.stateLength) continue;
                animator.exited = true;
                foreach (var behaviour in animator.behaviours.ToArray())
                    behaviour.OnStateExit(animator, default, 0);
            }
        }
    }
}
