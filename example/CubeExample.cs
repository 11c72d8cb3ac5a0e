// The engine's part of the game: it builds the main scene and the prefabs that the scripts load,
// runs frames of 1/60 s and feeds in the commands typed on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SelneLia;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the game without a window. Start builds the scene, and Run turns each input line into
/// clicks, touches or a key press. Game time moves only through Engine.Frame, at 60 frames per
/// simulated second.
/// </summary>
public static class CubeExample
{
	public static void Main(string[] pArgs)
	{
		// When no argument is given, the data folder is .cube-puzzle under the user's home folder.
		// The scene is built and settled before the first line is read.
		Start(pArgs.Length > 0 ? pArgs[0] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".cube-puzzle"));
		string pLine;
		// The loop stops at the end of input or once the game has asked to quit. The quit check
		// comes first, so no line is read after quitting.
		while (!Application.quitRequested && (pLine = Console.ReadLine()) != null)
		{
			Run(pLine);
		}
	}

	/// <summary>
	/// A fresh main scene on the data folder pDataPath, run for its first 0.5 s.
	/// </summary>
	public static void Start(string pDataPath)
	{
		Directory.CreateDirectory(pDataPath);
		Engine.Reset();
		// This must be set before BuildScene, because GameData on the Managers object reads
		// setting.set from this folder.
		Application.persistentDataPath = pDataPath;
		// The portrait screen is 1080x1920, the same as the canvas size set in BuildScene. The
		// pinch centre, 540,960, is the middle of this screen.
		Screen.width = 1080;
		Screen.height = 1920;
		// The prefabs are registered before the scene is built, so scripts that load them from
		// Resources while starting can find them.
		RegisterPrefabs();
		BuildScene();
		Wait(0.5f);
	}

	/// <summary>
	/// One command, then 0.5 s of frames. Screen points are pixels, y up.
	/// </summary>
	public static void Run(string pLine)
	{
		string[] pWords = pLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Parses word i with the invariant culture, so "0.5" reads the same on every machine. A
		// missing or non-numeric word throws.
		Func<int, float> pNum = (i) => float.Parse(pWords[i], CultureInfo.InvariantCulture);
		switch (pWords.Length > 0 ? pWords[0] : "")
		{
			case "":
				return;
			case "click":
				// Find gives null for a missing or inactive object. The ?. turns that into a null
				// button, which is reported below.
				Button pButton = GameObject.Find(pWords[1])?.GetComponent<Button>();
				if (pButton == null)
					Console.WriteLine("no active button " + pWords[1]);
				else
					pButton.onClick.Invoke();
				break;
			case "swipe":
			case "drag":
				var pFrom = new Vector2(pNum(1), pNum(2));
				var pMove = new Vector2(pNum(3), pNum(4)) - pFrom;
				// A swipe takes 6 frames and a drag 60. With fingers down on frames 0..6, "swipe
				// 100 200 100 600" moves 400 px in about 0.12 s, inside SwipeRecognizer's 50 px
				// within 0.5 s. A drag held for 61 frames is too slow to count as a swipe.
				Touch(pWords[0] == "swipe" ? 0.1f : 1f, t => new[] { pFrom + pMove * t });
				break;
			case "pinch":
				// The fingers start at least 200 px apart. For a closing pinch by more than 100 px
				// they start at 100 - delta, so they end 100 px apart: "pinch -300" goes from 400
				// to 100, and "pinch 200" goes from 200 to 400.
				float pDelta = pNum(1), pStart = Math.Max(200f, 100f - pDelta);
				// Both fingers stay on the line y=960 and mirror each other about x=540. The pinch
				// takes 15 frames.
				Touch(0.25f, t => new[] { new Vector2(540 - (pStart + pDelta * t) / 2, 960), new Vector2(540 + (pStart + pDelta * t) / 2, 960) });
				break;
			case "back":
				Input.PressKey(KeyCode.Escape);
				// One frame runs the Update handlers, such as NorsalixBackEventService, which read
				// the press through Input.GetKeyDown.
				Engine.Frame();
				break;
			case "wait":
				Wait(pNum(1));
				break;
			case "tree":
				foreach (GameObject nnRoot in Engine.Roots())
				{
					Print(nnRoot.transform, "");
				}
				break;
			default:
				Console.WriteLine("unknown command: " + pLine);
				break;
		}
		// Every command that reaches this line, including wait and unknown ones, is followed by 30
		// settling frames. An empty line returns earlier.
		Wait(0.5f);
	}

	static void Wait(float pSeconds)
	{
		// The frame count is round(seconds × 60), so 0.5 s gives 30 frames. The loop stops early
		// once quitting is requested.
		for (int i = 0; i < Math.Round(pSeconds * 60) && !Application.quitRequested; i++)
		{
			Engine.Frame();
		}
	}

	// The fingers put down, moved over pSeconds along pFingers (t from 0 to 1), then lifted.
	static void Touch(float pSeconds, Func<float, Vector2[]> pFingers)
	{
		int pFrames = (int)Math.Round(pSeconds * 60);
		// Runs pFrames + 1 frames with the fingers down, so t covers both 0 and 1 exactly. For
		// example, 6 frames give t = 0, 1/6, …, 1.
		for (int i = 0; i <= pFrames; i++)
		{
			Input.SetTouches(pFingers((float)i / pFrames));
			Engine.Frame();
		}
		// After the fingers lift, one more frame lets the recognizers see zero touches. That frame
		// ends a drag or raises a swipe.
		Input.SetTouches();
		Engine.Frame();
	}

	static void Print(Transform pNode, string pIndent)
	{
		GameObject pObj = pNode.gameObject;
		// "(off)" marks only objects switched off themselves (activeSelf), not objects hidden by
		// an inactive parent.
		string pLine = pIndent + pObj.name + (pObj.activeSelf ? "" : " (off)") + " " + pNode.position + " " + pNode.rotation.eulerAngles;
		Text pText = pObj.GetComponent<Text>();
		if (pText != null)
			pLine += " \"" + pText.text + "\"";
		AudioSource pAudio = pObj.GetComponent<AudioSource>();
		if (pAudio != null)
			pLine += " clip " + pAudio.clip.name + " volume " + pAudio.volume.ToString(CultureInfo.InvariantCulture) + " loop " + pAudio.loop + " mute " + pAudio.mute;
		Console.WriteLine(pLine);
		// Prints depth-first in child order, with two more spaces of indent per level.
		for (int i = 0; i < pNode.childCount; i++)
		{
			Print(pNode.GetChild(i), pIndent + "  ");
		}
	}

	static GameObject Node(string pName, Transform pParent, params Type[] pTypes)
	{
		var pObj = new GameObject(pName, pTypes);
		// With false, the child keeps its local position, rotation and scale. A null parent leaves
		// the object at the root.
		pObj.transform.SetParent(pParent, false);
		return pObj;
	}

	static T Add<T>(string pName, Transform pParent) where T : Component
	{
		// The RectTransform makes the new object a UI element, and the requested component is
		// returned rather than its GameObject.
		return Node(pName, pParent, typeof(RectTransform), typeof(T)).GetComponent<T>();
	}

	static GameObject Button(string pName, Transform pParent, Type pView = null)
	{
		// The default view reports the button's name through uiButtonClickEvent. A given pView,
		// such as GameSelectRowItem, takes its place.
		return Node(pName, pParent, typeof(RectTransform), typeof(Button), pView ?? typeof(NorsalixCommButtonView));
	}

	// A button whose click calls pClick with its name, as a click event set in the editor does.
	static GameObject Call(string pName, Transform pParent, Action<string> pClick)
	{
		// This button has no NorsalixCommButtonView, so a click goes only to pClick. It is not
		// sent through uiButtonClickEvent and is not blocked by enableUiTouch.
		GameObject pObj = Node(pName, pParent, typeof(RectTransform), typeof(Button));
		pObj.GetComponent<Button>().onClick.AddListener(() => pClick(pName));
		return pObj;
	}

	// The children Enable and Disable: the two looks of a toggle.
	static GameObject[] Looks(GameObject pButton)
	{
		// Index 0 is Enable and index 1 is Disable; the callers assign the looks by these indexes.
		return new[] { Node("Enable", pButton.transform), Node("Disable", pButton.transform) };
	}

	static void BuildScene()
	{
		// The camera sits 10 units back under RotateParent, and that parent is what GameManager
		// gets as rotateParent. The canvas is the camera's child, so it turns with the camera.
		GameObject pCamera = Node("Main Camera", Node("RotateParent", null).transform, typeof(Camera));
		pCamera.tag = "MainCamera";
		pCamera.transform.localPosition = new Vector3(0, 0, -10);
		Transform pCanvas = Node("Canvas", pCamera.transform, typeof(RectTransform), typeof(CanvasScaler)).transform;
		((RectTransform)pCanvas).sizeDelta = new Vector2(1080, 1920);
		var pButtons = new Dictionary<string, GameObject>();
		// These object names are what the click command and uiButtonClickEvent carry.
		foreach (string nnName in new[] { "MapMenuBtn", "MapSelectRowPopupBtn", "RandomCubesBtn", "ResetCubesBtn", "PreStepBtn", "NextStepBtn", "RecordTimeBtn", "ResumeAngleBtn", "MapStoreBtn", "SettingBtn", "SettingShareBtn", "RateUsBtn", "ContactUsBtn" })
		{
			pButtons[nnName] = Button(nnName, pCanvas);
		}
		GameObject pMenuBg = Node("MenuBg", pCanvas, typeof(RectTransform));
		Text pTimeText = Add<Text>("TimeText", pCanvas);
		Transform pPopups = Node("Popups", pCanvas, typeof(RectTransform)).transform;
		Transform pScale = Node("ScaleParent", null).transform;

		// All managers share one object, so SelneLiaManager can find the three ad providers with
		// GetComponent and GetComponents.
		GameObject pManagers = new GameObject("Managers", typeof(GameData), typeof(NorsalixSoundManager), typeof(NorsalixBackEventService), typeof(NorsalixDialogManager), typeof(NorsalixPluginManager), typeof(NorsalixStoreController), typeof(SelneLiaManager), typeof(NorsalixAdmobAds), typeof(UnityAdsProvider), typeof(NorsalixAdColonyAds));
		pManagers.GetComponent<NorsalixDialogManager>().popupParent = pPopups;

		var pGame = new GameObject("GameManager", typeof(GameManager), typeof(DragRecognizer), typeof(SwipeRecognizer), typeof(PinchRecognizer)).GetComponent<GameManager>();
		pGame.rotateParent = pCamera.transform.parent;
		pGame.scaleParent = pScale;
		pGame.cubesParent = Node("CubesParent", pScale).transform;
		pGame.groupParent = Node("GroupParent", pScale).transform;
		GameObject[] pPreLooks = Looks(pButtons["PreStepBtn"]), pNextLooks = Looks(pButtons["NextStepBtn"]), pTimeLooks = Looks(pButtons["RecordTimeBtn"]);
		pGame.preBtnEnableUi = pPreLooks[0];
		pGame.preBtnDisableUi = pPreLooks[1];
		pGame.nextBtnEnableUi = pNextLooks[0];
		pGame.nextBtnDisableUi = pNextLooks[1];
		pGame.timeEnableUi = pTimeLooks[0];
		pGame.timeDisableUi = pTimeLooks[1];
		pGame.selectRowBtn = pButtons["MapSelectRowPopupBtn"];
		pGame.randomBtn = pButtons["RandomCubesBtn"];
		pGame.resetBtn = pButtons["ResetCubesBtn"];
		pGame.menuBgUi = (RectTransform)pMenuBg.transform;
		pGame.timeText = pTimeText;
	}

	static void RegisterPrefabs()
	{
		// Each key is the path that Resources.Load asks for. NorsalixDialogManager adds "Popups/"
		// in front of a popup's key, which is why the popups are registered under that folder.
		Resources.Register("CubePrefab_0", () =>
		{
			var pCube = new GameObject("CubePrefab_0", typeof(BoxCollider));
			pCube.tag = "Player";
			for (int i = 0; i < 6; i++)
			{
				Node("Face_" + i, pCube.transform, typeof(Renderer));
			}
			return pCube;
		});
		Resources.Register("GameSelectRowItem", () =>
		{
			var pItem = Button("GameSelectRowItem", null, typeof(GameSelectRowItem)).GetComponent<GameSelectRowItem>();
			pItem.selectUi = Node("Select", pItem.transform);
			pItem.titleText = Add<Text>("Title", pItem.transform);
			return pItem.gameObject;
		});
		Resources.Register("Popups/GameSelectRowPopup", () =>
		{
			var pPopup = Add<GameSeletRowPopup>("GameSelectRowPopup", null);
			pPopup.scrollRect = Add<ScrollRect>("Scroll", pPopup.transform);
			((RectTransform)pPopup.scrollRect.transform).sizeDelta = new Vector2(800, 1000);
			pPopup.gridTrans = Add<GridLayoutGroup>("Grid", pPopup.scrollRect.transform);
			pPopup.gridTrans.cellSize = new Vector2(800, 150);
			pPopup.gridTrans.spacing = new Vector2(0, 20);
			Button("SelectRowStartBtn", pPopup.transform);
			return pPopup.gameObject;
		});
		Resources.Register("Popups/GameSettingPopup", () =>
		{
			var pPopup = Add<GameSettingPopup>("GameSettingPopup", null);
			// The music toggles send their own names straight to the popup's ClickBtnEvent.
			GameObject[] pBgLooks = Looks(Call("BgMusicBtn", pPopup.transform, pPopup.ClickBtnEvent));
			GameObject[] pEffectLooks = Looks(Call("EffectMusicBtn", pPopup.transform, pPopup.ClickBtnEvent));
			pPopup.enableBgMuiscUi = pBgLooks[0];
			pPopup.disableBgMuiscUi = pBgLooks[1];
			pPopup.enableEffectMusicUi = pEffectLooks[0];
			pPopup.disableEffectMuiscUi = pEffectLooks[1];
			Button("ClosePopupBtn", pPopup.transform);
			return pPopup.gameObject;
		});
		Resources.Register("Popups/GameStorePopup", () =>
		{
			var pPopup = Add<GameStorePopup>("GameStorePopup", null);
			pPopup.rootUi = Node("Root", pPopup.transform, typeof(RectTransform));
			Transform pRoot = pPopup.rootUi.transform;
			pPopup.godBtn = Call("GodBtn", pRoot, pPopup.ClickBtnEvent);
			pPopup.resetBtn = Call("ResetBtn", pRoot, pPopup.ClickBtnEvent);
			pPopup.restoreBtn = Call("RestoreBtn", pRoot, pPopup.ClickBtnEvent);
			// Makes one IAP button per StoreProductId, named for example IapNoadsBtn, each with
			// Price and Name texts.
			foreach (StoreProductId nnId in Enum.GetValues(typeof(StoreProductId)))
			{
				var pIap = Button("Iap" + nnId + "Btn", pRoot, typeof(NorsalixIapButtonView)).GetComponent<NorsalixIapButtonView>();
				pIap.productId = nnId;
				pIap.priceText = Add<Text>("Price", pIap.transform);
				pIap.nameText = Add<Text>("Name", pIap.transform);
				pIap.nameText.text = nnId == StoreProductId.GoldPack ? "XXXX Coins" : nnId.ToString();
			}
			// This close button sits under Root. NorsalixPopupBase closes the top popup when it
			// hears the name ClosePopupBtn.
			Button("ClosePopupBtn", pRoot);
			return pPopup.gameObject;
		});
	}
}
