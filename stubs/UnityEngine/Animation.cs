// Stand-in for UnityEngine.Animator, RuntimeAnimatorController, AnimationClip, Motion and StateMachineBehaviour.
// Nothing animates: the animator keeps the state played and its parameters; the controller holds the clips the
// host gives it (none by default).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Motion : Object
    {
    }

    public sealed class AnimationClip : Motion
    {
        // Stand-in only: a clip of that name and length in seconds.
        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public class RuntimeAnimatorController : Object
    {
        // Settable on the stand-in so the host can give clips.
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];

        // Stand-in only.
        public void AddClip(string name, float length)
        {
            var clips = new List<AnimationClip>(animationClips) { new AnimationClip(name, length) };
            animationClips = clips.ToArray();
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly List<StateMachineBehaviour> stateBehaviours = new List<StateMachineBehaviour>();
        RuntimeAnimatorController controller = new RuntimeAnimatorController();

        // Stand-in only: the state last given to Play or CrossFade ("" before any).
        public string currentState = "";

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set => controller = value ?? new RuntimeAnimatorController();
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => currentState = stateName;
        public void CrossFade(string stateName, float transitionDuration) => currentState = stateName;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        // A trigger stays set (no state machine consumes it); GetBool reads it.
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;

        // Stand-in only: attaches a state machine behaviour; it is told OnStateMachineEnter whenever the animator
        // is enabled (at once if it already is).
        public void AddBehaviour(StateMachineBehaviour behaviour)
        {
            stateBehaviours.Add(behaviour);
            if (enabledSent) behaviour.OnStateMachineEnter(this, 0);
        }

        internal override void EngineEnable()
        {
            foreach (var b in stateBehaviours.ToArray())
            {
                try
                {
                    b.OnStateMachineEnter(this, 0);
                }
                catch (System.Exception e)
                {
                    Engine.Error(e);
                }
            }
        }
    }
}
