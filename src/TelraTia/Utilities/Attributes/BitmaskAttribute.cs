namespace TelraTia.Utilities.Attributes
{
    /// <summary>
    /// Definition of the BitmaskAttribute, used for exposed Enums in the inspector
    /// </summary>
    public class BitmaskAttribute : UnityEngine.PropertyAttribute
    {

        private System.Type m_PropertyType;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="type">Type of the variable</param>
        public BitmaskAttribute(System.Type type)
        {
            m_PropertyType = type;
        }

        /// <summary>
        /// Gets the type of the variable
        /// </summary>
        public System.Type PropertyType
        {
            get { return m_PropertyType; }
        }
    }
}
