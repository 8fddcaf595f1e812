/*
 * Picks the first schoolyard state from the view that opened the scene. A "FROM" parameter equal
 * to MAIN_MENU hides the sky and routes to lunch box opening. Anything else, including a missing
 * key, shows the sky and routes to the intro. Parameters are cleared before the switch.
 */
using UnityEngine;

public class SchoolYardEnterState : SchoolYardState
{
	private const string CAFETERIA_VIEW = "MAIN_MENU";
	
	public override void OnBegin()
	{
		base.OnBegin();
		
		string lastViewKey = string.Empty;
		if (m_SchoolYardContext.ViewParameters.ContainsKey("FROM")) {
			lastViewKey = (m_SchoolYardContext.ViewParameters["FROM"] as string);
		}
		
		string stateId = string.Empty;
		Renderer skyRenderer = m_SchoolYardContext.SkyRenderer.GetComponent<Renderer>();
		if (!string.IsNullOrEmpty(lastViewKey) && lastViewKey.CompareTo(CAFETERIA_VIEW) == 0)
		{
			if (null != skyRenderer) {
				skyRenderer.material.color = new Color(skyRenderer.material.color.r,
				                                               skyRenderer.material.color.g,
				                                               skyRenderer.material.color.b,
				                                               0);
			}

			stateId = eSchoolYardStateId.LUNCHBOXOPENING_STATE.ToString();
		}
		else
		{
			if (null != skyRenderer) {
				skyRenderer.material.color = new Color(skyRenderer.material.color.r,
				                                       skyRenderer.material.color.g,
				                                       skyRenderer.material.color.b,
				                                       1);
			}

			stateId = eSchoolYardStateId.INTRO_STATE.ToString();
		}
		
		// Cleared before switching, so the next state starts without FROM or other leftover keys.
		m_SchoolYardContext.ViewParameters.Clear();
		m_SchoolYardContext.SetCurrentState(stateId);
	}
}
