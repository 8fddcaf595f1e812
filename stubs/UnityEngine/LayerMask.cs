// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
namespace UnityEngine
{
    /// <summary>
    /// Layers by name. The engine's built-in layers are known: Default 0, TransparentFX 1,
    /// Ignore Raycast 2, Water 4, UI 5; other names give -1, as an unknown layer does.
    /// </summary>
    public struct LayerMask
    {
        #region Methods
        /// <summary>
        /// The index of the named layer, or -1.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default":
                    return 0;
                case "TransparentFX":
                    return 1;
                case "Ignore Raycast":
                    return 2;
                case "Water":
                    return 4;
                case "UI":
                    return 5;
                default:
                    return -1;
            }
        }
        #endregion
    }
}
