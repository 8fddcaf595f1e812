// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// A scene load or unload that completes at the start of the next frame. A coroutine can yield it.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        #region Fields
        private bool m_IsDone;
        private readonly Action m_Work;
        #endregion

        #region Constructors
        /// <summary>
        /// An operation that runs the given work when it completes.
        /// </summary>
        internal AsyncOperation(Action work)
        {
            m_Work = work;
        }
        #endregion

        #region Properties
        /// <summary>
        /// True once the operation completed.
        /// </summary>
        public bool isDone
        {
            get { return m_IsDone; }
        }
        #endregion

        #region Engine hooks
        /// <summary>
        /// Runs the work and marks the operation done.
        /// </summary>
        internal void Complete()
        {
            if (m_IsDone)
            {
                return;
            }
            try
            {
                if (m_Work != null)
                {
                    m_Work();
                }
            }
            finally
            {
                m_IsDone = true;
            }
        }
        #endregion
    }
}
