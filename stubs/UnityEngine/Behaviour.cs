// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// A component that can be enabled and disabled.
    /// </summary>
    public class Behaviour : Component
    {
        #region Fields
        private bool m_Enabled = true;
        #endregion

        #region Properties
        /// <summary>
        /// Enabled behaviours are updated; switching the flag on an active GameObject runs OnEnable/OnDisable.
        /// </summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                OnEnabledChanged();
            }
        }

        /// <summary>
        /// True when the behaviour is enabled and its GameObject is active in the hierarchy.
        /// </summary>
        public bool isActiveAndEnabled
        {
            get { return m_Enabled && Owner != null && Owner.activeInHierarchy; }
        }
        #endregion

        #region Engine hooks
        /// <summary>
        /// Reacts to a change of the enabled flag; MonoBehaviour runs its messages here.
        /// </summary>
        internal virtual void OnEnabledChanged()
        {
        }
        #endregion
    }
}
