// Stand-in for Unity's animation: parameters and layer weights, kept and read back.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    // Built by the host: layer names.
    public class RuntimeAnimatorController : Object {
        public string[] layers = { "Base Layer" };
    }

    public class Animator : Behaviour {
        public float speed = 1;
        public RuntimeAnimatorController runtimeAnimatorController;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<int, float> weights = new Dictionary<int, float>();

        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetTrigger(string name) { }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object value) ? (float)value : 0; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object value) && (bool)value; }

        public int GetLayerIndex(string layerName) {
            return runtimeAnimatorController == null ? -1 : Array.IndexOf(runtimeAnimatorController.layers, layerName);
        }

        public void SetLayerWeight(int layerIndex, float weight) { weights[layerIndex] = weight; }
        public float GetLayerWeight(int layerIndex) { return weights.TryGetValue(layerIndex, out float weight) ? weight : layerIndex == 0 ? 1 : 0; }

        internal override void Copied() {
            parameters = new Dictionary<string, object>(parameters);
            weights = new Dictionary<int, float>(weights);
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
