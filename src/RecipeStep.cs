using System.Collections.Generic;
using System.Globalization;
using System.Security;
using BakingEnums;

/// <summary>
/// A step of a recipe, read from its element of the recipe file:
/// &lt;Step type="SandwichSplitRecipeStep" nickName="Split" scene="SandwichSplitStep"&gt;&lt;StepComponent id="Bread" tag="TargetItem"/&gt;&lt;/Step&gt;.
/// type is the step's class, scene the flow action that opens its view, and each StepComponent a recipe
/// component that the step uses, with the tag its view finds it by. Subclasses read their own attributes in LoadStep.
/// The step element may also give:
/// - attributes: sceneSetup (index of the view's scene setup), specialOrderType (the type of the special order
///   requests that the step can meet), instruction and ingredientText (localisation keys), prompt and promptTime
///   (the key of the prompt VO played after that many seconds of idling), playConfetti, showCheckmark,
///   muteMusicForConfetti, takePhoto, saveItems, saveItemsToDisk, telemetry, showPausePanel, showMoreApps
///   (true or false), applianceType and selectAppliance (the appliance the step needs and whether the player
///   picks it);
/// - children: &lt;Appliance name=""/&gt; (the appliances the step can use), &lt;Action type="Copy|Reset|UpdateState|Destroy"
///   item="" time="START|DISPLAY_COMPLETED|END|DESTROY"/&gt;, &lt;IntroVO vo="A,B"/&gt;, &lt;OutroVO vo=""/&gt;,
///   &lt;PromoVO vo=""/&gt; (each one VO picked at random among its names), &lt;PromptVO key="" vo=""/&gt;,
///   &lt;CustomVO key="" vo=""/&gt;, &lt;Requirement step="" item=""/&gt; (the step is made only when the step of that
///   nick name has added the item), and &lt;Tray prefab=""&gt;&lt;ScrollData ...&gt;&lt;/Tray&gt; (see BakingTrayData).
/// </summary>
public class RecipeStep
{
	#region Fields
	public const string STEP_COMPONENT_TAG = "StepComponent";
	public const string APPLIANCE_TAG = "Appliance";
	public const string ACTION_TAG = "Action";
	public const string TRAY_TAG = "Tray";
	public const string REQUIREMENT_TAG = "Requirement";
	public const string INTRO_VO_TAG = "IntroVO";
	public const string OUTRO_VO_TAG = "OutroVO";
	public const string PROMO_VO_TAG = "PromoVO";
	public const string PROMPT_VO_TAG = "PromptVO";
	public const string CUSTOM_VO_TAG = "CustomVO";

	private const float DEFAULT_PROMPT_TIME = 10.0f;

	protected string m_StepSceneName;
	protected string m_StepNickName;
	protected Dictionary<string, string> m_StepComponents = new Dictionary<string, string>();
	protected Dictionary<string, object> m_StepParameters;
	protected Dictionary<string, float> m_AddedItems = new Dictionary<string, float>();

	protected int m_StepIndex;
	protected int m_SceneSetupIndex;
	protected string m_SpecialOrderType;
	protected string m_Instruction;
	protected string m_IngredientText;
	protected string m_CurrentPromptKey;
	protected float m_CurrentPromptTime = DEFAULT_PROMPT_TIME;
	protected bool m_PlayConfettiOnSuccess;
	protected bool m_ShowCheckmarkOnSuccess;
	protected bool m_MuteMusicForConfetti;
	protected bool m_TakeRecipePhoto;
	protected bool m_SaveItems;
	protected bool m_SaveItemsToDisk;
	protected bool m_TelemetryEnabled = true;
	protected bool m_ShowPausePanel = true;
	protected bool m_CanShowMoreApps;
	protected string m_ApplianceType;
	protected bool m_SelectAppliance;
	protected List<string> m_Appliances = new List<string>();
	protected List<RecipeAction> m_Actions = new List<RecipeAction>();
	protected BakingTrayData m_BakingTrayData;
	protected List<KeyValuePair<string, string>> m_Requirements = new List<KeyValuePair<string, string>>();
	protected List<List<BakingVOController.sVOInfo>> m_IntroVOs = new List<List<BakingVOController.sVOInfo>>();
	protected List<List<BakingVOController.sVOInfo>> m_OutroVOs = new List<List<BakingVOController.sVOInfo>>();
	protected List<List<BakingVOController.sVOInfo>> m_PromoVOs = new List<List<BakingVOController.sVOInfo>>();
	protected Dictionary<string, List<BakingVOController.sVOInfo>> m_PromptVOs = new Dictionary<string, List<BakingVOController.sVOInfo>>();
	protected Dictionary<string, List<BakingVOController.sVOInfo>> m_CustomVOs = new Dictionary<string, List<BakingVOController.sVOInfo>>();
	#endregion

	#region Constructor
	public RecipeStep(SecurityElement child)
	{
		LoadStep(child);
	}
	#endregion

	#region Properties
	/// <summary>
	/// The flow action that opens the step's view.
	/// </summary>
	public string StepSceneName
	{
		get { return m_StepSceneName; }
	}

	public string StepNickName
	{
		get { return m_StepNickName; }
	}

	/// <summary>
	/// The IDs of the recipe components the step uses, with their tags.
	/// </summary>
	public Dictionary<string, string> StepComponents
	{
		get { return m_StepComponents; }
	}

	/// <summary>
	/// The parameters the step was reached with.
	/// </summary>
	public Dictionary<string, object> StepParameters
	{
		get { return m_StepParameters; }
		set { m_StepParameters = value; }
	}

	/// <summary>
	/// The place of the step in its recipe; the recipe sets it.
	/// </summary>
	public int StepIndex
	{
		get { return m_StepIndex; }
		set { m_StepIndex = value; }
	}

	/// <summary>
	/// The items the player has added in this step, with their quantities.
	/// </summary>
	public Dictionary<string, float> AddedItems
	{
		get { return m_AddedItems; }
	}

	/// <summary>
	/// Which of its scene setups the step's view shows.
	/// </summary>
	public int SceneSetupIndex
	{
		get { return m_SceneSetupIndex; }
	}

	public string SpecialOrderType
	{
		get { return m_SpecialOrderType; }
	}

	/// <summary>
	/// The key of the prompt VO that plays when the player idles, and the seconds of idling before it plays.
	/// </summary>
	public string CurrentPromptKey
	{
		get { return m_CurrentPromptKey; }
		set { m_CurrentPromptKey = value; }
	}

	public float CurrentPromptTime
	{
		get { return m_CurrentPromptTime; }
	}

	public bool PlayConfettiOnSuccess
	{
		get { return m_PlayConfettiOnSuccess; }
	}

	public bool ShowCheckmarkOnSuccess
	{
		get { return m_ShowCheckmarkOnSuccess; }
	}

	public bool MuteMusicForConfetti
	{
		get { return m_MuteMusicForConfetti; }
	}

	public bool TakeRecipePhoto
	{
		get { return m_TakeRecipePhoto; }
	}

	/// <summary>
	/// Whether the items added in the step are kept in the recipe's saved items.
	/// </summary>
	public bool SaveItems
	{
		get { return m_SaveItems; }
	}

	/// <summary>
	/// Whether the recipe's saved items are written to the save file when the step opens.
	/// </summary>
	public bool SaveItemsToDisk
	{
		get { return m_SaveItemsToDisk; }
	}

	public bool TelemetryEnabled
	{
		get { return m_TelemetryEnabled; }
	}

	public virtual bool CanShowMoreApps
	{
		get { return m_CanShowMoreApps; }
	}

	public string ApplianceType
	{
		get { return m_ApplianceType; }
	}

	/// <summary>
	/// Whether the player picks the step's appliance in the appliance menu.
	/// </summary>
	public bool SelectAppliance
	{
		get { return m_SelectAppliance; }
	}

	public List<string> Appliances
	{
		get { return m_Appliances; }
	}

	public List<RecipeAction> Actions
	{
		get { return m_Actions; }
	}

	/// <summary>
	/// The step's tray of items; null when the step has none.
	/// </summary>
	public BakingTrayData BakingTrayData
	{
		get { return m_BakingTrayData; }
	}

	public List<List<BakingVOController.sVOInfo>> IntroVOs
	{
		get { return m_IntroVOs; }
	}

	public List<List<BakingVOController.sVOInfo>> OutroVOs
	{
		get { return m_OutroVOs; }
	}

	public List<List<BakingVOController.sVOInfo>> PromoVOs
	{
		get { return m_PromoVOs; }
	}

	public Dictionary<string, List<BakingVOController.sVOInfo>> PromptVOs
	{
		get { return m_PromptVOs; }
	}

	public Dictionary<string, List<BakingVOController.sVOInfo>> CustomVOs
	{
		get { return m_CustomVOs; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Whether the step is to be made: each of its requirements names an earlier step of the recipe that has added
	/// the item. The recipe manager passes over a step that answers no.
	/// </summary>
	public virtual bool AreRequirementsMet()
	{
		foreach (KeyValuePair<string, string> requirement in m_Requirements)
		{
			RecipeStep step = RecipeManager.Instance.Recipe.GetRecipeStep(requirement.Key);
			if (step == null || !step.AddedItems.ContainsKey(requirement.Value))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Whether going back passes over this step to the one before: a step that is not made is passed over.
	/// </summary>
	public virtual bool ShouldSkipStepOnPrevious()
	{
		return !AreRequirementsMet();
	}

	/// <summary>
	/// Whether the pause panel shows during the step.
	/// </summary>
	public virtual bool ShowPausePanel()
	{
		return m_ShowPausePanel;
	}

	public bool IsUsingComponent(string componentID)
	{
		return m_StepComponents.ContainsKey(componentID);
	}

	/// <summary>
	/// The ID of the step's component of the tag, or null.
	/// </summary>
	public string RetrieveComponentIDByTag(string tag)
	{
		foreach (KeyValuePair<string, string> component in m_StepComponents)
		{
			if (component.Value == tag)
			{
				return component.Key;
			}
		}
		return null;
	}

	/// <summary>
	/// The ID of the step's bowl: its first component that the recipe lists as a bowl, of the tag unless it is empty.
	/// </summary>
	public string RecipeStepBowl(string tag = "")
	{
		return RetrieveComponentID(eComponentTypes.BOWL, tag);
	}

	/// <summary>
	/// The ID of the step's dessert, as RecipeStepBowl finds the bowl.
	/// </summary>
	public string RecipeStepDessert(string tag = "")
	{
		return RetrieveComponentID(eComponentTypes.DESSERT, tag);
	}

	public virtual void AddItem(string item, float quantity)
	{
		float added;
		m_AddedItems.TryGetValue(item, out added);
		m_AddedItems[item] = added + quantity;
	}

	/// <summary>
	/// Takes the quantity off the item; an item left with none is no longer added.
	/// </summary>
	public virtual void RemoveItem(string item, float quantity)
	{
		float added;
		if (m_AddedItems.TryGetValue(item, out added))
		{
			if (added - quantity <= 0f)
			{
				m_AddedItems.Remove(item);
			}
			else
			{
				m_AddedItems[item] = added - quantity;
			}
		}
	}

	public virtual void ClearAddedItems()
	{
		m_AddedItems.Clear();
	}

	/// <summary>
	/// The step's localised instruction.
	/// </summary>
	public virtual string GetInstruction()
	{
		return string.IsNullOrEmpty(m_Instruction) ? string.Empty : LocalizationManager.Instance.GetLocalizedString(m_Instruction);
	}

	/// <summary>
	/// The step's localised line of the ingredient list.
	/// </summary>
	public virtual string GetIngredientText()
	{
		return string.IsNullOrEmpty(m_IngredientText) ? string.Empty : LocalizationManager.Instance.GetLocalizedString(m_IngredientText);
	}

	public string SetTextToBold(string text)
	{
		return "<b>" + text + "</b>";
	}
	#endregion

	#region Protected Methods
	protected virtual void LoadStep(SecurityElement child)
	{
		m_StepSceneName = child.Attribute("scene");
		m_StepNickName = child.Attribute("nickName");
		m_SceneSetupIndex = ReadInt(child, "sceneSetup", 0);
		m_SpecialOrderType = child.Attribute("specialOrderType");
		m_Instruction = child.Attribute("instruction");
		m_IngredientText = child.Attribute("ingredientText");
		m_CurrentPromptKey = child.Attribute("prompt");
		if (child.Attribute("promptTime") != null)
		{
			m_CurrentPromptTime = float.Parse(child.Attribute("promptTime"), CultureInfo.InvariantCulture);
		}
		m_PlayConfettiOnSuccess = ReadBool(child, "playConfetti", false);
		m_ShowCheckmarkOnSuccess = ReadBool(child, "showCheckmark", false);
		m_MuteMusicForConfetti = ReadBool(child, "muteMusicForConfetti", false);
		m_TakeRecipePhoto = ReadBool(child, "takePhoto", false);
		m_SaveItems = ReadBool(child, "saveItems", false);
		m_SaveItemsToDisk = ReadBool(child, "saveItemsToDisk", false);
		m_TelemetryEnabled = ReadBool(child, "telemetry", true);
		m_ShowPausePanel = ReadBool(child, "showPausePanel", true);
		m_CanShowMoreApps = ReadBool(child, "showMoreApps", false);
		m_ApplianceType = child.Attribute("applianceType");
		m_SelectAppliance = ReadBool(child, "selectAppliance", false);
		if (child.Children == null)
		{
			return;
		}

		foreach (SecurityElement element in child.Children)
		{
			switch (element.Tag)
			{
				case STEP_COMPONENT_TAG:
					m_StepComponents[element.Attribute("id")] = element.Attribute("tag");
					break;
				case APPLIANCE_TAG:
					m_Appliances.Add(element.Attribute("name"));
					break;
				case ACTION_TAG:
					m_Actions.Add(new RecipeAction(element));
					break;
				case TRAY_TAG:
					m_BakingTrayData = new BakingTrayData(element);
					break;
				case REQUIREMENT_TAG:
					m_Requirements.Add(new KeyValuePair<string, string>(element.Attribute("step"), element.Attribute("item")));
					break;
				case INTRO_VO_TAG:
					m_IntroVOs.Add(ReadVOs(element));
					break;
				case OUTRO_VO_TAG:
					m_OutroVOs.Add(ReadVOs(element));
					break;
				case PROMO_VO_TAG:
					m_PromoVOs.Add(ReadVOs(element));
					break;
				case PROMPT_VO_TAG:
					m_PromptVOs[element.Attribute("key")] = ReadVOs(element);
					break;
				case CUSTOM_VO_TAG:
					m_CustomVOs[element.Attribute("key")] = ReadVOs(element);
					break;
			}
		}
	}

	protected static bool ReadBool(SecurityElement element, string attribute, bool defaultValue)
	{
		string value = element.Attribute(attribute);
		return value == null ? defaultValue : bool.Parse(value);
	}

	protected static int ReadInt(SecurityElement element, string attribute, int defaultValue)
	{
		string value = element.Attribute(attribute);
		return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
	}
	#endregion

	#region Private Methods
	private string RetrieveComponentID(eComponentTypes componentType, string tag)
	{
		Dictionary<string, RecipeComponent> components;
		if (RecipeManager.Instance.Recipe == null || !RecipeManager.Instance.Recipe.Components.TryGetValue(componentType, out components))
		{
			return null;
		}
		foreach (KeyValuePair<string, string> component in m_StepComponents)
		{
			if (components.ContainsKey(component.Key) && (string.IsNullOrEmpty(tag) || component.Value == tag))
			{
				return component.Key;
			}
		}
		return null;
	}

	/// <summary>
	/// The VOs of the comma separated names of the element's vo attribute.
	/// </summary>
	private static List<BakingVOController.sVOInfo> ReadVOs(SecurityElement element)
	{
		List<BakingVOController.sVOInfo> voList = new List<BakingVOController.sVOInfo>();
		foreach (string voName in element.Attribute("vo").Split(','))
		{
			voList.Add(new BakingVOController.sVOInfo(voName.Trim()));
		}
		return voList;
	}
	#endregion
}
