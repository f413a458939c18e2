// Stand-in for UnityEngine (Unity 5.x): Animator and legacy Animation, which keep state only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // A list rather than a dictionary, so that Instantiate gives each clone its own parameters.
        private struct Parameter
        {
            public string name;
            public float value;
            public AnimatorControllerParameterType type;
        }

        private List<Parameter> mParameters = new List<Parameter>();

        public float speed { get; set; } = 1f;

        private int IndexOf(string name)
        {
            for (int i = 0; i < mParameters.Count; i++)
            {
                if (mParameters[i].name == name)
                {
                    return i;
                }
            }
            return -1;
        }

        private float Get(string name)
        {
            int i = IndexOf(name);
            return i >= 0 ? mParameters[i].value : 0f;
        }

        // The parameters set so far, standing for the controller's own.
        public AnimatorControllerParameter[] parameters
        {
            get { return mParameters.ConvertAll(p => new AnimatorControllerParameter { name = p.name, type = p.type }).ToArray(); }
        }

        /// <summary>
        /// Unlike Unity, which only warns when the controller has no parameter of that name, this
        /// stub adds one on the first Set.
        /// </summary>
        private void Set(string name, float value, AnimatorControllerParameterType type)
        {
            Parameter p = new Parameter { name = name, value = value, type = type };
            int i = IndexOf(name);
            if (i >= 0)
            {
                mParameters[i] = p;
            }
            else
            {
                mParameters.Add(p);
            }
        }

        public void SetBool(string name, bool value) { Set(name, value ? 1f : 0f, AnimatorControllerParameterType.Bool); }
        public bool GetBool(string name) { return Get(name) != 0f; }
        public void SetFloat(string name, float value) { Set(name, value, AnimatorControllerParameterType.Float); }

        // No state machine consumes triggers here, so a trigger stays set until ResetTrigger; GetBool reads it.
        public void SetTrigger(string name) { Set(name, 1f, AnimatorControllerParameterType.Trigger); }
        public void ResetTrigger(string name) { Set(name, 0f, AnimatorControllerParameterType.Trigger); }
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    [Serializable]
    public class AnimationState
    {
        public string name { get; set; }
        public float length { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public bool enabled { get; set; }
    }

    public class Animation : Behaviour
    {
        private List<AnimationState> mStates = new List<AnimationState>();

        // A state is made on first use, since no clips are loaded here.
        public AnimationState this[string name]
        {
            // Unity gives null for a name with no clip; here a new state is always returned.
            get
            {
                foreach (AnimationState state in mStates)
                {
                    if (state.name == name)
                    {
                        return state;
                    }
                }
                AnimationState added = new AnimationState();
                added.name = name;
                mStates.Add(added);
                return added;
            }
        }

        /// <summary>
        /// This stub always returns true and only enables the first state made, advancing no time;
        /// Unity returns false when there is no default clip.
        /// </summary>
        public bool Play()
        {
            if (mStates.Count > 0)
            {
                mStates[0].enabled = true;
            }
            return true;
        }
    }
}
