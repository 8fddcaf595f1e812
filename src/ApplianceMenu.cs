/*
 * View that builds a centred horizontal row of appliance buttons from the list passed in when it
 * loads and observes each of them. A fired button triggers the close action, carrying the chosen
 * appliance name. Optional promo voice-over lists, also taken from the load parameters, play when
 * the view opens, one random clip from each non-empty list. Loading also hides the baking pause
 * panel if it is showing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ApplianceMenu : View
{
public const string APPLIANCE_LIST_KEY = "ApplianceList";
public const string APPLIANCE_VO_LIST_KEY = "ApplianceVOList";
public const string SELECTED_APPLIANCE_KEY = "SelectedAppliance";

protected const string APPLIANCE_BUTTON_PREFAB_NAME = "ApplianceButton";
protected const string APPLIANCE_BUTTON_PREFAB_NAME_ENHANCED_EXTENSION = "Enhanced";
protected const string EXIT_KEY = "CLOSE";
protected const float PERCENTAGE_TO_PLAY_PROMO_VO = 1.0f;

public enum eScreenRatio
{
iPhone_16_9,
iPhone_3_2,
iPad_4_3,
}

public Vector3 m_OffSet = Vector3.zero;
public float m_OffsetBetweenIcons = 200.0f;
public string m_ApplianceButtonPrefabName = APPLIANCE_BUTTON_PREFAB_NAME;
public float m_ButtonScale = 1.0f;

protected List<List<BakingVOController.sVOInfo>> m_PromoVOs = new List<List<BakingVOController.sVOInfo>>();

[SerializeField] protected bool m_UpdateOffsetOnPhone = false;
[SerializeField] protected Vector3 m_ApplianceButtonOffset = Vector3.zero;
[SerializeField] protected float m_PhoneButtonScale = 2.0f;
[SerializeField] protected float m_PhoneButtonOffset = 400.0f;

public Vector3 OffSet
{
get
{
return m_OffSet;
}

set
{
m_OffSet = value;
}
}

public eScreenRatio ScreenRatio
{
get
{
int w = Screen.width;
int h = Screen.height;
float ratio = (float)w/(float)h;

// Ratios at or above 1.775 count as 16:9, at or above 1.5 as 3:2, and anything narrower as 4:3.
// For example, 1920x1080 gives about 1.78, 960x640 gives 1.5 and 2048x1536 gives about 1.33.
if(ratio >= 1.775f)
return eScreenRatio.iPhone_16_9;
else if(ratio >= 3.0f/2.0f)
return eScreenRatio.iPhone_3_2;
else
return eScreenRatio.iPad_4_3;
}
}

public override void OnViewLoaded(Dictionary<string, object> parameters)
{
base.OnViewLoaded(parameters);

if(parameters.ContainsKey(APPLIANCE_LIST_KEY))
{
// The value under this key must be a List<string>; any other type makes the cast throw.
InitApplianceMenu((List<string>)parameters[APPLIANCE_LIST_KEY]);
}
else
{
Debug.LogError("No Appliance List specified");
}

if(parameters.ContainsKey(APPLIANCE_VO_LIST_KEY))
{
// Without this key the empty list created with the field is kept, and no promo plays.
m_PromoVOs = (List<List<BakingVOController.sVOInfo>>)parameters[APPLIANCE_VO_LIST_KEY];
}

if(!BakingPausePanelController.Instance.IsHidden())
BakingPausePanelController.Instance.Hide();
}

public override void OnNotify(ISubject subject, object args)
{
base.OnNotify(subject, args);

// For ApplianceButtons, only react to ButtonFire
if(subject is ApplianceButton && args is ButtonComponent.ButtonState && (ButtonComponent.ButtonState)args == ButtonComponent.ButtonState.ButtonFire)
{
// Only notifications from appliance buttons whose argument is the ButtonFire state get here; other
// subjects and states are left to the base handling.
OnValidApplianceButtonClicked((ApplianceButton)subject);
}
}

protected virtual void OnValidApplianceButtonClicked(ApplianceButton applianceButton)
{
Dictionary<string, object> param = new Dictionary<string, object>();
param.Add(SELECTED_APPLIANCE_KEY, applianceButton.m_ApplianceName);

// The selected name travels to the next step under SELECTED_APPLIANCE_KEY, and the target scene
// loads additively.
FlowManager.Instance.TriggerAction(EXIT_KEY, param, null, LoadSceneMode.Additive);
}

protected override void OnViewOpened()
{
base.OnViewOpened();

PlayPromoVOs();
}

protected virtual void InitApplianceMenu(List<string> appliances)
{
// A null list or one with fewer than two entries logs an error and creates no buttons.
if(appliances == null || appliances.Count < 2)
{
Debug.LogError("Appliance Menu shouldnt be loaded if the number of appliances is under 2");
return;
}

LoadApplianceButtons(appliances);
}

protected virtual void LoadApplianceButtons(List<string> appliances)
{
for(int i = 0; i < appliances.Count; i++)
{
// Only the first appliance uses the plain prefab; every later one loads the prefab name with
// Enhanced appended.
var btn = (i == 0) ? RecipeAssetsLoader.LoadAssetItem<ApplianceButton>(m_ApplianceButtonPrefabName) : RecipeAssetsLoader.LoadAssetItem<ApplianceButton>(m_ApplianceButtonPrefabName + APPLIANCE_BUTTON_PREFAB_NAME_ENHANCED_EXTENSION);

if (null != btn)
{
btn.transform.localScale = m_ButtonScale * Vector3.one;
// Registering as observer is what routes each button's notifications into OnNotify.
btn.RegisterObserver(this);
btn.Init(appliances[i]);
OnApplianceButtonLoaded(btn, i, appliances.Count);
}
}
}

protected virtual void OnApplianceButtonLoaded(ApplianceButton applianceButton, int applianceIndex, int applianceCount)
{
applianceButton.transform.parent = transform;
// Buttons are centred on the parent's origin. With 3 appliances and 200 spacing, startPos is -200,
// giving x values of -200, 0 and 200 before the serialized offset and m_OffSet are added.
float startPos = -((applianceCount - 1) * m_OffsetBetweenIcons) / 2.0f;
applianceButton.transform.localPosition = new Vector3(startPos + (applianceIndex * m_OffsetBetweenIcons) + m_ApplianceButtonOffset.x, m_ApplianceButtonOffset.y, m_ApplianceButtonOffset.z); // x,y,z offset can be added from parent
applianceButton.transform.localPosition += m_OffSet;
}

protected virtual void PlayPromoVOs()
{
foreach(var promoList in m_PromoVOs)
{
// Random.Range with float arguments can return 1.0, so with the chance set to 1.0 every non-empty
// list plays one clip.
if(promoList.Count > 0 && Random.Range(0.0f, 1.0f) <= PERCENTAGE_TO_PLAY_PROMO_VO)
{
int index = Random.Range(0, promoList.Count);
BakingVOController.Instance.PlayVO(promoList[index], null, false, false);
}
}
}
}
