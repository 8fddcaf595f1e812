using System.Collections.Generic;
using System.Reflection;
using TelraTia.AdvertisementHelperModule;
using TelraTia.AgeGates;
using TelraTia.StoreFront.Views;
using UnityEngine.SceneManagement;
using UnityEngine;
using Xunit;

public class StoreTests
{
	public StoreTests()
	{
		TestGame.Reset();
	}

	[Fact]
	public void WithTheUnpaidStoreALockedProductStaysLockedAndTheRemoveAdsBannerShowsUntilAPurchase()
	{
		PackDefinition.Instance.Initialize();
		GameObject banner = new GameObject("RemoveAdsBanner");
		banner.AddComponent<AdRemoval>();
		TestGame.RunFrames(2);

		Assert.False(LockableItem.IsItemUnlocked("Strawberry"));
		Assert.False(AdStoreInfo.IsPaidUser());
		Assert.True(banner.activeSelf);

		HashSet<string> purchased = (HashSet<string>)typeof(InAppStore).GetField("m_PurchasedProducts", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(InAppStore.Instance);
		purchased.Add(PackDefinitionData.YogurtFruitKebabs.ToString());
		TestGame.RunFrames(1);

		Assert.True(LockableItem.IsItemUnlocked("Strawberry"));
		Assert.False(banner.activeSelf);
	}

	private static readonly Vector3 BuyButtonPosition = new Vector3(-300, 200, 0);
	private static readonly Vector3 CloseButtonPosition = new Vector3(400, 300, 0);

	private TextMesh m_Question;
	private List<UIButton> m_Answers = new List<UIButton>();

	/// <summary>
	/// A button of the scene at the world position (the screen centre is 0, 0), with a text mesh for its label.
	/// </summary>
	private static T SceneButton<T>(string name, Vector3 position, Transform parent) where T : UIButton
	{
		GameObject box = TestGame.Box(name, position, new Vector3(100, 100, 1), parent);
		box.AddComponent<TextMesh>();
		T button = box.AddComponent<T>();
		box.SetActive(true);
		return button;
	}

	private void OpenStoreFromMainMenu(LoadSceneMode mode)
	{
		CameraManager.Init();
		TestGame.BuildViewScene("Store", () =>
		{
			GameObject storeObject = new GameObject("StoreView");
			StoreView store = storeObject.AddComponent<StoreView>();
			SceneButton<StoreBuyButton>("BuyButton", BuyButtonPosition, storeObject.transform).m_ProductId = "YogurtFruitKebabs";
			UIButton close = SceneButton<UIButton>("CloseButton", CloseButtonPosition, storeObject.transform);
			close.m_ActionKey = "CLOSE";
			store.m_SubjectsList.Add(close);
		});
		TestGame.BuildViewScene("MainMenu", () => new GameObject("MainMenuView").AddComponent<View>());
		TestGame.BuildViewScene("AgeGate", () =>
		{
			GameObject gateObject = new GameObject("AgeGateView");
			gateObject.SetActive(false);
			AgeGate gate = gateObject.AddComponent<AgeGate>();
			m_Question = gateObject.AddComponent<TextMesh>();
			for (int i = 0; i < 3; i++)
			{
				m_Answers.Add(SceneButton<UIButton>("Answer", new Vector3(200 * (i - 1), -200, 0), gateObject.transform));
			}
			typeof(AgeGate).GetField("m_QuestionText", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gate, m_Question);
			typeof(AgeGate).GetField("m_AnswerButtons", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(gate, m_Answers);
			gate.m_SubjectsList.AddRange(m_Answers);
			gateObject.SetActive(true);
		});
		FlowManager.Instance.Launch("XML/Flow", "MAIN_MENU", false);
		TestGame.RunFrames(2);
		FlowManager.Instance.TriggerAction("GO_TO_STORE", null, null, mode);
		TestGame.RunFrames(2);
	}

	private static void Tap(Vector3 position)
	{
		TestGame.Tap(512 + position.x, 384 + position.y);
		TestGame.RunFrames(3);
	}

	/// <summary>
	/// Taps the button that shows the product that the gate's question asks for, or one that shows another number.
	/// </summary>
	private void AnswerTheAgeGate(bool right)
	{
		string[] question = m_Question.text.Split(' ');
		string product = (int.Parse(question[0]) * int.Parse(question[2])).ToString();
		Tap(m_Answers.Find(answer => (answer.GetComponent<TextMesh>().text == product) == right).transform.position);
	}

	private void FailTheAgeGate()
	{
		Tap(BuyButtonPosition);
		AnswerTheAgeGate(false);
		Assert.Equal("AGE_GATE", FlowManager.Instance.CurrentViewNode.Key);
		AnswerTheAgeGate(false);
	}

	[Fact]
	public void ABuyButtonOpensTheAgeGateAndARightAnswerGoesOnToThePurchaseThatTheStoreRefuses()
	{
		OpenStoreFromMainMenu(LoadSceneMode.Additive);

		Tap(BuyButtonPosition);
		Assert.Equal("AGE_GATE", FlowManager.Instance.CurrentViewNode.Key);
		AnswerTheAgeGate(true);

		Assert.Equal("STORE", FlowManager.Instance.CurrentViewNode.Key);
		Assert.Contains(Debug.History, line => line.Contains("purchase of YogurtFruitKebabs refused"));
		Assert.False(InAppStore.Instance.IsProductUnlocked("YogurtFruitKebabs"));
	}

	[Fact]
	public void AFailedAgeGateClosesTheStoreBackToTheViewBeneathItThatItCameFrom()
	{
		OpenStoreFromMainMenu(LoadSceneMode.Additive);
		Assert.Contains(Debug.History, line => line.Contains("[Event StoreEntry] FromView=MAIN_MENU"));

		FailTheAgeGate();

		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		Assert.False(FlowManager.Instance.IsViewOnTheStack("STORE"));
	}

	[Fact]
	public void TheStoresCloseButtonNamingCloseReturnsToTheViewBeneath()
	{
		OpenStoreFromMainMenu(LoadSceneMode.Additive);

		Tap(CloseButtonPosition);

		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		Assert.False(FlowManager.Instance.IsViewOnTheStack("STORE"));
	}

	[Fact]
	public void AFailedAgeGateTakesAStoreThatReplacedItsViewBackToThatView()
	{
		OpenStoreFromMainMenu(LoadSceneMode.Single);
		Assert.False(FlowManager.Instance.IsViewOnTheStack("MAIN_MENU"));

		FailTheAgeGate();

		Assert.Equal("MAIN_MENU", FlowManager.Instance.CurrentViewNode.Key);
		Assert.Equal("STORE", FlowManager.Instance.LastActiveViewKey);
	}

	private static BoundedText Label(string name)
	{
		GameObject labelObject = TestGame.Box(name, Vector3.zero, new Vector3(100, 20, 1));
		labelObject.AddComponent<TextMesh>();
		labelObject.AddComponent<MeshRenderer>();
		BoundedText label = labelObject.AddComponent<BoundedText>();
		labelObject.SetActive(true);
		return label;
	}

	[Fact]
	public void TheSaleTagShowsThePercentageOffOnlyWhileTheSaleIsOn()
	{
		ConfigurationManager.Instance.Initialize();
		ConfigurationManager.Instance.UpdateCustomFile("{\"ShowSalePopup\": true, \"SalePercentageOff\": 30}");
		ConfigurationManager.Instance.UseCustomConfigFile(true);
		LocalizationManager.Instance.ChangeLanguageTo(SystemLanguage.English);
		PercentageSaleTag tag = new GameObject("SaleTag").AddComponent<PercentageSaleTag>();
		tag.m_PercentageSaleText = Label("Percentage");
		tag.m_StoreSaleText = Label("Store");
		TestGame.RunFrames(1);

		Assert.Equal("30% OFF", tag.m_PercentageSaleText.GetComponent<TextMesh>().text);
		Assert.True(tag.m_PercentageSaleText.gameObject.activeSelf);
		Assert.False(tag.m_StoreSaleText.gameObject.activeSelf);

		ConfigurationManager.Instance.UpdateCustomFile("{\"ShowSalePopup\": false, \"SalePercentageOff\": 30}");
		PercentageSaleTag offTag = new GameObject("SaleTagOff").AddComponent<PercentageSaleTag>();
		offTag.m_PercentageSaleText = Label("PercentageOff");
		offTag.m_StoreSaleText = Label("StoreOff");
		TestGame.RunFrames(1);

		Assert.False(offTag.m_PercentageSaleText.gameObject.activeSelf);
		Assert.True(offTag.m_StoreSaleText.gameObject.activeSelf);
	}

	[Fact]
	public void TheSalePopupOpensWithThePercentageOffAndItsShadow()
	{
		ConfigurationManager.Instance.Initialize();
		ConfigurationManager.Instance.UpdateCustomFile("{\"SalePercentageOff\": 25}");
		ConfigurationManager.Instance.UseCustomConfigFile(true);
		LocalizationManager.Instance.ChangeLanguageTo(SystemLanguage.English);
		SalePopupView popup = null;
		TestGame.BuildViewScene("SalePopup", () =>
		{
			GameObject popupObject = new GameObject("SalePopupView");
			popupObject.SetActive(false);
			popup = popupObject.AddComponent<SalePopupView>();
			popup.m_PourcentageText = Label("Percentage");
			popup.m_PourcentageText.transform.SetParent(popupObject.transform);
			popup.m_PercentageShadowTextPositions.Add(new Vector2(2, -2));
			popupObject.SetActive(true);
		});
		FlowManager.Instance.Launch("XML/Flow", "SPLASH", false);
		TestGame.RunFrames(4);

		FlowManager.Instance.TriggerAction("GO_TO_SALE_POPUP", null, null, LoadSceneMode.Additive);
		TestGame.RunFrames(3);

		Assert.Same(popup, FlowManager.Instance.CurrentView);
		Assert.Equal("25% OFF", popup.m_PourcentageText.GetComponent<TextMesh>().text);
		BoundedText shadow = popup.m_PourcentageText.transform.GetChild(0).GetComponent<BoundedText>();
		Assert.Equal(Color.black, shadow.GetComponent<Renderer>().material.color);
	}
}
