/*
 * Exercises the cube example end to end through xUnit. Each test gets a fresh instance and a fresh
 * temporary data folder, and the constructor restarts the scene there. Commands go through
 * `CubeExample.Run`, and the tests read scene objects by name or read captured console output.
 * Static state is shared by every test, so tests run one at a time. That state includes the
 * console writer, the event delegates, the singletons and the test switches on `UnityPurchasing`
 * and `MobileAds`.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using SelneLia;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's scene afresh on an empty data folder, types the start's commands
// and reads the scene and what is printed.
public class GameTests : IDisposable
{
	/// <summary>
	/// Collects everything the game prints, so tests can search it through `Output`.
	/// </summary>
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// A new GUID per instance keeps each test's saved files apart from those of every other test.
	/// </summary>
	readonly string dataPath = Path.Combine(Path.GetTempPath(), "cube-tests-" + Guid.NewGuid());

	public GameTests()
	{
		// Output is redirected before the scene starts, so messages printed during start-up are
		// captured too.
		Console.SetOut(output);
		StartScene();
	}

	public void Dispose()
	{
		// Points the console back at the real standard output before the folder is removed; the
		// whole folder is deleted recursively.
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		Directory.Delete(dataPath, true);
	}

	// The game's static events outlive a scene, so a fresh start in the same process drops them.
	void StartScene()
	{
		// Each event is replaced with a no-op rather than cleared, so a later `+=` or direct
		// invoke never meets a leftover handler.
		NorsalixEvents.uiButtonClickEvent = (s) => { };
		NorsalixEvents.popupClosedEvent = (s) => { };
		NorsalixEvents.refreshStoreItemEvent = () => { };
		NorsalixEvents.refreshRvStatusEvent = () => { };
		NorsalixEvents.pageAdsCloseEvent = () => { };
		NorsalixEvents.enableUiTouch = true;
		// Clears a failure a previous test may have set, so the start-up page ad loads normally.
		MobileAds.failNextLoad = false;
		CubeExample.Start(dataPath);
	}

	static void Run(params string[] pLines)
	{
		// Lines are fed one at a time in order, and each must finish before the next is typed.
		foreach (string nnLine in pLines)
			CubeExample.Run(nnLine);
	}

	string Output => output.ToString();
	static bool On(string pName) => GameObject.Find(pName) != null;
	/// <summary>
	/// Returns the children in index order; `GameObject.Find` returns null for an inactive or
	/// absent object, so this needs the parent to be active.
	/// </summary>
	static Transform[] Children(string pName) => Enumerable.Range(0, GameObject.Find(pName).transform.childCount).Select(GameObject.Find(pName).transform.GetChild).ToArray();
	/// <summary>
	/// `First` throws when no child has that name, which fails the test instead of returning null.
	/// </summary>
	static GameObject Child(string pParent, string pName) => Children(pParent).First(t => t.name == pName).gameObject;
	/// <summary>
	/// True only when every named button has the `pEnabled` child active and its opposite inactive;
	/// "Enable" pairs with "Disable" and any other value pairs with "Enable".
	/// </summary>
	static bool Looks(string pEnabled, params string[] pButtons) => pButtons.All(b => Child(b, pEnabled).activeSelf && !Child(b, pEnabled == "Enable" ? "Disable" : "Enable").activeSelf);
	static string Price(string pButton) => Child(pButton, "Price").GetComponent<Text>().text;
	static Transform[] Pieces => Children("CubesParent");
	/// <summary>
	/// A piece counts as turned when its rotation moves the forward vector more than 0.01 away from
	/// where it started.
	/// </summary>
	static Transform[] Turned => Pieces.Where(p => (p.rotation * Vector3.forward - Vector3.forward).magnitude > 0.01f).ToArray();
	static AudioSource Sound(string pName) => GameObject.Find(pName).GetComponent<AudioSource>();
	static NorsalixStoreController Store => NorsalixStoreController.Instance;
	/// <summary>
	/// Each coordinate must lie within 0.01 of a whole number.
	/// </summary>
	static bool OnGrid(Vector3 p) => new[] { p.x, p.y, p.z }.All(f => Math.Abs(f - Math.Round(f)) < 0.01);

	[Fact]
	public void StartLoadsTheSceneAndEndsWithTheInput()
	{
		// The single "tree" line is the only input, so `Main` prints the scene and then ends at
		// end of input.
		Console.SetIn(new StringReader("tree\n"));
		CubeExample.Main(new[] { dataPath });
		Assert.Contains("MusicSound (0.00, 0.00, 0.00) (0.00, 0.00, 0.00) clip Sounds/BgMusic_001 volume 0.3 loop True mute False", Output);
		Assert.Contains("\"Classic 3x3\"", Output);
		// `Range(2, 9)` yields 2 through 10, so the grid holds the nine sizes RowItem_2 to
		// RowItem_10.
		Assert.Equal(Enumerable.Range(2, 9).Select(i => "RowItem_" + i), Children("Grid").Select(t => t.name));
		Assert.True(Child("RowItem_3", "Select").activeSelf && !Child("RowItem_2", "Select").activeSelf);
		// Only the outer pieces are built: n³−(n−2)³ gives 27−1=26 for size 3 and 64−8=56 for size
		// 4, and each one sits away from the centre.
		Assert.Equal(26, Pieces.Length);
		Assert.All(Pieces, p => Assert.True(OnGrid(p.position) && p.position.magnitude > 0.5f));
		Assert.True(Looks("Disable", "PreStepBtn", "NextStepBtn", "RecordTimeBtn"));
		Assert.Equal("00:00:00", GameObject.Find("TimeText").GetComponent<Text>().text);
	}

	[Fact]
	public void PickingASizeRebuildsTheCubeOnlyWhenItChanged()
	{
		Run("click RowItem_4");
		Assert.True(Child("RowItem_4", "Select").activeSelf && !Child("RowItem_3", "Select").activeSelf);
		Run("click SelectRowStartBtn");
		Assert.False(On("GameSelectRowPopup"));
		Assert.Equal(56, Pieces.Length);
		// The same Transform objects must come back after picking the same size again, which shows
		// no rebuild happened.
		Transform[] pBefore = Pieces;
		Run("click MapSelectRowPopupBtn");
		Assert.True(Child("RowItem_4", "Select").activeSelf);
		Run("click SelectRowStartBtn");
		Assert.Equal(pBefore, Pieces);
	}

	[Fact]
	public void ASwipeTurnsTheTouchedLayerAQuarterWithItsSound()
	{
		// The same swipe is ignored while the size popup is still open.
		Run("swipe 450 1000 600 1000");
		Assert.Empty(Turned);
		Run("click SelectRowStartBtn", "swipe 450 1000 600 1000");
		Assert.Equal(9, Turned.Length);
		// All nine turned pieces share one rounded y, so one horizontal layer turned.
		Assert.Single(Turned.Select(p => Math.Round(p.position.y, 2)).Distinct());
		Assert.All(Turned, p => Assert.True((p.rotation * Vector3.forward - Vector3.left).magnitude < 0.01f));
		Assert.Equal("Sounds/rotate_audio", Sound("MainSound").clip.name);
	}

	[Fact]
	public void UndoAndRedoFollowTheHistory()
	{
		// Undo right after the only turn empties the history, so Undo is disabled and Redo is
		// enabled.
		Run("click SelectRowStartBtn", "swipe 450 1000 600 1000", "click PreStepBtn");
		Assert.Empty(Turned);
		Assert.True(Looks("Disable", "PreStepBtn") && Looks("Enable", "NextStepBtn"));
		Run("click NextStepBtn");
		Assert.Equal(9, Turned.Length);
		Assert.True(Looks("Enable", "PreStepBtn") && Looks("Disable", "NextStepBtn"));
		// A new turn after an undo drops the undone one, so two undos leave nothing turned.
		Run("click PreStepBtn", "swipe 450 700 450 900", "click PreStepBtn", "click PreStepBtn");
		Assert.Empty(Turned);
	}

	[Fact]
	public void ScrambleTurnsLayersAndClearsHistoryAndTimer()
	{
		// The swipe and timer start give scramble something to clear, and four seconds pass before
		// the checks.
		Run("click SelectRowStartBtn", "swipe 450 1000 600 1000", "click RecordTimeBtn", "click RandomCubesBtn", "wait 4");
		Assert.NotEmpty(Turned);
		Assert.All(Pieces, p => Assert.True(OnGrid(p.position)));
		// Twenty-six distinct positions means no two pieces ended on the same cell.
		Assert.Equal(26, Pieces.Select(p => p.position.ToString()).Distinct().Count());
		Assert.True(Looks("Disable", "PreStepBtn", "NextStepBtn", "RecordTimeBtn"));
	}

	[Fact]
	public void ResetTurnsEveryPieceBackAndClearsHistoryAndTimer()
	{
		Run("click SelectRowStartBtn", "swipe 450 1000 600 1000", "click RecordTimeBtn", "click ResetCubesBtn");
		Assert.Empty(Turned);
		Assert.True(Looks("Disable", "PreStepBtn", "NextStepBtn", "RecordTimeBtn"));
	}

	[Fact]
	public void DragsTurnTheViewAndPinchesZoomWithinLimits()
	{
		Transform pRig = GameObject.Find("RotateParent").transform, pScale = GameObject.Find("ScaleParent").transform;
		// This drag starts at the swipe point on the cube and leaves the view yaw at 45, the value
		// the reset button restores.
		Run("click SelectRowStartBtn", "drag 450 1000 450 800");
		Assert.Equal(45, pRig.rotation.eulerAngles.y, 1);
		Run("drag 100 100 300 100");
		Assert.True(pRig.rotation.eulerAngles.y > 100);
		Run("drag 100 100 100 1900");
		Assert.Equal(270, pRig.rotation.eulerAngles.x, 0);
		// A large pinch either way clamps the scale at 1.5 or 0.4, and the reset brings it back to
		// 0.75.
		Run("pinch 900");
		Assert.Equal(1.5f, pScale.localScale.x);
		Run("pinch -900");
		Assert.Equal(0.4f, pScale.localScale.x);
		Run("click ResumeAngleBtn");
		Assert.Equal("(30.00, 45.00, 0.00)", pRig.rotation.eulerAngles.ToString());
		Assert.Equal(0.75f, pScale.localScale.x);
	}

	[Fact]
	public void TheTimerCountsWholeSecondsWhileOn()
	{
		Run("click SelectRowStartBtn", "click RecordTimeBtn", "wait 1.2");
		// After 1.2 seconds the display reads two whole seconds. It still reads that once the
		// timer is off, even after two more seconds.
		Assert.Equal("00:00:02", GameObject.Find("TimeText").GetComponent<Text>().text);
		Assert.True(Looks("Enable", "RecordTimeBtn"));
		Run("click RecordTimeBtn", "wait 2");
		Assert.Equal("00:00:02", GameObject.Find("TimeText").GetComponent<Text>().text);
		Assert.True(Looks("Disable", "RecordTimeBtn"));
	}

	[Fact]
	public void TheMenuSlidesItsButtonsOutAndBack()
	{
		string[] pNames = { "MapSelectRowPopupBtn", "RandomCubesBtn", "ResetCubesBtn" };
		Run("click MapMenuBtn");
		// Opening the menu spaces the three buttons 130 apart, starting at −140, and grows the
		// background to 450.
		Assert.Equal(new[] { -140f, -270f, -400f }, pNames.Select(n => GameObject.Find(n).transform.localPosition.y));
		Assert.Equal(450, ((RectTransform)GameObject.Find("MenuBg").transform).sizeDelta.y);
		Run("click MapMenuBtn");
		Assert.All(pNames, n => Assert.Equal(0, GameObject.Find(n).transform.localPosition.y));
		Assert.Equal(0, ((RectTransform)GameObject.Find("MenuBg").transform).sizeDelta.y);
	}

	[Fact]
	public void SettingsMuteTheirLayersAndHoldAfterARestart()
	{
		Run("click SelectRowStartBtn", "click SettingBtn", "click BgMusicBtn", "click EffectMusicBtn");
		Assert.True(Sound("MusicSound").mute);
		Assert.True(Looks("Disable", "BgMusicBtn", "EffectMusicBtn"));
		Run("click ClosePopupBtn");
		Assert.False(On("GameSettingPopup"));
		// The restart keeps the same data folder, so the mutes must have been saved to disk.
		StartScene();
		Run("click SelectRowStartBtn", "swipe 450 1000 600 1000");
		Assert.True(Sound("MusicSound").mute && Sound("MainSound").mute);
	}

	[Fact]
	public void ShareWritesAHalfSizePngAndHandsItOn()
	{
		Run("click SettingShareBtn");
		byte[] pPng = File.ReadAllBytes(Path.Combine(dataPath, "share.png"));
		// The PNG standard stores the IHDR width at byte 16 and the height at byte 20 as
		// big-endian integers.
		Assert.Equal(new[] { 540, 960 }, new[] { 16, 20 }.Select(i => BinaryPrimitives.ReadInt32BigEndian(pPng.AsSpan(i))));
		Assert.Contains("OpenURL " + new Uri(Path.Combine(dataPath, "share.png")).AbsoluteUri, Output);
		// Touch must be enabled again once sharing finishes.
		Assert.True(NorsalixEvents.enableUiTouch);
	}

	[Fact]
	public void RateUsAndContactUsOpenTheirAddresses()
	{
		Run("click RateUsBtn", "click ContactUsBtn");
		Assert.Contains("OpenURL https://example.com/cube/rate", Output);
		Assert.Contains("OpenURL mailto:support@example.com", Output);
	}

	[Fact]
	public void TheBackKeyQuits()
	{
		Run("back");
		// Only the request flag is checked; the process keeps running.
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void TheStoreShowsPricesAndBuysNothingUnpaid()
	{
		// The price is read during start, so the static is cleared straight afterwards to keep it
		// out of later starts.
		UnityPurchasing.priceForTest = "$0.99";
		StartScene();
		UnityPurchasing.priceForTest = "";
		Run("click MapStoreBtn");
		Assert.Equal("$0.99", Price("IapFullversionBtn"));
		Assert.True(On("RestoreBtn") && !On("GodBtn") && !On("ResetBtn"));
		Run("click IapFullversionBtn", "click RestoreBtn");
		Assert.Contains("Purchase failed", Output);
		Assert.Contains("Restore finished", Output);
		Assert.False(Store.IsPurchased("fullversion"));
		Store.SaveStoreData("noads");
		NorsalixEvents.refreshStoreItemEvent();
		Assert.Equal("Ads Removed", Price("IapNoadsBtn"));
		// Clearing here limits the next check to this click, since "Purchase failed" was printed
		// earlier.
		output.GetStringBuilder().Clear();
		Run("click IapNoadsBtn");
		Assert.Contains("Already Have Item", Output);
		Assert.DoesNotContain("Purchase", Output);
		Run("click ClosePopupBtn");
		Assert.False(On("GameStorePopup"));
	}

	[Fact]
	public void DebugGodAndResetButtons()
	{
		// The debug flag is static, so the `finally` turns it off even when an assertion fails.
		GlobalSettingData.Instance.isDebugMode = true;
		try
		{
			Run("click MapStoreBtn", "click GodBtn");
			Assert.Equal(100000, GameData.Instance.settingData.goldCount);
			Assert.Equal("Unlocked", Price("IapFullversionBtn"));
			Run("click ResetBtn");
			// Reset drops purchases, disables touch and deletes every `.set` file in the data
			// folder.
			Assert.False(Store.IsPurchased("fullversion") || NorsalixEvents.enableUiTouch);
			Assert.Empty(Directory.GetFiles(dataPath, "*.set"));

			NorsalixEvents.enableUiTouch = true;
			// Builds bare buttons carrying each debug component, separate from the store popup.
			GameObject[] pButtons = new[] { typeof(NorsalixGodButton), typeof(NorsalixRestoreButton), typeof(NorsalixResetButton) }.Select(t => new GameObject(t.Name, typeof(Button), t)).ToArray();
			Run("wait 0");
			Assert.All(pButtons, b => Assert.True(b.activeSelf));
			pButtons[0].GetComponent<Button>().onClick.Invoke();
			Assert.True(Store.IsPurchased("fullversion"));
			pButtons[1].GetComponent<Button>().onClick.Invoke();
			pButtons[2].GetComponent<Button>().onClick.Invoke();
			Assert.False(Store.IsPurchased("fullversion") || NorsalixEvents.enableUiTouch);
		}
		finally
		{
			GlobalSettingData.Instance.isDebugMode = false;
		}
	}

	[Fact]
	public void LocksOpenByGoldByPaidPurchaseAndByRewardedAd()
	{
		// Builds a helper with its own three panels and lock type; 0, 1 and 2 show the price,
		// purchase and rewarded-video panel respectively.
		NorsalixLockStateHelper Lock(int pType)
		{
			var pHelper = new GameObject("Lock").AddComponent<NorsalixLockStateHelper>();
			pHelper.iapPanel = new GameObject("Iap");
			pHelper.pricePanel = new GameObject("Price");
			pHelper.rvUi = new GameObject("Rv");
			pHelper.InitLockData(new LockStateData { lockType = pType, price = 300, uniqId = "item" + pType, productId = "fullversion" });
			return pHelper;
		}
		NorsalixLockStateHelper pPrice = Lock(0), pIap = Lock(1), pAd = Lock(2);
		Assert.True(pPrice.pricePanel.activeSelf && pIap.iapPanel.activeSelf && pAd.rvUi.activeSelf);
		// Neither lock opens yet: there is no gold and no paid purchase.
		pPrice.TryUnlock();
		pIap.TryUnlock();
		Assert.True(pPrice.IsLocked() && pIap.IsLocked());
		GameData.Instance.settingData.goldCount = 500;
		pPrice.TryUnlock();
		pAd.TryUnlock();
		Assert.False(pPrice.IsLocked() || pAd.IsLocked());
		// Unlocking by price takes 300 of the 500 gold, leaving 200.
		Assert.Equal(200, GameData.Instance.settingData.goldCount);
		// Purchases succeed only while this static is set; the `finally` clears it for later
		// tests.
		UnityPurchasing.payForTest = true;
		try
		{
			pIap.TryUnlock();
			Store.PurchaseProduct("goldpack");
		}
		finally
		{
			UnityPurchasing.payForTest = false;
		}
		Assert.False(pIap.IsLocked());
		// The gold pack raises 200 to 700.
		Assert.Equal(700, GameData.Instance.settingData.goldCount);
	}

	[Fact]
	public void APageAdLoadsAtStartAndShowsOnTheNextSizeChange()
	{
		int pClosed = 0;
		// Appends to the no-op set by `StartScene`, so exactly one close is counted.
		NorsalixEvents.pageAdsCloseEvent += () => pClosed++;
		Assert.Contains("admob page HandleAdLoaded", Output);
		Assert.DoesNotContain("[AdMob] interstitial", Output);
		// Makes the reload after the ad is shown fail, yet a page ad is still reported ready
		// afterwards.
		MobileAds.failNextLoad = true;
		Run("click RowItem_4", "click SelectRowStartBtn");
		Assert.Contains("[AdMob] interstitial", Output);
		Assert.Equal(1, pClosed);
		Assert.Contains("admob page HandleFailedToReceiveAd", Output);
		Assert.True(SelneLiaManager.Instance.IsPageAdsReady);
	}

	[Fact]
	public void TheBannerShowsAtStart()
	{
		Assert.Contains("[AdMob] banner unexpected_platform_banner shown", Output);
	}

	[Fact]
	public void RewardedVideosAreReadyThroughUnityAdsAndAdColony()
	{
		var pAdColony = GameObject.Find("Managers").GetComponent<NorsalixAdColonyAds>();
		bool pColonyReward = false, pReward = false;
		Assert.True(SelneLiaManager.Instance.IsRvReady && pAdColony.IsRvReady());
		// `|=` keeps the reward true once any call reports it.
		pAdColony.resultAction = (r) => pColonyReward |= r;
		pAdColony.ShowRvAds();
		SelneLiaManager.Instance.ShowRvAds((r) => pReward = r);
		Assert.True(pColonyReward && pReward);
		Assert.Contains("[Unity Ads] rewardedVideo shown", Output);
	}

	[Fact]
	public void NoadsOwnedShowsNoBannerAndNoPageAd()
	{
		// Ownership is saved before the restart, and the output is cleared so only the new start
		// and size change are checked.
		Store.SaveStoreData("noads");
		output.GetStringBuilder().Clear();
		StartScene();
		Run("click RowItem_4", "click SelectRowStartBtn");
		Assert.DoesNotContain("[AdMob]", Output);
	}
}
