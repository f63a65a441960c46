// Stand-in for Unity's animation: parameters, layer weights and a plain line of states.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    // Built by the host: layer names, and states in order.
    public class RuntimeAnimatorController : Object {
        public string[] layers = { "Base Layer" };
        public readonly List<State> states = new List<State>();

        // A state lasts length seconds; its trigger moves on to the next state.
        public class State {
            public string name, trigger;
            public float length;
            public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        }
    }

    public class Animator : Behaviour {
        public float speed = 1;
        RuntimeAnimatorController controller;
        int state = -1;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<int, float> weights = new Dictionary<int, float>();

        // Another controller enters its first state.
        public RuntimeAnimatorController runtimeAnimatorController {
            get { return controller; }
            set {
                if (value == controller) return;
                controller = value;
                state = -1;
                if (value != null && value.states.Count > 0) Enter(0);
            }
        }

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object value) ? (float)value : 0; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object value) && (bool)value; }

        public void SetTrigger(string name) {
            if (state >= 0 && controller.states[state].trigger == name && state + 1 < controller.states.Count)
                Enter(state + 1);
        }

        public int GetLayerIndex(string layerName) {
            return controller == null ? -1 : Array.IndexOf(controller.layers, layerName);
        }

        public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { return weights.TryGetValue(layerIndex, out float weight) ? weight : layerIndex == 0 ? 1 : 0; }

        internal override void Copied() {
            parameters = new Dictionary<string, object>(parameters);
            weights = new Dictionary<int, float>(weights);
        }

        void Enter(int index) {
            state = index;
            Notify("OnStateEnter");
        }

        // The current state's behaviours, by name; an IEnumerator runs as a coroutine.
        void Notify(string callback) {
            AnimatorStateInfo info = new AnimatorStateInfo { length = controller.states[state].length };
            foreach (StateMachineBehaviour behaviour in controller.states[state].behaviours.ToArray())
                Engine.Call(behaviour, callback, this, new object[] { this, info, 0 });
        }

        // Each frame, while speed is not 0.
        internal static void UpdateStates() {
            foreach (Animator animator in FindObjectsOfType<Animator>())
                if (animator.enabled && animator.speed != 0 && animator.state >= 0)
                    animator.Notify("OnStateUpdate");
        }
    }

    public struct AnimatorStateInfo {
        public float length;
    }

    public class StateMachineBehaviour : Object {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
