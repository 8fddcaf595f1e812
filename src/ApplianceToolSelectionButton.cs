/*
 * Button that shows only the visual children whose GameObject name matches the requested one and
 * remembers that name as the appliance. All visuals start hidden on Awake.
 */
using BakingEnums;

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ApplianceToolSelectionButton : UIButton
{
protected string m_ApplianceName = string.Empty;

[SerializeField] private List<GameObject> m_ButtonVisuals = new List<GameObject>();

#region Accessors
public string ApplianceName
{
get
{
return m_ApplianceName;
}
}
#endregion

protected override void Awake()
{
base.Awake();

HideAllVisuals();
}

public virtual void SetVisual(string gameObjectName)
{
m_ApplianceName = gameObjectName;

// A name with no matching visual leaves every visual hidden; if several visuals share the name,
// all of them are shown.
foreach(GameObject visual in m_ButtonVisuals)
{
visual.SetActive(visual.name == gameObjectName);
}
}

private void HideAllVisuals()
{
foreach(GameObject visual in m_ButtonVisuals)
{
visual.SetActive(false);
}
}
}
