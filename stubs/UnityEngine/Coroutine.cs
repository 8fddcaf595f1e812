// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A running coroutine. It can be yielded by another coroutine to wait for its end.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        #region Types
        private enum eWait
        {
            None,
            NextFrame,
            Seconds,
            EndOfFrame,
            Coroutine,
            Operation
        }
        #endregion

        #region Fields
        private readonly MonoBehaviour m_Owner;
        private readonly IEnumerator m_Routine;
        private bool m_Done;
        private eWait m_Wait = eWait.None;
        private int m_ResumeFrame;
        private double m_ResumeTime;
        private Coroutine m_WaitedCoroutine;
        private AsyncOperation m_WaitedOperation;
        private List<Coroutine> m_Waiters;
        #endregion

        #region Constructors
        /// <summary>
        /// Wraps an enumerator run for a script.
        /// </summary>
        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }
        #endregion

        #region Properties
        /// <summary>
        /// The script that runs the coroutine.
        /// </summary>
        internal MonoBehaviour Owner
        {
            get { return m_Owner; }
        }

        /// <summary>
        /// The enumerator the coroutine runs.
        /// </summary>
        internal IEnumerator Routine
        {
            get { return m_Routine; }
        }

        /// <summary>
        /// True when the enumerator finished or the coroutine was stopped.
        /// </summary>
        internal bool IsDone
        {
            get { return m_Done; }
        }
        #endregion

        #region Running
        /// <summary>
        /// Stops the coroutine, and the nested one it waits for.
        /// </summary>
        internal void Stop()
        {
            if (m_Done)
            {
                return;
            }
            m_Done = true;
            if (m_Wait == eWait.Coroutine && m_WaitedCoroutine != null && m_WaitedCoroutine.m_Owner == m_Owner)
            {
                m_WaitedCoroutine.Stop();
            }
        }

        /// <summary>
        /// True when the coroutine may go on in the given phase of the current frame.
        /// </summary>
        internal bool IsReady(bool endOfFramePhase)
        {
            if (m_Done)
            {
                return false;
            }
            switch (m_Wait)
            {
                case eWait.EndOfFrame:
                    return endOfFramePhase && Time.frameCount >= m_ResumeFrame;
                case eWait.NextFrame:
                    return !endOfFramePhase && Time.frameCount >= m_ResumeFrame;
                case eWait.Seconds:
                    return !endOfFramePhase && Time.frameCount >= m_ResumeFrame && EngineLoop.GameTime + 1e-6 >= m_ResumeTime;
                case eWait.Coroutine:
                    return !endOfFramePhase && (m_WaitedCoroutine == null || m_WaitedCoroutine.m_Done);
                case eWait.Operation:
                    return !endOfFramePhase && (m_WaitedOperation == null || m_WaitedOperation.isDone);
                default:
                    return !endOfFramePhase;
            }
        }

        /// <summary>
        /// Runs the enumerator up to its next yield and records what it waits for.
        /// </summary>
        internal void Step()
        {
            if (m_Done)
            {
                return;
            }
            if (m_Owner == null || m_Owner.Owner == null || !m_Owner.Owner.activeInHierarchy)
            {
                m_Done = true;
                return;
            }
            bool more;
            try
            {
                more = m_Routine.MoveNext();
            }
            catch (Exception exception)
            {
                EngineLoop.ReportException(exception, m_Owner);
                Finish();
                return;
            }
            if (!more || m_Done)
            {
                Finish();
                return;
            }
            object current = m_Routine.Current;
            m_WaitedCoroutine = null;
            m_WaitedOperation = null;
            if (current == null)
            {
                m_Wait = eWait.NextFrame;
                m_ResumeFrame = Time.frameCount + 1;
            }
            else if (current is WaitForSeconds)
            {
                m_Wait = eWait.Seconds;
                m_ResumeFrame = Time.frameCount + 1;
                m_ResumeTime = EngineLoop.GameTime + ((WaitForSeconds)current).Seconds;
            }
            else if (current is WaitForEndOfFrame)
            {
                m_Wait = eWait.EndOfFrame;
                m_ResumeFrame = EngineLoop.IsBeforeEndOfFrame ? Time.frameCount : Time.frameCount + 1;
            }
            else if (current is Coroutine)
            {
                m_Wait = eWait.Coroutine;
                m_WaitedCoroutine = (Coroutine)current;
                m_WaitedCoroutine.AddWaiter(this);
            }
            else if (current is AsyncOperation)
            {
                m_Wait = eWait.Operation;
                m_WaitedOperation = (AsyncOperation)current;
            }
            else if (current is IEnumerator)
            {
                m_Wait = eWait.Coroutine;
                m_WaitedCoroutine = m_Owner.StartCoroutine((IEnumerator)current);
                if (m_WaitedCoroutine != null)
                {
                    m_WaitedCoroutine.AddWaiter(this);
                }
            }
            else
            {
                m_Wait = eWait.NextFrame;
                m_ResumeFrame = Time.frameCount + 1;
            }
        }

        /// <summary>
        /// Registers a coroutine that waits for this one; it resumes as soon as this one ends.
        /// </summary>
        private void AddWaiter(Coroutine waiter)
        {
            if (m_Waiters == null)
            {
                m_Waiters = new List<Coroutine>();
            }
            m_Waiters.Add(waiter);
        }

        /// <summary>
        /// Ends the coroutine and resumes, in the same frame, the coroutines waiting for it.
        /// </summary>
        private void Finish()
        {
            m_Done = true;
            if (m_Waiters == null)
            {
                return;
            }
            List<Coroutine> waiters = m_Waiters;
            m_Waiters = null;
            foreach (Coroutine waiter in waiters)
            {
                if (!waiter.m_Done && waiter.m_Wait == eWait.Coroutine && waiter.m_WaitedCoroutine == this)
                {
                    waiter.Step();
                }
            }
        }
        #endregion
    }
}
