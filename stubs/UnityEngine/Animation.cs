// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Plays clips by name. Nothing moves here: a played state runs its time on the frame loop until
    /// its clip's length has passed (or until Stop for looping modes), and fires the clip's events
    /// on the GameObject's scripts.
    /// </summary>
    public sealed class Animation : Behaviour, IEnumerable
    {
        #region Fields
        private AnimationClip m_Clip;
        private WrapMode m_WrapMode = WrapMode.Default;
        private List<AnimationState> m_States = new List<AnimationState>();
        #endregion

        #region Properties
        /// <summary>
        /// The default clip, played by Play().
        /// </summary>
        public AnimationClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        /// <summary>
        /// Default wrap mode of the states (Default plays once).
        /// </summary>
        public WrapMode wrapMode
        {
            get { return m_WrapMode == WrapMode.Default ? WrapMode.Once : m_WrapMode; }
            set { m_WrapMode = value; }
        }

        /// <summary>
        /// True while any state plays.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                foreach (AnimationState state in m_States)
                {
                    if (state.IsPlaying)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The state of the clip added under the name, or null.
        /// </summary>
        public AnimationState this[string name]
        {
            get { return FindState(name); }
        }
        #endregion

        #region Clips
        /// <summary>
        /// Adds a clip under a name.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null)
            {
                return;
            }
            AnimationState existing = FindState(newName);
            if (existing != null)
            {
                m_States.Remove(existing);
            }
            m_States.Add(new AnimationState(this, clip, newName));
        }

        /// <summary>
        /// The clip added under the name, or null.
        /// </summary>
        public AnimationClip GetClip(string name)
        {
            AnimationState state = FindState(name);
            return state == null ? null : state.clip;
        }

        /// <summary>
        /// Enumerates the states.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new List<AnimationState>(m_States).GetEnumerator();
        }

        private AnimationState FindState(string name)
        {
            foreach (AnimationState state in m_States)
            {
                if (state.name == name)
                {
                    return state;
                }
            }
            if (m_Clip != null && m_Clip.name == name)
            {
                AnimationState state = new AnimationState(this, m_Clip, name);
                m_States.Add(state);
                return state;
            }
            return null;
        }
        #endregion

        #region Playing
        /// <summary>
        /// Plays the default clip; false when there is none.
        /// </summary>
        public bool Play()
        {
            return m_Clip != null && Play(m_Clip.name);
        }

        /// <summary>
        /// Plays the named clip, stopping the others; false when there is no such clip.
        /// </summary>
        public bool Play(string animation)
        {
            AnimationState target = FindState(animation);
            if (target == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            if (Owner == null || !Owner.activeInHierarchy)
            {
                return false;
            }
            foreach (AnimationState state in m_States)
            {
                if (state != target && state.IsPlaying)
                {
                    state.Stop();
                }
            }
            target.Start();
            return true;
        }

        /// <summary>
        /// Plays the named clip (there is no blending here).
        /// </summary>
        public void CrossFade(string animation)
        {
            Play(animation);
        }

        /// <summary>
        /// Stops and rewinds every state.
        /// </summary>
        public void Stop()
        {
            foreach (AnimationState state in m_States)
            {
                state.Stop();
            }
        }

        /// <summary>
        /// Stops and rewinds the named state.
        /// </summary>
        public void Stop(string name)
        {
            AnimationState state = FindState(name);
            if (state != null)
            {
                state.Stop();
            }
        }

        /// <summary>
        /// True while the named state plays.
        /// </summary>
        public bool IsPlaying(string name)
        {
            AnimationState state = FindState(name);
            return state != null && state.IsPlaying;
        }
        #endregion

        #region Engine hooks
        /// <summary>
        /// Moves the playing states by one frame (called by the frame loop).
        /// </summary>
        internal void Tick(float deltaTime)
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            foreach (AnimationState state in m_States.ToArray())
            {
                state.Advance(deltaTime);
            }
        }

        /// <summary>
        /// Calls an event's method on the GameObject's scripts, passing the event itself or its
        /// parameter of the type the method takes.
        /// </summary>
        internal void SendEvent(AnimationState state, AnimationEvent evt)
        {
            if (Owner == null || string.IsNullOrEmpty(evt.functionName))
            {
                return;
            }
            foreach (Component component in Owner.Components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour.IsDestroyed)
                {
                    continue;
                }
                MethodInfo method = MessageCache.Find(behaviour.GetType(), evt.functionName, 1);
                if (method != null)
                {
                    System.Type parameter = method.GetParameters()[0].ParameterType;
                    object argument = evt;
                    if (parameter == typeof(int))
                    {
                        argument = evt.intParameter;
                    }
                    else if (parameter == typeof(float))
                    {
                        argument = evt.floatParameter;
                    }
                    else if (parameter == typeof(string))
                    {
                        argument = evt.stringParameter;
                    }
                    MessageCache.Call(behaviour, method, new object[] { argument });
                    continue;
                }
                method = MessageCache.Find(behaviour.GetType(), evt.functionName, 0);
                if (method != null)
                {
                    MessageCache.Call(behaviour, method, null);
                }
            }
        }
        #endregion
    }
}
