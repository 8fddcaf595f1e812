using UnityEngine;
using TelraTia.Math;

/// <summary>
/// Dynamic solid mixture is a class that handles any Dynamic Solid Mixtures that both can pour in
/// and also has rotation.
/// </summary>
public class DynamicSolidMixture : DynamicMixture
{
    #region Methods

    #endregion
}
