/*
 * Drives a cube-puzzle scene. It builds a curRow-sized grid of pieces under cubesParent, turns a
 * swipe on a piece into a 90-degree turn of one slice, and lets drags and pinches spin and scale
 * the whole view. Each turn is recorded as a RotateOperation in userRotateOperation, and
 * userOpeIndex points at the last applied one, so the previous and next buttons undo and redo by
 * replaying a turn at -90 or +90 degrees. A turn moves the slice's pieces under groupParent,
 * tweens that parent, then moves them back and resets it. canRotateCubes stays false during the
 * tween, which blocks new turns, undo, shuffle and reset, and all input waits while a popup is
 * open.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour, IBackEventLister
{
	/// <summary>
	/// 单例模式
	/// </summary>
	public static GameManager Instance = null;

	/// <summary>
	/// The first instance becomes the shared Instance. A later one removes this component and
	/// returns before it can overwrite Instance.
	/// </summary>
	void Awake()
	{
		if (Instance != null)
		{
			Destroy(this);
			return;
		}
		Instance = this;
	}

	public Transform groupParent;
	public GameObject preBtnEnableUi;
	public GameObject preBtnDisableUi;
	public GameObject nextBtnEnableUi;
	public GameObject nextBtnDisableUi;
	public GameObject selectRowBtn;
	public GameObject randomBtn;
	public GameObject resetBtn;
	public RectTransform menuBgUi;
	private Camera mainCam;
	/// <summary>
	/// The six signed world axes. A swipe's turn axis is snapped to one of these, and the shuffle
	/// picks from them at random.
	/// </summary>
	private Vector3[] worldAxis = new[] { Vector3.up, Vector3.down, Vector3.right, Vector3.left, Vector3.forward, Vector3.back };
	private List<Transform> allCubes = new List<Transform>();
	/// <summary>
	/// This is the undo and redo history. userOpeIndex is the index of the last applied turn, and
	/// -1 means every turn has been undone. After init, shuffle or reset the list is empty and the
	/// index is 0.
	/// </summary>
	private List<RotateOperation> userRotateOperation = new List<RotateOperation>();
	private bool canRotateCubes = false;
	private int userOpeIndex = 0;
	private bool menuBtnsShowed = false;

	/// <summary>
	/// Saved settings mute the sound layers before the music starts. The three gesture recognizers
	/// on this object feed the drag, swipe and pinch handlers.
	/// </summary>
	void Start()
	{
		mainCam = Camera.main;

		NorsalixSoundManager.Instance.MuteSoundByLayer(SoundLayer.Music, !GameData.Instance.settingData.enableBgMusic);
		NorsalixSoundManager.Instance.MuteSoundByLayer(SoundLayer.Main, !GameData.Instance.settingData.enableEffectMusic);
		NorsalixSoundManager.Instance.PlaySound("Sounds/BgMusic_001", SoundLayer.Music, true, null, 0.3f);

		NorsalixBackEventService.Instance.AddListener(this);

		NorsalixEvents.uiButtonClickEvent += OnButtonClickedEvents;
		NorsalixEvents.popupClosedEvent += OnPopupClosedEvent;

		GetComponent<DragRecognizer>().OnGesture += OnDragEvent;
		GetComponent<SwipeRecognizer>().OnGesture += OnSwipeEvent;
		GetComponent<PinchRecognizer>().OnGesture += OnPinchEvent;

		StartCoroutine(PrepareStartGame());
	}

	void OnDestroy()
	{
		NorsalixEvents.uiButtonClickEvent -= OnButtonClickedEvents;
		NorsalixEvents.popupClosedEvent -= OnPopupClosedEvent;
	}

	/// <summary>
	/// Snaps the menu buttons to their closed place almost at once, opens the row picker and builds
	/// the grid for the current row count.
	/// </summary>
	IEnumerator PrepareStartGame()
	{
		ShowOrHideMenuBtns(menuBtnsShowed, 0.01f);
		ShowSelectRowPopup();
		InitCubes();
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Set when a drag starts on a piece tagged Player. Such a drag does not spin the view, because
	/// the swipe handler treats it as a slice turn.
	/// </summary>
	private bool isOperateCubes = false;
	void OnDragEvent(DragGesture pGesture)
	{
		if (canOperate == false || canRotateCubes == false)
			return;
		switch (pGesture.Phase)
		{
			case ContinuousGesturePhase.Started:
				isOperateCubes = false;
				Ray ray = mainCam.ScreenPointToRay(pGesture.Position);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, 100))
				{
					if (hit.transform.tag == "Player")
					{
						isOperateCubes = true;
					}
				}
				break;
			case ContinuousGesturePhase.Updated:
				if (isOperateCubes == false)
				{
					// Horizontal finger movement spins the view about Y. Vertical movement tilts
					// it about X, clamped to [-90, 90] so the view cannot flip over the top.
					rotateEuler.y += pGesture.DeltaMove.x * Time.deltaTime * rotateSpeed;
					rotateEuler.x = Mathf.Clamp(rotateEuler.x - pGesture.DeltaMove.y * Time.deltaTime * rotateSpeed, -90f, 90f);
					rotateEuler.z = 0;
				}
				break;
			case ContinuousGesturePhase.Ended:
				break;
		}
	}

	/// <summary>
	/// The first raycast gives the touched face's point and normal. The second finds the swipe's
	/// end on the same piece, whose collider is stretched within that face's plane.
	/// </summary>
	void OnSwipeEvent(SwipeGesture pGesture)
	{
		if (canOperate == false || canRotateCubes == false)
			return;
		RaycastHit hit;
		Ray ray = mainCam.ScreenPointToRay(pGesture.StartPosition);
		if (Physics.Raycast(ray, out hit, 100))
		{
			if (hit.transform.tag == "Player")
			{
				Transform pSelectCube = hit.transform;
				Vector3 pStartPoint = hit.point;
				Vector3 pHitNormal = hit.normal;

				Vector3 localPoint = pSelectCube.InverseTransformPoint(hit.point);
				BoxCollider boxCollider = pSelectCube.GetComponent<BoxCollider>();

				Vector3 tempSize = boxCollider.size;
				// A local coordinate at ±0.5 marks the axis of the face that was hit, and that
				// size is kept. The other two sizes grow to 1000, so the end ray still meets the
				// face's plane after the finger leaves the piece. Example: a hit at local (0.2,
				// 0.5, -0.1) keeps y and stretches x and z.
				for (int i = 0; i != 3; ++i)
				{
					if (Mathf.Abs(Mathf.Abs(localPoint[i]) - 0.5f) < 0.0001f)
						continue;
					tempSize[i] = 1000;
				}
				boxCollider.size = tempSize;

				Vector3 pEndPoint = Vector3.right;
				ray = mainCam.ScreenPointToRay(pGesture.Position);
				// Layer mask 1 limits the ray to Unity's Default layer. If the ray hits nothing,
				// the end point stays at Vector3.right.
				if (Physics.Raycast(ray, out hit, 100, 1))
				{
					pEndPoint = hit.point;
				}
				// The collider returns to unit size before the turn, so later raycasts see the
				// piece at its normal size.
				boxCollider.size = Vector3.one;
				TryRotateCubesByAxis(pSelectCube, (pEndPoint - pStartPoint).normalized, pHitNormal);
			}
		}
	}

	/// <summary>
	/// The turn axis is the face normal crossed with the swipe direction, snapped to the world axis
	/// it points along most. Example: normal (0,1,0) and swipe (1,0,0) give (0,0,-1), which snaps
	/// to Vector3.back.
	/// </summary>
	void TryRotateCubesByAxis(Transform pCube, Vector3 pDragDir, Vector3 pNormal)
	{
		Vector3 dir = Vector3.Cross(pNormal, pDragDir);
		float tempVal = 0f;
		float maxVal = Vector3.Dot(dir, worldAxis[0]);
		Vector3 axis = dir;
		foreach (Vector3 nnAxis in worldAxis)
		{
			tempVal = Vector3.Dot(dir, nnAxis);
			if (tempVal >= maxVal)
			{
				maxVal = tempVal;
				axis = nnAxis;
			}
		}
		float axisDis = 0;
		int axisIndex = 0;
		// A swipe parallel to the normal gives a zero cross product, and no turn is made.
		if (dir == Vector3.zero)
			return;
		for (int i = 0; i != 3; ++i)
		{
			if ((int)Mathf.Abs(axis[i]) == 1)
			{
				axisIndex = i;
				// axisDis is the piece's coordinate along the axis, offset by the axis sign. The
				// group test below adds that sign back, so the group is every piece in the same slice.
				axisDis = pCube.position[i] - axis[i];
				break;
			}
		}

		List<Transform> pCubeGroup = new List<Transform>();
		foreach (Transform nnCube in allCubes)
		{
			// The 0.01 tolerance allows for small float error in positions after repeated tweened
			// turns.
			if (Mathf.Abs(nnCube.position[axisIndex] - axis[axisIndex] - axisDis) <= 0.01f)
				pCubeGroup.Add(nnCube);
		}

		// A new turn drops every redo entry after the current index, then is appended and becomes
		// the current entry.
		while (userRotateOperation.Count > userOpeIndex + 1)
		{
			userRotateOperation.RemoveAt(userRotateOperation.Count - 1);
		}
		RotateOperation pOpe = new RotateOperation();
		pOpe.rotateAxis = axis;
		pOpe.cubeGroup = pCubeGroup;
		userRotateOperation.Add(pOpe);
		userOpeIndex = userRotateOperation.Count - 1;
		SetStepBtnUiStatus();

		NorsalixSoundManager.Instance.PlaySound("Sounds/rotate_audio", SoundLayer.Main);

		RotateCubesGroup(pOpe);
	}

	/// <summary>
	/// pDir 1 turns +90 degrees about the axis and -1 turns back, so undo replays the same
	/// operation with -1. groupParent must be at identity rotation when this is called, and the
	/// completion callback restores it.
	/// </summary>
	void RotateCubesGroup(RotateOperation pOpe, int pDir = 1, float pAnimTime = 0.2f)
	{
		foreach (var nnCube in pOpe.cubeGroup)
		{
			nnCube.SetParent(groupParent);
		}
		canRotateCubes = false;
		// SetParent keeps world pose by default. The turn is therefore kept in each piece when it
		// goes back under cubesParent, before groupParent is reset.
		LeanTween.rotateAround(groupParent.gameObject, pOpe.rotateAxis, 90 * pDir, pAnimTime).setOnComplete(() =>
		{
			foreach (var nnCube in pOpe.cubeGroup)
			{
				nnCube.SetParent(cubesParent);
			}
			groupParent.rotation = Quaternion.identity;
			canRotateCubes = true;
		});
	}

	/// <summary>
	/// Redo applies the entry after userOpeIndex and advances. Undo reverses the entry at
	/// userOpeIndex and steps back, possibly to -1.
	/// </summary>
	void SetRotateStep(bool pForward)
	{
		if (canRotateCubes == false)
			return;
		if (pForward)
		{
			if (userOpeIndex < userRotateOperation.Count - 1)
			{
				userOpeIndex++;
				RotateCubesGroup(userRotateOperation[userOpeIndex]);
				SetStepBtnUiStatus();
			}
		}
		else
		{
			// Brings the index back inside the list before undoing. With an empty list it becomes
			// -1 and nothing is undone.
			if (userOpeIndex >= userRotateOperation.Count)
				userOpeIndex = userRotateOperation.Count - 1;

			if (userOpeIndex > -1)
			{
				RotateCubesGroup(userRotateOperation[userOpeIndex], -1);
				userOpeIndex--;
				SetStepBtnUiStatus();
			}
		}
	}

	/// <summary>
	/// Shuffles with curRow*5 random slice turns, for example 15 for a 3x3 grid. History is cleared
	/// and the timer is stopped first. Each turn waits its 0.2 s animation and the end of a frame
	/// before the next one.
	/// </summary>
	IEnumerator StartRandomCubes()
	{
		int pRandomTimes = curRow * 5;
		canRotateCubes = false;

		userRotateOperation = new List<RotateOperation>();
		userOpeIndex = 0;
		SetStepBtnUiStatus();

		recordTime = false;
		curTime = 0;
		SetRecordTimeStatus(recordTime);

		while (pRandomTimes > 0)
		{
			RotateOperation pOpe = new RotateOperation();
			pOpe.rotateAxis = worldAxis[Random.Range(0, worldAxis.Length)];
			Transform pRandomCube = allCubes[Random.Range(0, allCubes.Count)];
			float pDis = 0;
			int axisIndex = 0;
			for (int i = 0; i != 3; ++i)
			{
				if ((int)Mathf.Abs(pOpe.rotateAxis[i]) == 1)
				{
					axisIndex = i;
					pDis = pRandomCube.position[i] - pOpe.rotateAxis[i];
					break;
				}
			}
			foreach (Transform nnCube in allCubes)
			{
				if (Mathf.Abs(nnCube.position[axisIndex] - pOpe.rotateAxis[axisIndex] - pDis) <= 0.09f)
					pOpe.cubeGroup.Add(nnCube);
			}

			// The direction is +1 or -1 with even odds.
			int pDir = Random.value > 0.5f ? 1 : -1;
			float pAnimTime = 0.2f;
			RotateCubesGroup(pOpe, pDir, pAnimTime);
			pRandomTimes--;
			yield return new WaitForSeconds(pAnimTime);
			yield return new WaitForEndOfFrame();
		}
		canRotateCubes = true;
	}

	/// <summary>
	/// Each step button has an enabled and a disabled graphic. Example: with 3 entries and index 2,
	/// previous is enabled and next is disabled. With index -1, previous is disabled and next is
	/// enabled.
	/// </summary>
	void SetStepBtnUiStatus()
	{
		preBtnEnableUi.SetActive(userOpeIndex > -1 && userOpeIndex < userRotateOperation.Count);
		preBtnDisableUi.SetActive(userOpeIndex < 0 || userOpeIndex == userRotateOperation.Count);
		nextBtnEnableUi.SetActive(userOpeIndex < userRotateOperation.Count - 1);
		nextBtnDisableUi.SetActive(userOpeIndex >= userRotateOperation.Count - 1);
	}

	// ============ game play cube
	[Header("游戏界面UI")]
	public Transform rotateParent;
	public Transform scaleParent;
	public Transform cubesParent;
	public bool recordTime = false;
	public float rotateSpeed = 30f;
	public float posZ = 10f;
	public int curRow = 3;

	private readonly float maxSize = 2f;
	private readonly float minSize = 0.4f;

	private readonly float minScaleFactor = 0.4f;
	private readonly float maxScaleFactor = 1.5f;
	public float pinchScaleSpeed = 0.1f;

	public readonly int maxRow = 10;
	public readonly int minRow = 2;

	private int curTime;
	private float timeCount;

	private Vector3 rotateEuler = Vector3.zero;
	public GameObject timeEnableUi;
	public GameObject timeDisableUi;
	public Text timeText;

	public Material[] matGroup;
	private string cubeMaterial = "CubeMaterial_0";
	private string cubePrefab = "CubePrefab_0";

	/// <summary>
	/// The uniform scale of scaleParent moves by the pinch delta and is clamped to [0.4, 1.5].
	/// </summary>
	void OnPinchEvent(PinchGesture pGesture)
	{
		if (canOperate == false)
			return;
		float pFactor = scaleParent.localScale.x;
		pFactor = Mathf.Clamp(pFactor + pGesture.Delta * Time.deltaTime * pinchScaleSpeed, minScaleFactor, maxScaleFactor);
		scaleParent.localScale = Vector3.one * pFactor;
	}

	/// <summary>
	/// When Time.time passes timeCount, the timer adds one second and sets the next tick a second
	/// later. Nothing here runs while a popup is open.
	/// </summary>
	void Update()
	{
		if (canOperate)
		{
			if (recordTime && timeCount < Time.time)
			{
				timeCount = Time.time + 1;
				curTime += 1;
				UpdateTimeText();
			}
			// The view eases toward rotateEuler rather than snapping to it.
			rotateParent.rotation = Quaternion.Lerp(rotateParent.rotation, Quaternion.Euler(rotateEuler), Time.deltaTime * 20);
		}
	}

	/// <summary>
	/// The row picker, shuffle and reset act only when no slice turn is in progress.
	/// </summary>
	void OnButtonClickedEvents(string pBtnName)
	{
		switch (pBtnName)
		{
			case "BackToStartBtn":
				break;
			case "MapMenuBtn":
				menuBtnsShowed = !menuBtnsShowed;
				ShowOrHideMenuBtns(menuBtnsShowed);
				break;
			case "MapSelectRowPopupBtn":
				if (canRotateCubes)
				{
					ShowSelectRowPopup();
				}
				break;
			case "MapStoreBtn":
				NorsalixDialogManager.Instance.CreateNewDialog("GameStorePopup");
				break;
			case "PreStepBtn":
				SetRotateStep(false);
				break;
			case "NextStepBtn":
				SetRotateStep(true);
				break;
			case "RandomCubesBtn":
				if (canRotateCubes)
				{
					StartCoroutine(StartRandomCubes());
				}
				break;
			case "ResetCubesBtn":
				if (canRotateCubes)
				{
					foreach (var nnCube in allCubes)
					{
						nnCube.rotation = Quaternion.identity;
					}
					userRotateOperation.Clear();
					userOpeIndex = 0;
					SetStepBtnUiStatus();

					recordTime = false;
					curTime = 0;
					SetRecordTimeStatus(recordTime);
				}
				break;
			case "ResumeAngleBtn":
				// rotateEuler is synced to the restored angle. Without that, Update would lerp the
				// view back to the old target.
				rotateParent.localEulerAngles = new Vector3(30, 45, 0);
				rotateEuler = rotateParent.rotation.eulerAngles;
				scaleParent.localScale = Vector3.one * 0.75f;
				break;
			case "RecordTimeBtn":
				recordTime = !recordTime;
				SetRecordTimeStatus(recordTime);
				break;
			case "RateUsBtn":
				NorsalixPluginManager.Instance.RateGame();
				break;
			case "ContactUsBtn":
				NorsalixPluginManager.Instance.ContactUs(string.Empty);
				break;
			case "SettingShareBtn":
				StartCoroutine(TakeScreenShot());
				break;
			case "SettingBtn":
				NorsalixDialogManager.Instance.CreateNewDialog("GameSettingPopup");
				break;
		}
	}

	/// <summary>
	/// Slides the three menu buttons to stacked offsets -140, -270 and -400 and grows the
	/// background height to 450, or returns them all to 0. Any running background tween is
	/// cancelled first, so quick toggles do not overlap.
	/// </summary>
	void ShowOrHideMenuBtns(bool pShow, float pAnimTime = 0.2f)
	{
		float pShowY = pShow ? -140 : 0f;
		LeanTween.moveLocalY(selectRowBtn, pShowY, pAnimTime);
		pShowY = pShow ? -270 : 0f;
		LeanTween.moveLocalY(randomBtn, pShowY, pAnimTime);
		pShowY = pShow ? -400 : 0f;
		LeanTween.moveLocalY(resetBtn, pShowY, pAnimTime);
		LeanTween.cancel(menuBgUi.gameObject);
		Vector2 pSize = menuBgUi.sizeDelta;
		float pShowSize = pShow ? 450 : 0f;
		LeanTween.value(menuBgUi.gameObject, pSize.y, pShowSize, pAnimTime).setOnUpdate((f) =>
		{
			pSize.y = f;
			menuBgUi.sizeDelta = pSize;
		});
	}

	#region back button
	/// <summary>
	/// Returning true reports the back key as handled, and the application quits.
	/// </summary>
	public bool ProcessBackKeyEvent()
	{
		QuitGame();
		return true;
	}
	void QuitGame()
	{
		Application.Quit();
	}
	#endregion

	void OnPopupClosedEvent(string pPopupKey)
	{
		switch (pPopupKey)
		{
			case "SelectTexturePopup":
				break;
			case "GameFinishedPopup":
				break;
		}
	}

	void ShowSelectRowPopup()
	{
		NorsalixDialogManager.Instance.CreateNewDialog("GameSelectRowPopup");
	}

	/// <summary>
	/// Renders the main camera at half the canvas size, writes the result as a PNG to the plugin's
	/// share path, then calls native sharing. UI touch stays disabled until sharing is called.
	/// </summary>
	IEnumerator TakeScreenShot()
	{
		NorsalixEvents.enableUiTouch = false;
		string pFilePath = NorsalixPluginManager.Instance.shareTexturePath;
		var pRectTrans = mainCam.GetComponentInChildren<CanvasScaler>().GetComponent<RectTransform>();
		int pWidth = (int)(pRectTrans.sizeDelta.x * 0.5f);
		int pHeight = (int)(pRectTrans.sizeDelta.y * 0.5f);

		Texture2D screenshotTexture = new Texture2D(pWidth, pHeight, TextureFormat.RGB24, false);
		RenderTexture screenRT = new RenderTexture(pWidth, pHeight, 24);
		mainCam.targetTexture = screenRT;
		mainCam.Render();
		// ReadPixels reads from RenderTexture.active, so the render target is made active first.
		// Both the camera target and the active texture are cleared afterwards.
		RenderTexture.active = screenRT;
		screenshotTexture.ReadPixels(new Rect(0, 0, pWidth, pHeight), 0, 0);

		mainCam.targetTexture = null;
		RenderTexture.active = null;

		screenRT.Release();
		GameObject.Destroy(screenRT);

		screenshotTexture.Apply();
		screenRT = null;

		if (File.Exists(pFilePath))
		{
			File.Delete(pFilePath);
		}
		File.WriteAllBytes(pFilePath, screenshotTexture.EncodeToPNG());
		GameObject.Destroy(screenshotTexture);
		// Waits frame by frame until the file is present before sharing.
		while (true)
		{
			if (File.Exists(pFilePath))
			{
				break;
			}
			yield return new WaitForEndOfFrame();
		}
		NorsalixPluginManager.Instance.ShareGameNative();
		NorsalixEvents.enableUiTouch = true;
	}

	/// <summary>
	/// Rebuilds the puzzle for curRow. Pieces sit on a grid centred at the origin, from
	/// -(curRow-1)/2 to +(curRow-1)/2 in steps of 1. Example: curRow 3 gives -1, 0 and 1 on each
	/// axis.
	/// </summary>
	public void InitCubes()
	{
		float tempX = (-curRow * 0.5f) + 0.5f;
		float tempY = (-curRow * 0.5f) + 0.5f;
		float tempZ = (-curRow * 0.5f) + 0.5f;

		matGroup = new Material[6];
		for (int i = 0; i < 6; i++)
		{
			matGroup[i] = Resources.Load<Material>(cubeMaterial + "_" + i.ToString());
		}

		// The parent scale keeps the overall size fixed at maxRow*minSize/curRow. That gives about
		// 1.33 for 3 rows and 0.4 for 10.
		float pScale = (maxRow * minSize) / curRow;
		cubesParent.localScale = pScale * Vector3.one;

		rotateParent.localEulerAngles = new Vector3(30, 45, 0);
		rotateEuler = rotateParent.rotation.eulerAngles;
		scaleParent.localScale = Vector3.one * 0.75f;

		for (int i = 0; i < cubesParent.childCount; i++)
		{
			Destroy(cubesParent.GetChild(i).gameObject);
		}

		int totalIndex = 0;
		allCubes = new List<Transform>();
		userRotateOperation = new List<RotateOperation>();
		userOpeIndex = 0;
		SetStepBtnUiStatus();

		for (int y = 0; y < curRow; y++)
		{
			for (int z = 0; z < curRow; z++)
			{
				for (int x = 0; x < curRow; x++)
				{
					float xp = tempX + x;
					float yp = tempY + y;
					float zp = tempZ + z;
					// A piece is skipped when it lies at least one unit inside the outer shell on
					// all three axes. For curRow 3 only (0,0,0) is skipped, leaving 26 pieces. For
					// curRow 2 none is skipped.
					if ((Mathf.Abs(tempX) - Mathf.Abs(xp)) >= 1f && (Mathf.Abs(tempY) - Mathf.Abs(yp)) >= 1f && (Mathf.Abs(tempZ) - Mathf.Abs(zp)) >= 1f)
						continue;
					GameObject pPrefab = Resources.Load<GameObject>(cubePrefab);
					pPrefab = Instantiate(pPrefab);
					pPrefab.name = string.Format("CubePrefab_{0}[{1}_{2}_{3}]", totalIndex, xp, yp, zp);
					for (int i = 0; i < 6; i++)
					{
						// The first six children of each piece take the six face materials in
						// order.
						pPrefab.transform.GetChild(i).GetComponent<Renderer>().material = matGroup[i];
					}
					pPrefab.transform.SetParent(cubesParent);
					pPrefab.transform.localScale = Vector3.one;
					pPrefab.transform.localEulerAngles = Vector3.zero;
					pPrefab.transform.localPosition = new Vector3(xp, yp, zp);
					allCubes.Add(pPrefab.transform);
					totalIndex++;
				}
			}
		}

		canRotateCubes = true;
		recordTime = false;
		curTime = 0;
		SetRecordTimeStatus(recordTime);

		ShowPageAds();
	}

	/// <summary>
	/// Starting resets the count to zero and schedules the first tick one second ahead. Stopping
	/// leaves curTime unchanged.
	/// </summary>
	public void SetRecordTimeStatus(bool pStart)
	{
		if (pStart)
		{
			curTime = 0;
			timeCount = Time.time + 1;
		}
		timeEnableUi.SetActive(pStart);
		timeDisableUi.SetActive(!pStart);
		UpdateTimeText();
	}

	void UpdateTimeText()
	{
		// Example: 3725 seconds shows as 01:02:05. Only TimeSpan.Hours is shown, so whole days
		// drop out of the display.
		System.TimeSpan t = System.TimeSpan.FromSeconds(curTime);
		timeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
			t.Hours, t.Minutes, t.Seconds);
	}

	#region properties
	/// <summary>
	/// True while the dialog manager reports no popup. It gates gestures, pinch and Update.
	/// </summary>
	bool canOperate
	{
		get
		{
			return NorsalixDialogManager.Instance.hasPopup == false;
		}
	}
	#endregion
	#region  ads 
	void ShowPageAds()
	{
		if (SelneLiaManager.Instance.IsPageAdsReady)
		{
			SelneLiaManager.Instance.ShowPageAds();
		}
	}
	#endregion
}
