// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of the game's scripts: message methods found by name (Awake, OnEnable, Start, Update,
    /// LateUpdate, OnDisable, OnDestroy, OnApplicationPause), coroutines and delayed calls, run by
    /// the frame loop (EngineLoop).
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        #region Fields
        [NonCopied] private bool m_Awoken;
        [NonCopied] private bool m_OnEnableCalled;
        [NonCopied] private bool m_Started;
        [NonCopied] private bool m_DestroyCalled;
        #endregion

        #region Properties
        /// <summary>
        /// True once Awake ran.
        /// </summary>
        internal bool IsAwoken
        {
            get { return m_Awoken; }
        }

        /// <summary>
        /// True once Start ran.
        /// </summary>
        internal bool IsStarted
        {
            get { return m_Started; }
        }

        /// <summary>
        /// True when the script should get Update: started, enabled and active.
        /// </summary>
        internal bool IsUpdatable
        {
            get { return !IsDestroyed && m_Started && enabled && Owner != null && Owner.activeInHierarchy; }
        }
        #endregion

        #region Coroutines
        /// <summary>
        /// Starts a coroutine: it runs at once up to its first yield, then on the frame loop. Returns
        /// null (with an error logged) when the GameObject is inactive.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                throw new System.NullReferenceException("routine is null");
            }
            if (IsDestroyed || Owner == null || !Owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            EngineLoop.RegisterCoroutine(coroutine);
            coroutine.Step();
            return coroutine;
        }

        /// <summary>
        /// Stops a coroutine started by this script.
        /// </summary>
        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.Owner == this)
            {
                routine.Stop();
            }
        }

        /// <summary>
        /// Stops the coroutine of this script that runs the given enumerator.
        /// </summary>
        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return;
            }
            foreach (Coroutine coroutine in EngineLoop.CoroutinesOf(this))
            {
                if (coroutine.Routine == routine)
                {
                    coroutine.Stop();
                }
            }
        }

        /// <summary>
        /// Stops every coroutine of this script.
        /// </summary>
        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in EngineLoop.CoroutinesOf(this))
            {
                coroutine.Stop();
            }
        }
        #endregion

        #region Invoke
        /// <summary>
        /// Calls the named method of this script after time seconds of game time.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            EngineLoop.RegisterInvoke(new InvokeEntry(this, methodName, time, -1.0f));
        }

        /// <summary>
        /// Calls the named method after time seconds, then every repeatRate seconds.
        /// </summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            EngineLoop.RegisterInvoke(new InvokeEntry(this, methodName, time, repeatRate));
        }

        /// <summary>
        /// Cancels every pending Invoke of this script.
        /// </summary>
        public void CancelInvoke()
        {
            EngineLoop.CancelInvokes(this, null);
        }

        /// <summary>
        /// Cancels the pending Invokes of the named method.
        /// </summary>
        public void CancelInvoke(string methodName)
        {
            EngineLoop.CancelInvokes(this, methodName);
        }

        /// <summary>
        /// True when an Invoke of this script is pending.
        /// </summary>
        public bool IsInvoking()
        {
            return EngineLoop.HasInvoke(this, null);
        }

        /// <summary>
        /// True when an Invoke of the named method is pending.
        /// </summary>
        public bool IsInvoking(string methodName)
        {
            return EngineLoop.HasInvoke(this, methodName);
        }
        #endregion

        #region Life cycle
        /// <summary>
        /// First activation runs Awake; an enabled script then gets OnEnable.
        /// </summary>
        internal override void OnHierarchyActivated()
        {
            if (!m_Awoken)
            {
                m_Awoken = true;
                MessageCache.Send(this, "Awake");
                if (IsDestroyed || Owner == null || !Owner.activeInHierarchy)
                {
                    return;
                }
            }
            if (enabled && !m_OnEnableCalled && Owner.activeInHierarchy)
            {
                m_OnEnableCalled = true;
                MessageCache.Send(this, "OnEnable");
            }
        }

        /// <summary>
        /// Deactivation runs OnDisable on an enabled script and stops its coroutines.
        /// </summary>
        internal override void OnHierarchyDeactivated()
        {
            if (m_OnEnableCalled)
            {
                m_OnEnableCalled = false;
                MessageCache.Send(this, "OnDisable");
            }
            StopAllCoroutines();
        }

        /// <summary>
        /// Switching enabled on an active GameObject runs OnEnable or OnDisable.
        /// </summary>
        internal override void OnEnabledChanged()
        {
            if (Owner == null || IsDestroyed)
            {
                return;
            }
            if (enabled)
            {
                if (Owner.activeInHierarchy)
                {
                    OnHierarchyActivated();
                }
            }
            else if (m_OnEnableCalled)
            {
                m_OnEnableCalled = false;
                MessageCache.Send(this, "OnDisable");
            }
        }

        /// <summary>
        /// OnDestroy runs once, and only for a script that was awoken.
        /// </summary>
        internal override void RunDestroyCallback()
        {
            if (m_Awoken && !m_DestroyCalled)
            {
                m_DestroyCalled = true;
                MessageCache.Send(this, "OnDestroy");
            }
        }

        /// <summary>
        /// Stops coroutines and Invokes of a destroyed script.
        /// </summary>
        internal override void ReleaseForDestroy()
        {
            StopAllCoroutines();
            EngineLoop.CancelInvokes(this, null);
            base.ReleaseForDestroy();
        }

        /// <summary>
        /// Runs Start once, for an awoken, enabled and active script.
        /// </summary>
        internal void RunStartIfDue()
        {
            if (m_Started || !m_Awoken || IsDestroyed || !enabled || Owner == null || !Owner.activeInHierarchy)
            {
                return;
            }
            m_Started = true;
            MessageCache.Send(this, "Start");
        }
        #endregion
    }
}
