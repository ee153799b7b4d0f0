/*
 * Builds and runs a start screen: a vertically scrolling three-column grid of alphabet letters,
 * each with its character animation, with cross-promo icons placed at configured cells, plus block
 * navigation buttons and dots. Start runs the steps in a fixed order: CreateGrid,
 * CreateNavigationMenu, StretchPaper, LoadItems, SetGridStartPosition, FinishLoading. Each step
 * relies on state the earlier ones set. _letterPositionsInGrid maps every grid cell to a 1-based
 * letter or -1 for a promo cell, and both loading and start positioning read it. _blocksLPos holds
 * one scroll offset per screenful of rows. Tweens, drag events and UpdateActiveBlockIndex use it
 * to keep the active block, buttons and dots in sync. Update polls the global lock state to enable
 * the scroll view once and then toggle dragging.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Beldero.Utils;
using DG.Tweening;
using UnityEngine.UI;
using RENNOVIA.Services.CrossPromotion;

public class StartScreenController : MonoBehaviour {
	public Transform letterPoolTr;
	public Transform persPoolTr;
	public GameObject alphabetItemTouchTml;
	public GameObject alphabetItemLockTml;
	public GameObject mainInAppCompObj;
	public GameObject promoItemLockerTml;
	public GameObject promoContainerObj;
	public BackgroundAnimationCtrl bckgAnimCtrl;
	public GameObject upBtn;
	public GameObject downBtn;
	public GameObject navigationDotTml;
	public Renderer infoBtnRend;
	public Renderer cpStampRend;
	public ScrollRectMT scrollViewCtrl;
	public GameObject paperObj;
	/// <summary>
	/// Message names that the block buttons and dots broadcast; Awake subscribes to them and
	/// OnDestroy unsubscribes.
	/// </summary>
	public static string blockNavigationBtnMsg = "TouchOnBlockNavigationBtn";
	public static string changeBlockBtnMsg = "TouchOnChangeBlockBtn";
	public Vector2 itemSize;
	public Vector2 distanceBetweenItems;
	public float extraTopMargin;
	public float blankSpace;
	public float nextBlockDuration;
	public float easeValue = 1.7f;
	public Ease easeType;
	public float animVolume = 1.0f;
	/// <summary>
	/// While true, Update leaves scroll dragging alone; it is cleared after the first unlock and
	/// after each block change finishes.
	/// </summary>
	public static bool disableScrollAutoLock = true;
	public GameObject newAppObj;
	
	public static bool lockTouch = false;
	/// <summary>
	/// Read once by FinishLoading and reset there, so the final effect plays only on the load that
	/// saw it set.
	/// </summary>
	public static bool showGameFinalEffect = false;
	public static bool showGetFullVersionView = false;
	
	ChangeLetterBlockBtn _upBtnCompContainer;
	ChangeLetterBlockBtn _downBtnCompContainer;
	
	/// <summary>
	/// Every grid line holds this many cells; line breaks and column positions in CreateGrid come
	/// from it.
	/// </summary>
	const int _COLUMN_NUMBER = 3;
	/// <summary>
	/// Overwritten in CreateGrid from camera height; it sets how many lines form one navigation
	/// block.
	/// </summary>
	int _numberOfVisibleRows = 3;
	LetterBlockNavigationBtn [] _navigationDots;
	List<Transform> _itemsTr;
	List<Transform> _linesTr;
	/// <summary>
	/// One entry per grid cell in grid order: -1 marks a promo icon cell, any other value is the
	/// 1-based letter position in the alphabet.
	/// </summary>
	int[] _letterPositionsInGrid;
	int _numberOfBlocks, _activeBlockIndex;
	/// <summary>
	/// Range of content anchored Y between the top of the grid and the position where the content
	/// bottom meets the screen bottom; block and start positions are clamped into it.
	/// </summary>
	float _maxStableYPos , _minStableYPos;
	
	List<GameObject> _visiblePersesScenarios;
	GameObject _activePers;
	List<string> _visiblePersesToPlay;
	List<string> _visiblePersesToWait;
	
	List<int> _visibleItemsPool;
	bool _noNavigationBlock;
	/// <summary>
	/// Content anchored position for each block, indexed by block number, built at the end of
	/// CreateGrid.
	/// </summary>
	Vector2[] _blocksLPos;
	/// <summary>
	/// Last drag-enabled state Update applied; compared against the global lock flag to detect
	/// changes.
	/// </summary>
	bool _enableScrollDrag;
	/// <summary>
	/// True until the global locks first clear, after which Update enables the scroll view itself.
	/// </summary>
	bool _waitForFirstUnlock;
	
	List<PromoIconCopy> _icons;
	/// <summary>
	/// Next unused entry of _icons; promo cells take icons in grid order.
	/// </summary>
	int _iconsCounter;
	bool _langChanged;

	/// <summary>
	/// Lazily fetches the up button component on first use.
	/// </summary>
	private ChangeLetterBlockBtn _UpBtnComp{
		get{
			if (_upBtnCompContainer == null)
				_upBtnCompContainer = upBtn.GetComponent<ChangeLetterBlockBtn>();
			
			return _upBtnCompContainer;
		}
	}
	
	/// <summary>
	/// The down button also receives the block count on first fetch, so this must not be read
	/// before CreateGrid sets _numberOfBlocks.
	/// </summary>
	private ChangeLetterBlockBtn _DownBtnComp{
		get{
			if (_downBtnCompContainer == null){
				_downBtnCompContainer = downBtn.GetComponent<ChangeLetterBlockBtn>();
				_downBtnCompContainer.SetNumberOfBlocks(_numberOfBlocks);
			}
			
			return _downBtnCompContainer;
		}
	}
	
	/// <summary>
	/// Broadcasts the lock state to listeners and mirrors it in the static lockTouch that Update
	/// and the block tween completion read.
	/// </summary>
	public static void LockStartScreen(bool value){
		Messenger.Broadcast<bool>(LA_UIEventProxyState.stampAndLockEvent, value);
		lockTouch = value;
	}
	
	public void OnScrollRectValueChanged(Vector2 inputPos){
		UpdateActiveBlockIndex();
	}
	
	/// <summary>
	/// Kills any tween running on the content and reports whether one was running, so a drag can
	/// tell it interrupted a block change.
	/// </summary>
	bool StopScrollTweens(){
		var tweening = DOTween.IsTweening(scrollViewCtrl.content);
		if(tweening)
			scrollViewCtrl.content.DOKill();
		
		return tweening;
	}
	
	/// <summary>
	/// Elastic is used while the user drags; Unrestricted is used during block tweens so
	/// ScrollRect's elastic pull does not fight the tween.
	/// </summary>
	void SetScrollSnapMode(bool restricted){
		if (restricted)
			scrollViewCtrl.movementType = ScrollRect.MovementType.Elastic;
		else
			scrollViewCtrl.movementType = ScrollRect.MovementType.Unrestricted;
	}
	
	// convert worldSpace point to rectTransform local position in parent coordinates system
	Vector2 ConvertFromWorldToRectTransform(Vector3 worldPos){
		Vector2 resPos;
		Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
		
		RectTransformUtility.ScreenPointToLocalPointInRectangle(scrollViewCtrl.content,
			new Vector2(screenPos.x, screenPos.y), Camera.main, out resPos);
		return resPos;
	}
	
	// convert worldSpace point to rectTransform local position in parent coordinates system (for the Y axis)
	Vector2 ConvertFromWorldToRectTransform(float worldYPos){
		Vector2 resPos;
		Vector3 screenPos = Camera.main.WorldToScreenPoint(new Vector3(0f, worldYPos, 0f));
		
		RectTransformUtility.ScreenPointToLocalPointInRectangle(scrollViewCtrl.content,
			new Vector2(screenPos.x, screenPos.y), Camera.main, out resPos);
		return resPos;
	}
	
	/// <summary>
	/// Fills the content with line objects and cell objects, then derives content height, rows per
	/// screen, block count and per-block scroll offsets. Example: 26 letters and two icon places 4
	/// and 10 give 28 cells; cells 3 and 9 (0-based) are marked -1, and the other cells receive
	/// letters 1 to 26 in order. Places are 1-based and must fall inside the cell count.
	/// </summary>
	void CreateGrid(){
		_linesTr = new List<Transform>();
		_itemsTr = new List<Transform>();
		
		_icons = CrossManager.instance.GetIconCopiesForCurrentLanguage();
		var iconPlaces = CrossPromoRSControl.GetPlaces(AppState.instance.currentLang);
		// Only as many icons as both lists can supply are placed.
		var iconsCount = Mathf.Min(_icons.Count, iconPlaces.Count);
		var gridItemsCount = AlphabetsData.AlphabetLength + iconsCount;
		_letterPositionsInGrid = new int[gridItemsCount];
		if(iconsCount > 0){
			for(int i = 0; i < iconsCount; i++){
				_letterPositionsInGrid[iconPlaces[i] - 1] = -1;
			}
		}

		float wholeWidthInUnits = itemSize.x * _COLUMN_NUMBER + distanceBetweenItems.x * (_COLUMN_NUMBER - 1);
		float cellWidthInUnits = wholeWidthInUnits/_COLUMN_NUMBER;
		
		// first line and first item horizontal zero rectTransform position
		Vector3 firstPointPos = ConvertFromWorldToRectTransform(new Vector3(Camera.main.transform.localPosition.x - wholeWidthInUnits * 0.5f,
		                                                                    Camera.main.transform.localPosition.y + Camera.main.orthographicSize - extraTopMargin, 0));

		// World unit distances are divided by this scale to turn them into content local offsets.
		Canvas canvasComp = FindObjectOfType<Canvas>();
		Vector3 localCanvasScale = canvasComp.transform.localScale;
		
		Transform lineTr = null;
		Transform itemTr = null;
		Vector3 localPos = Vector3.zero;
		int letterPosInAlphabet = 1;
		for(int i = 1; i <= gridItemsCount; i++){
			// create a line block
			if(i % _COLUMN_NUMBER == 1){
				int lineIndex = i / _COLUMN_NUMBER + 1;
				
				lineTr = new GameObject(lineIndex.ToString()).transform;
				lineTr.parent = scrollViewCtrl.content;
				lineTr.localPosition = Vector3.zero;
				lineTr.localScale = Vector3.one;
				lineTr.rotation = Quaternion.identity;
				
				localPos = Vector3.zero;
				localPos.y = firstPointPos.y - (distanceBetweenItems.y * lineIndex + (lineIndex - 0.5f) * itemSize.y)/localCanvasScale.y;
				lineTr.localPosition = localPos;
				
				_linesTr.Add(lineTr);
			}
			
			// Letter cells receive the next letter number here, so letters keep alphabet order
			// while skipping promo cells.
			if(_letterPositionsInGrid[i-1] != -1){ // letter item
				_letterPositionsInGrid[i-1] = letterPosInAlphabet;
				letterPosInAlphabet++;
				itemTr = (Instantiate(alphabetItemTouchTml) as GameObject).transform;
			}
			else{ // promo item
				itemTr = (Instantiate(promoItemLockerTml) as GameObject).transform;
			}
		
			Transform gridItemTr = new GameObject(i.ToString()).transform;
			gridItemTr.parent = lineTr;
			
			localPos = Vector3.zero;
			// Column center: with cellWidthInUnits 300, columns 0, 1 and 2 sit 150, 450 and 750
			// units right of the left edge (before scaling).
			localPos.x = firstPointPos.x + (cellWidthInUnits*0.5f + cellWidthInUnits * ((i-1) % _COLUMN_NUMBER))/localCanvasScale.y;
			gridItemTr.localPosition = localPos;
			
			itemTr.gameObject.name = i.ToString();
			itemTr.parent = gridItemTr;
			itemTr.gameObject.SetActive(true);
			itemTr.localPosition = Vector3.zero;
			
			_itemsTr.Add(itemTr);
		}

		Vector3 pos = _linesTr[_linesTr.Count - 1].localPosition;
		// Bottom of the last line's item plus one spacing; it is negative local Y, so its negation
		// becomes the content height.
		float wholeHeightInUnits = pos.y - (itemSize.y * 0.5f + distanceBetweenItems.y)/localCanvasScale.y;

		Vector2 contentDelta = scrollViewCtrl.content.sizeDelta;
		contentDelta.y = -wholeHeightInUnits;
		scrollViewCtrl.content.sizeDelta = contentDelta;

		// Screen height below the top margin divided by the row pitch. A fraction above 0.98
		// rounds up (3.99 gives 4 rows); otherwise it rounds down (3.5 gives 3).
		float fractNum = ((Camera.main.orthographicSize * 2f - extraTopMargin) / (itemSize.y + distanceBetweenItems.y));
		if (fractNum - Math.Truncate(fractNum) > 0.98f)
			_numberOfVisibleRows = Mathf.CeilToInt(fractNum);
		else
			_numberOfVisibleRows = Mathf.FloorToInt(fractNum);
		
		// Ceiling division: 10 lines with 3 visible rows give 4 blocks.
		_numberOfBlocks = _linesTr.Count/_numberOfVisibleRows;
		if(_linesTr.Count%_numberOfVisibleRows > 0)
			_numberOfBlocks++;
		
		_minStableYPos = scrollViewCtrl.content.anchoredPosition.y;
		
		// Screen bottom in content local space. Its distance above the content rect bottom is how
		// far the content can scroll before its end reaches the screen bottom.
		Vector3 pos1 = ConvertFromWorldToRectTransform(Camera.main.transform.position.y -  Camera.main.orthographicSize);
		float yShift = pos1.y - scrollViewCtrl.content.rect.min.y;

		_maxStableYPos = _minStableYPos + yShift;
		
		// Block offsets are measured from the second line, so the grid needs at least two lines.
		// Block i targets line i * rows + 1, clamped to the last line. With 3 rows and 10 lines,
		// block 1 targets line index 4 and block 3 targets index 10, clamped to 9. Each offset is
		// then clamped into the stable range, which puts block 0 at _minStableYPos.
		float firstLineYPos = _linesTr[1].localPosition.y;
		Vector2 targetPos = scrollViewCtrl.content.anchoredPosition;
		
		_blocksLPos = new Vector2[_numberOfBlocks];
		for(int i = 0; i < _numberOfBlocks; i++){
			int neededLineIndex = Mathf.Clamp(i * _numberOfVisibleRows + 1, 0, _linesTr.Count - 1);
			targetPos.y = Mathf.Clamp(firstLineYPos - _linesTr[neededLineIndex].localPosition.y,
			                                      _minStableYPos,
			                                      _maxStableYPos);
            _blocksLPos[i] = targetPos;
		}
	}
	
	/// <summary>
	/// Scales the paper backdrop to the full screen width and to the content height plus two extra
	/// screen heights. It centers the visible bounds on the content, tiles the texture to match the
	/// scale, and parents the paper to the content so it scrolls with the grid.
	/// </summary>
	void StretchPaper(){
		if(paperObj == null)
			return;
		
		Renderer rend = paperObj.GetObjRend();
		if(rend == null)
			return;
		
		Vector3[] corners = new Vector3[4];
		scrollViewCtrl.content.GetWorldCorners(corners);
		
		float scrollViewH = corners[1].y - corners[0].y;
		
		// here we stretch paper a little more than height of the content to show it in top and bottom availability zone correctly
		scrollViewH += Camera.main.orthographicSize * 2f * 2f;
		
		float worldWidth = Camera.main.orthographicSize * Camera.main.aspect * 2f;
		
		var tbounds = rend.GetRendBounds();
		// Offset of the renderer's bounds center from the object pivot, as a fraction of the
		// bounds size. It is used so the bounds center, not the pivot, lands on the content
		// middle.
		Vector2 rendCenterShift = new Vector2((tbounds.center.x - paperObj.transform.position.x) / tbounds.size.x,
		                                      (tbounds.center.y - paperObj.transform.position.y) / tbounds.size.y);
		
		Vector3 paperScale = paperObj.transform.localScale;
		Vector3 paperPos = paperObj.transform.position;
		// Dividing the bounds size by the current scale gives the unscaled size, so the new scale
		// maps it exactly to the target size.
		paperScale.x = worldWidth / (tbounds.size.x / paperScale.x);
		paperScale.y = scrollViewH / (tbounds.size.y / paperScale.y);
		paperPos.x = 0f;
		paperPos.y = (corners[0].y + corners[1].y) * 0.5f - rendCenterShift.y * scrollViewH;
		
		paperObj.transform.localScale = paperScale;
		paperObj.transform.position = paperPos;
		
		Material rendMat = rend.material;
		// Texture tiling and reparenting happen only when the material has a main texture.
		if(rendMat == null || rendMat.mainTexture == null)
			return;
		
		rendMat.mainTextureScale = new Vector2(paperObj.transform.localScale.x, paperObj.transform.localScale.y);
		paperObj.transform.parent = scrollViewCtrl.content;
	}
	
	/// <summary>
	/// Cell indices passed to LoadItem are 1-based. Loaded objects start inactive and are switched
	/// on by ActivateItem after placement.
	/// </summary>
	void LoadItems(){
		if(bckgAnimCtrl != null)
			bckgAnimCtrl.Init(itemSize);
		
		for(int i = 1; i <= _itemsTr.Count; i++){
			LoadItem(i);
			ActivateItem(_itemsTr[i-1]);
		}
	}
	
	void SetGridStartPosition(){
		int curLetterIndex = GameProgress.GetCurrentLetterIndex();
		int curLetterPos = 0;
		
		for(int i = 0; i < _letterPositionsInGrid.Length; i++){
			if(_letterPositionsInGrid[i] == curLetterIndex){
				curLetterPos = i;
				break;
			}
		}
		
    	int firstItemLinePos = curLetterPos/_COLUMN_NUMBER;
		
		Vector3 pos = (Vector3)scrollViewCtrl.content.anchoredPosition;
		
		pos.y = Mathf.Clamp(ConvertFromWorldToRectTransform(0).y - _linesTr[firstItemLinePos].localPosition.y,
		                    _minStableYPos, _maxStableYPos);
		
		scrollViewCtrl.content.anchoredPosition = (Vector2)pos;
	}
	
	/// <summary>
	/// Waits one frame end, then triggers the purchase button's Touch with the current letter
	/// index.
	/// </summary>
	IEnumerator ShowGetFullVersionView(){
		yield return new WaitForEndOfFrame();
		
		var iapButton = mainInAppCompObj.GetComponent<IAPUILockButtonWithUA>();
		if (iapButton != null)
		{
			iapButton.letterIndex = GameProgress.GetCurrentLetterIndex();
			iapButton.Invoke("Touch", 0f);
		}
	}
	
	/// <summary>
	/// Refreshes the active block, starts the background animations, releases the screen lock, and
	/// arms screen dimming after 180 seconds plus the escape button.
	/// </summary>
	void UnlockOnStart(){
		UpdateActiveBlockIndex();
		
		if(bckgAnimCtrl != null)
			bckgAnimCtrl.Run();
		
		LockStartScreen(false);
		ScreenDimmer.EnableDimmingAfter(180.0f);
		EscapeBtnProcessor.Enable(true);
	}
	
	/// <summary>
	/// Either plays the final game effect, which calls UnlockOnStart when done, or unlocks
	/// immediately.
	/// </summary>
	void FinishLoading(){
		mainInAppCompObj.SetActive(true);
		GlobalSingletonBehaviour<GUIScreenFaderController>.instance.FadeOut();
		
		if(showGameFinalEffect){
			showGameFinalEffect = false;
			StartCoroutine(FinishGameEffect());
		}
		else{
			UnlockOnStart();
		}
	}
	
	// loads item to its place marked by itemIndex (i.e. for _itemsTr[itemIndex-1])
	void LoadItem(int itemIndex){
		if(itemIndex < 1 || itemIndex > _itemsTr.Count)
			return;
		
		if(_letterPositionsInGrid[itemIndex-1] != -1){ // letter
			LoadLetterAndPers(itemIndex);
		}
		else{ // banner
			LoadPromoBanner(itemIndex);
		}
	}

	/// <summary>
	/// Places the letter at the left of the cell, scaled to the cell height. It fits the character
	/// into the remaining width and height, anchored to the letter's bounds. It adds a touch
	/// collider and, for letters past the free count, a purchase lock. Letter bounds in cell-local
	/// space feed both the character and lock placement, so the letter must be laid out first.
	/// </summary>
	void LoadLetterAndPers(int itemIndex){
		int letterInAlphbt = _letterPositionsInGrid[itemIndex-1];
		Vector3 rendMaxPointLetter = Vector3.zero;
		Vector3 rendMinPointLetter = Vector3.zero;
		float extraHeightAboveLetter = 0.0f;
		float extraHeightBelowLetter = 0.0f;
		
		GameObject obj = PrefabLoader.LoadPlainLetterPrefab(letterInAlphbt, letterPoolTr);
		if(obj != null)
			obj = Instantiate(obj) as GameObject;
		if(obj != null){
			obj.SetActive(false);
			obj.transform.parent = _itemsTr[itemIndex-1];
			
			float extraShiftFromLeftEdge = 0.0f;
			LetterData letterData = obj.GetComponent<LetterData>();
			if(letterData != null){
				extraHeightBelowLetter = letterData.extraHeightBelowLetter;
				extraHeightAboveLetter = letterData.GetExtraHeightAboveLetter(false);
				extraShiftFromLeftEdge = letterData.extraShiftFromLeft;
			}
			
			var letterRendSize = obj.GetRendSize();
			// Extra space above and below the glyph is excluded, so the glyph itself fills
			// itemSize.y. Example: rendered height 500 with 50 above and 50 below leaves 400;
			// itemSize.y 200 gives scaleK 0.5.
			letterRendSize.y -= extraHeightAboveLetter + extraHeightBelowLetter;
			float scaleK = itemSize.y/letterRendSize.y;
			obj.transform.localScale = scaleK * Alphabets.GetLetterLangScale(letterInAlphbt);
			extraHeightBelowLetter *= scaleK;
			extraHeightAboveLetter *= scaleK;
			
			// Left-aligns the letter: the cell's left edge plus half the scaled letter width, plus
			// the letter's own extra shift.
			obj.transform.localPosition = new Vector3(-0.5f * itemSize.x + 0.5f * scaleK * letterRendSize.x
			                                          + extraShiftFromLeftEdge, 0, 0);
			
			var tbounds = obj.GetRendBounds();
			rendMinPointLetter = _itemsTr[itemIndex-1].InverseTransformPoint(tbounds.min);
			rendMaxPointLetter = _itemsTr[itemIndex-1].InverseTransformPoint(tbounds.max);
		}
		
		GameObject persObj = PrefabLoader.LoadPers(letterInAlphbt, persPoolTr);
		if(persObj != null)
			persObj = Instantiate(persObj) as GameObject;
		if(persObj != null){
			persObj.SetActive(false); // to disable all child objects
			persObj.transform.parent = _itemsTr[itemIndex-1];
			
			if (GameProgress.NeedToGetLangProgress)
			{
				var getObjDrawSt = persObj.AddComponent<GetObjectDrawState>();
				if (getObjDrawSt != null)
				{
					getObjDrawSt.letterIndex = letterInAlphbt;
					// Random.Range with integers excludes the upper bound, so the delay is 3 to 9
					// frames.
					getObjDrawSt.delayInFrames = UnityEngine.Random.Range(3, 10);
				}
			}
			
			Transform actionInPersTr = persObj.transform.Find("ACT");
			
			if(actionInPersTr != null){
				ScenarioPlayer player = actionInPersTr.GetComponent<ScenarioPlayer>();
				var source_code = player.source_code;
				var sound_lines = source_code.lines;
				// Every scenario line mentioning anim or sound gets its volume set to animVolume,
				// except lines already at V=0.
				for (var i = 0; i < sound_lines.Length; i++)
				{
					if (sound_lines[i].Contains("anim") || sound_lines[i].Contains("sound"))
					{
						if (!sound_lines [i].Contains("V=0"))
							sound_lines[i] = ScenarioTools.SetVolume (sound_lines[i], animVolume);
					}
				}
				source_code.lines = sound_lines;
				actionInPersTr.gameObject.name = "ACT_" + letterInAlphbt;
				
				// calculation of pers scale factor
				PersParamsInGrid persParams = actionInPersTr.GetComponent<PersParamsInGrid>();
				
				if (persParams != null)
				{
					persParams.SetPositions();
				}
				
				Transform persLeftTop = actionInPersTr.Find("leftTop");
				Transform persRightBottom = actionInPersTr.Find("rightBottom");
				
				float pletterWidthInUnits = rendMaxPointLetter.x - rendMinPointLetter.x;

				// The character box gets the cell width minus 0.75 of the letter width, and the
				// full cell height; the smaller factor keeps it inside both. Example: cell
				// 300x200, letter 100 wide, box 450x300 gives factorW 0.5 and factorH 0.667, so
				// 0.5.
				float factorW = (itemSize.x - 0.75f * pletterWidthInUnits) / (persRightBottom.localPosition.x - persLeftTop.localPosition.x);
				float factorH = (itemSize.y) / (persLeftTop.localPosition.y - persRightBottom.localPosition.y);
				
				float factor = Mathf.Min(factorW, factorH);
				persObj.transform.localScale = factor * Vector3.one;
				
				Vector3 dl = Vector3.zero;
				if (persParams != null)
				{
					// Min puts the box's left edge 0.75 letter widths from the cell's left edge.
					// Center centers the box in the remaining span. Any other anchor puts its
					// right edge on the cell's right edge.
					if (persParams.horizontalAnchor == PersParamsInGrid.AnchorType.Min)
					{
						dl.x = -0.5f*itemSize.x + 0.75f*pletterWidthInUnits + (persObj.transform.position.x - persLeftTop.position.x);
					}
					else if (persParams.horizontalAnchor == PersParamsInGrid.AnchorType.Center)
					{
						float xc = (persRightBottom.position.x + persLeftTop.position.x) * 0.5f;
						dl.x = 0.5f*itemSize.x - (itemSize.x - pletterWidthInUnits*0.75f) * 0.5f - (xc - persObj.transform.position.x);
					}
					else
					{
						dl.x = 0.5f*itemSize.x - (persRightBottom.position.x - persObj.transform.position.x);
					}
					
					// Min rests the box bottom on the letter baseline. Center centers the box
					// vertically on the cell. Any other anchor aligns the box top with the glyph
					// top.
					if (persParams.verticalAnchor == PersParamsInGrid.AnchorType.Min)
					{
						dl.y = rendMinPointLetter.y + extraHeightBelowLetter +
							(persObj.transform.position.y - persRightBottom.position.y);
					}
					else if (persParams.verticalAnchor == PersParamsInGrid.AnchorType.Center)
					{
						float s = 0.5f*(persLeftTop.localPosition.y - persRightBottom.localPosition.y) * factor;
						dl.y = s -(persLeftTop.position.y - persObj.transform.position.y);
					}
					else
					{
						dl.y = rendMaxPointLetter.y - extraHeightAboveLetter - (persLeftTop.position.y - persObj.transform.position.y);
					}
				}
				// Without PersParamsInGrid the character stays at the cell origin; only this Z
				// shift of -50 applies.
				dl.z -= 50.0f;
				persObj.transform.localPosition = dl;
				
				if(bckgAnimCtrl != null)
					bckgAnimCtrl.AddItem(actionInPersTr.gameObject, persLeftTop, persRightBottom);
			}
		}

		BoxCollider collider = _itemsTr[itemIndex-1].gameObject.AddComponent<BoxCollider>();
		collider.size = new Vector3(itemSize.x, itemSize.y, 1);
		
		// The cell template must carry TouchOnLetter; it receives the letter number that a touch
		// opens.
		TouchOnLetter touchBtn = _itemsTr[itemIndex-1].gameObject.GetComponent<TouchOnLetter>();
		touchBtn.letterIndex = letterInAlphbt;
		
		// check if we have unlocked all letters in this application
		if (AppSettings.instance.customInApp.unlockAllContent)
			return;
		
		// Letters numbered above the free count get a lock at Z -500 whose collider is 20 units
		// larger than the cell each way. The lock carries the letter and the purchase button's
		// product.
		if(letterInAlphbt > FreeItemsDLCControl.NumberOfFreeItems){
			GameObject itemLockTr = Instantiate(alphabetItemLockTml) as GameObject;
			if(itemLockTr != null){
				itemLockTr.transform.parent = _itemsTr[itemIndex-1];
				itemLockTr.transform.localPosition = new Vector3(0, 0, -500);
				
				// enlarge the clickable area of the lock
				BoxCollider itemLockCollider = itemLockTr.GetComponent<BoxCollider>();
				if(itemLockCollider != null)
					itemLockCollider.size = new Vector3(itemSize.x + 20, itemSize.y + 20, 1);
				
				IAPUILetterLinkedLock itemLockController = itemLockTr.GetComponent<IAPUILetterLinkedLock>();
				if(itemLockController != null){
					itemLockController.letterIndex = letterInAlphbt;
					
					var iapButton = mainInAppCompObj.GetComponent<IAPUILockButtonWithUA>();
					if (iapButton != null)
						itemLockController.productId = iapButton.productName;
				}

				Transform imageLockTr = itemLockTr.transform.Find("lock");
				if(imageLockTr != null){
					imageLockTr.transform.localScale = 0.75f * Vector3.one;
					
					Vector3 lockRendSize = imageLockTr.gameObject.GetRendSize();
					// Lock icon sits near the letter's bottom-right: 10% of its width inside the
					// glyph's right edge and 30% of its height above the baseline.
					Vector3 lockPos = new Vector3(rendMaxPointLetter.x - 0.1f * lockRendSize.x,
					                              rendMinPointLetter.y + extraHeightBelowLetter + 0.3f * lockRendSize.y, 0);
					imageLockTr.transform.localPosition = lockPos;
				}
				
				itemLockTr.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Places the next unused promo icon in the cell with a label at the cell's bottom edge. It
	/// registers the icon's bounds with the background animation controller so its animation can
	/// follow visibility. A missing or exhausted icon leaves the cell empty and does not advance
	/// the counter.
	/// </summary>
	void LoadPromoBanner(int itemIndex){
		if(_icons.Count <= _iconsCounter || _icons[_iconsCounter] == null)
			return;
		
		Vector3 offsetLocalPos = Vector3.zero;
		Vector3 itemScale = new Vector3(itemSize.x, itemSize.y, 30);
		
		// extra shift because the label can have a drop invisible border
		offsetLocalPos.y = 20; // extra shift bacause label can have a drop invisibla border

		GameObject newAppLabel = (GameObject) Instantiate (newAppObj);
		newAppLabel.transform.parent = _itemsTr[itemIndex - 1];
		newAppLabel.transform.localPosition = new Vector3 (0f, -0.5f * itemSize.y, -50);
		newAppLabel.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);

		_icons[_iconsCounter].SetParent (_itemsTr[itemIndex - 1], offsetLocalPos, Vector3.one);
		_icons[_iconsCounter].SetSize(itemScale);
		_icons[_iconsCounter].animationController.PlayAnimationSequence();
		
		Transform boundTr = _icons[_iconsCounter].transform.Find("CTRL/Bounds");
		
		if(boundTr != null && bckgAnimCtrl != null){
			// add transform into bounds to have a chance to control visibility of donut animation (in general, item animation)
			Transform leftTr = boundTr.Find("left_top");
			Transform rightTr = boundTr.Find("right_bottom");
			
			if(leftTr != null && rightTr != null && bckgAnimCtrl != null)
				bckgAnimCtrl.AddItem(_icons[_iconsCounter].animationController, leftTr, rightTr);
		}
		
		_iconsCounter++;
	}
	
	/// <summary>
	/// Switches on each direct child of the cell and, inside each, the first child named PRELETTER.
	/// </summary>
	void ActivateItem(Transform itemTr){
		foreach(Transform lineAndItemTr in itemTr.transform){
			lineAndItemTr.gameObject.SetActive(true);
			
			foreach(Transform persBranchTr in lineAndItemTr){
				if(persBranchTr.name == "PRELETTER"){
					persBranchTr.gameObject.SetActive(true);
					
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the 0-based grid cell holding the letter, or 1 when the letter is absent.
	/// </summary>
	int GetLetterIndexInGrid(int letterIndex){
		for(int i = 0; i < _letterPositionsInGrid.Length; i++){
			if(_letterPositionsInGrid[i] == letterIndex)
				return i;
		}
		
		return 1;
	}

	/// <summary>
	/// Pushes the active block to both buttons and every dot; does nothing when the navigation
	/// column was hidden.
	/// </summary>
	void ActivateLinesBlock(){
		if(_noNavigationBlock)
			return;
		
		_UpBtnComp.OnBlockChange(_activeBlockIndex);
		_DownBtnComp.OnBlockChange(_activeBlockIndex);
		
		for(int i = 0; i < _navigationDots.Length; i++)
			_navigationDots[i].OnBlockChange(_activeBlockIndex);
	}

	/// <summary>
	/// Lays out the up/down buttons and one dot per block between the info button (or screen top)
	/// and the stamp (or screen bottom). It assumes the down button mirrors the up button around Y
	/// 0. If the buttons cannot fit even after 15 extra units at the bottom, the whole navigation
	/// is hidden and _noNavigationBlock is set.
	/// </summary>
	void CreateNavigationMenu(){
		float upMarginY = 0;
		float downMarginY = 0;
		
		if(infoBtnRend != null){
			Bounds infoRendBounds = infoBtnRend.GetRendBounds();
			upMarginY = infoRendBounds.min.y - 50f;
		}
		else{
			upMarginY = Camera.main.transform.position.y + Camera.main.orthographicSize;
		}
		
		if(cpStampRend != null){
			Vector3 cpStampElemScale = Vector3.one;
			Vector3 cpStampElemOffset = Vector3.zero;
			
			var tbounds = cpStampRend.GetRendBounds();
			Vector3 rendSize = tbounds.size;
			
			// look for all anchor-widgets created above and try to check if we need to apply the scale correction
			AnchorWidget[] anchors = cpStampRend.transform.GetComponentsInParent<AnchorWidget>(true);
			if(anchors.Length > 0){
				foreach(AnchorWidget anchor in anchors){
					if(anchor.applyScaleCoef){
						var mageAppRatio = Camera.main.GetAspectRatio();
						if(!(anchor.scaleCoef.ContainsKey(mageAppRatio)))
							mageAppRatio = MageAppAspectRatio.AspectOthers;
						
						if(Mathf.Abs(anchor.transform.localScale.x - anchor.scaleCoef[mageAppRatio].x) > 0.01f)
							cpStampElemScale.x *= anchor.scaleCoef[mageAppRatio].x;
						
						if(Mathf.Abs(anchor.transform.localScale.y - anchor.scaleCoef[mageAppRatio].y) > 0.01f)
							cpStampElemScale.y *= anchor.scaleCoef[mageAppRatio].y;
					}
				}
			}
			
			downMarginY = Camera.main.transform.position.y - Camera.main.orthographicSize + rendSize.y * cpStampElemScale.y;
		}
		else{
			downMarginY = Camera.main.transform.position.y - Camera.main.orthographicSize;
		}
		
		float upBtnUpperHalfHeight = SafeCompHandler.GetRendBounds(upBtn).max.y - SafeCompHandler.GetRendBounds(upBtn).center.y;
		float downBtnLowerHalfHeight = SafeCompHandler.GetRendBounds(downBtn).center.y - SafeCompHandler.GetRendBounds(downBtn).min.y;
		
		float maxDownYPos = Mathf.Min(upMarginY - upBtnUpperHalfHeight, Mathf.Abs(downMarginY + downBtnLowerHalfHeight));
		
		if (downBtn.transform.localPosition.y < -1 * maxDownYPos || upBtn.transform.localPosition.y > maxDownYPos){
			downMarginY -= 15;
			maxDownYPos = Mathf.Min(upMarginY - upBtnUpperHalfHeight, Mathf.Abs(downMarginY + downBtnLowerHalfHeight));
			
			if (downBtn.transform.localPosition.y < -1 * maxDownYPos || upBtn.transform.localPosition.y > maxDownYPos)
			{
				upBtn.transform.parent.gameObject.SetActive(false);
				_noNavigationBlock = true;
				
				return;
			}
		}
		
		float upBtnWorldYPosBottom = SafeCompHandler.GetRendBounds(upBtn).min.y;
		float downBtnWorldYPosTop = SafeCompHandler.GetRendBounds(downBtn).max.y;
		
		float freeSpace = upBtnWorldYPosBottom - downBtnWorldYPosTop;
		// Each of the blocks + 1 gaps needs 60 units. Example: 4 blocks need 300; with 240 free,
		// the up button rises by 30, capped at maxDownYPos, and the down button moves to the
		// mirrored Y.
		float changingBtnHeight = 60;
		
		if (changingBtnHeight * (_numberOfBlocks + 1) > freeSpace)
		{
			float extraInc = changingBtnHeight * (_numberOfBlocks + 1) - freeSpace;
			Vector3 localPos = upBtn.transform.localPosition;
			
			localPos.y += extraInc * 0.5f;
			if (localPos.y > maxDownYPos)
				localPos.y -= localPos.y - maxDownYPos;
			
			if (localPos.y > upBtn.transform.localPosition.y)
			{
				upBtn.transform.localPosition = localPos;
				localPos.y *= -1;
				downBtn.transform.localPosition = localPos;
				
				upBtnWorldYPosBottom = SafeCompHandler.GetRendBounds(upBtn).min.y;
				downBtnWorldYPosTop = SafeCompHandler.GetRendBounds(downBtn).max.y;
				freeSpace = upBtnWorldYPosBottom - downBtnWorldYPosTop;
			}
		}
		
		// Dots are spaced evenly, one gap per block plus one, stepping down from the up button's
		// bottom.
		float yInc = freeSpace/(_numberOfBlocks + 1);
		
		_navigationDots = new LetterBlockNavigationBtn[_numberOfBlocks];
		GameObject dot = navigationDotTml;
		
		Vector3 localPosOfDot = dot.transform.localPosition;
		localPosOfDot.y = SafeCompHandler.GetRendBounds(upBtn).min.y;
		
		// special for "on" state of the btn, because it can be a little more vertically than the "off" state of the same dot
		float dotRawHeight = SafeCompHandler.GetRendBounds(dot.transform.Find("on").gameObject).size.y;
		// The template is shrunk before cloning so every dot inherits the scale; the "on" state is
		// measured because it may be taller.
		if (yInc < dotRawHeight)
		{
			Vector3 dotImageScale = dot.transform.localScale;
			dotImageScale.x = yInc/dotRawHeight;
			dotImageScale.y = yInc/dotRawHeight;
			dot.transform.localScale = dotImageScale;
		}
		
		for(int i = 0; i < _numberOfBlocks; i++){
			// The last block reuses the template itself, so the dot count always equals
			// _numberOfBlocks.
			if(i != _numberOfBlocks - 1)
				dot = Instantiate(navigationDotTml, navigationDotTml.transform.parent) as GameObject;
			else
				dot = navigationDotTml;
			
			dot.name = "Block_" + (i + 1);
			localPosOfDot.y -= yInc;
			dot.transform.localPosition = localPosOfDot;
			
			LetterBlockNavigationBtn compContainer = dot.GetComponent<LetterBlockNavigationBtn>();
			_navigationDots[i] = compContainer;
			if(compContainer != null)
				compContainer.blockIndex = i;
		}
		
		_activeBlockIndex = 0;
		
		ActivateLinesBlock();
	}

	/// <summary>
	/// Picks the block whose stored offset is closest to the current content Y, and notifies the
	/// buttons only when it changes. Differences of 10000 or more never win.
	/// </summary>
	void UpdateActiveBlockIndex(){
		if(bckgAnimCtrl != null)
			bckgAnimCtrl.UpdateVisibleItems();
		
		float curYPos = scrollViewCtrl.content.anchoredPosition.y;
		float minDif = 10000f;
		int newBlockIndex = _activeBlockIndex;
		
		for(int i = 0; i < _numberOfBlocks; i++){
			float dif = Mathf.Abs(curYPos - _blocksLPos[i].y);
			
			if(dif < minDif){
				minDif = dif;
				newBlockIndex = i;
			}
		}
		
		if(newBlockIndex != _activeBlockIndex){
			_activeBlockIndex = newBlockIndex;
			ActivateLinesBlock();
		}
	}
	
	/// <summary>
	/// Unlocking waits one frame end after the block tween completes.
	/// </summary>
	IEnumerator SkipFrameAfterSwipe(){
		yield return new WaitForEndOfFrame();
		UnlockAfterBlockChange();
	}
	
	void UnlockAfterBlockChange(){
		lockTouch = false;
		disableScrollAutoLock = false;
	}
	
	/// <summary>
	/// Steps one block up or down; OnBlockNavigationBtnMsg clamps the result to the valid range.
	/// </summary>
	void OnChangeBlockBtnMsg(bool toTheNextBlock){
		int nextBlockindex = _activeBlockIndex;
		
		if(toTheNextBlock)
			nextBlockindex++;
		else
			nextBlockindex--;
		
		OnBlockNavigationBtnMsg(nextBlockindex);
	}
	
	/// <summary>
	/// Tweens the content to the chosen block with the snap mode unrestricted. The active block
	/// updates every tween frame, and completion clears the touch lock and auto-lock. Requests for
	/// the already active block do nothing.
	/// </summary>
	void OnBlockNavigationBtnMsg(int blockIndex){
		int newBlockIndex = Mathf.Clamp(blockIndex, 0, _numberOfBlocks - 1);
		
		if(newBlockIndex != _activeBlockIndex){
			StopScrollTweens();
			SetScrollSnapMode(false);
			
			scrollViewCtrl.content.DOAnchorPosY(_blocksLPos[newBlockIndex].y, nextBlockDuration).SetEase(easeType, easeValue).
				OnUpdate(UpdateActiveBlockIndex).OnComplete(() => {
					StartCoroutine("SkipFrameAfterSwipe");
				});
		}
	}

	/// <summary>
	/// Final celebration: jumps to the top, plays the first ending sound with fireworks timed to
	/// end 1 second before it does, then the second sound. It sweeps the grid down while items
	/// bounce, waits for the second sound plus 0.5 seconds, scrolls back to the saved position,
	/// unlocks the screen and removes the added Animation components.
	/// </summary>
	IEnumerator FinishGameEffect(){
		Vector2 pos = scrollViewCtrl.content.anchoredPosition;
		float savedY = pos.y;
		pos.y = _minStableYPos;
		scrollViewCtrl.content.anchoredPosition = pos;
		
		UpdateActiveBlockIndex();
		
		AnimationClip animClip = Resources.Load("Animation/LETTER_BOUNCE") as AnimationClip;
		GameObject prefab = (GameObject) Resources.Load("Firework");
		prefab = Instantiate(prefab) as GameObject;
		prefab.transform.position = new Vector3(0f, 0f, 90f);
		
		AudioClip audioClip_MAIN_END_1 = MonoBehaviourSingleton<AudioBundle>.Instance.GetAudioClip("MAIN_END_1");
		AudioClip audioClip_MAIN_END_2 = MonoBehaviourSingleton<AudioBundle>.Instance.GetAudioClip("MAIN_END_2");
		
		float soundLength = audioClip_MAIN_END_1.length;
		float fireworksLength = ScenarioTools.GetAudioLength("WIN_1");
		
		ScenarioUtils.PlaySound(audioClip_MAIN_END_1);
		// Starts WIN_1 so it and the 1 extra second end together with MAIN_END_1.
		yield return new WaitForSeconds(soundLength - fireworksLength - 1.0f);
		ScenarioUtils.PlaySound("WIN_1", 0.3f);
		yield return new WaitForSeconds(fireworksLength + 1.5f);
		
		
		ScenarioUtils.PlaySound(audioClip_MAIN_END_2);
		
		float timer = Time.time;
		
		yield return new WaitForSeconds(1.0f);
		
		// This tween is not awaited; the bounce loop below runs alongside it, starting one item
		// every 0.05 seconds.
		scrollViewCtrl.content.DOAnchorPosY(_maxStableYPos, 3f).SetEase(Ease.InOutBack, 0.9f).OnUpdate(UpdateActiveBlockIndex);
		if (animClip != null)
		{
			foreach (var elem in _itemsTr)
			{
				var comp = elem.gameObject.AddComponent<Animation>();
				comp.AddClip(animClip, animClip.name);
				comp.Play(animClip.name);
				yield return new WaitForSeconds(0.05f);
			}
		}
		
		timer = Time.time - timer;
		soundLength = audioClip_MAIN_END_2.length + 0.5f;
		if(timer < soundLength)
			yield return new WaitForSeconds(soundLength - timer);
		
		// Return time scales with distance: the full stable range takes 3 seconds. Example: range
		// 0 to 1000 at 1000 returning to 400 takes 3 * 600 / 1000 = 1.8 seconds.
		float time = 3 * (Mathf.Abs(savedY - scrollViewCtrl.content.anchoredPosition.y)/(_maxStableYPos - _minStableYPos));
		scrollViewCtrl.content.DOAnchorPosY(savedY, time).SetEase(easeType, 0.9f).OnUpdate(UpdateActiveBlockIndex);
		
		yield return new WaitForSeconds(time);

		UnlockOnStart();
		
		foreach (var elem in _itemsTr)
		{
			var comp = elem.gameObject.GetComponent<Animation>();
			if (comp != null)
				Destroy(comp);
		}
	}
	
	/// <summary>
	/// Locks the screen, remembers the language change and reloads the start screen;
	/// OnBeforeSceneChangesEvent uses the flag to notify the cross-promo manager.
	/// </summary>
	void OnLangChangedMsg(){
		LockStartScreen(true);
		_langChanged = true;
		GameScreensSwitcher.LoadStartScreen();
	}
	
	/// <summary>
	/// A killed block tween never reaches its OnComplete, so an interrupted block change is
	/// unlocked here before dragging resumes elastically.
	/// </summary>
	void OnBeginDragEvent(){
		if(StopScrollTweens()){
			UnlockAfterBlockChange();
		}
		
		SetScrollSnapMode(true);
	}
	
	void OnBeforeSceneChangesEvent(){
		if(_langChanged){
			CrossManager.instance.ChangedLanguage();
		}
	}
	
	/// <summary>
	/// Registers event handlers and keeps the scroll view off until Update sees the first unlock.
	/// On non-iPhone X devices, the orthographic size becomes 1024 / aspect, so the visible width
	/// is 2048 units. Example: aspect 1.5 gives size about 682.7.
	/// </summary>
	void Awake(){
		_langChanged = false;
		
		AppState appState = AppState.instance;

		FreeItemsDLCControl.ReadLocalData();

		if (IPhoneXExtension.isPhoneX)
			Camera.main.orthographicSize = IPhoneXExtension.cameraSize;
		else
			Camera.main.orthographicSize *= 1024f/(Camera.main.orthographicSize * Camera.main.aspect);
		
		ScenarioTools.SetStringVarValue("[mgLanguage]", AppStateProxy.CurrentLangStr);

		_waitForFirstUnlock = true;
		scrollViewCtrl.enabled = false;
		disableScrollAutoLock = true;
		
		scrollViewCtrl.onPreBeginDragEvent += OnBeginDragEvent;
		GameScreensSwitcher.beforeSceneChangesEvent += OnBeforeSceneChangesEvent;
		
		Messenger.AddListener<bool>(changeBlockBtnMsg, OnChangeBlockBtnMsg);
		Messenger.AddListener<int>(blockNavigationBtnMsg, OnBlockNavigationBtnMsg);
		Messenger.AddListener(SendLangChangedEvent.langChangedMsg, OnLangChangedMsg);
	}
	
	/// <summary>
	/// Waits one frame end before building, then applies iPhone X safe-zone insets to the scroll
	/// view. The build calls below must keep their order: navigation needs the block data from
	/// CreateGrid, and the paper needs the content size. Loading needs the cells, and start
	/// positioning needs the lines and stable range.
	/// </summary>
	IEnumerator Start(){
		yield return new WaitForEndOfFrame();
		UA_PurchaseTimer.Run();

		InputMT.switchingCondition = InputMT.SwitchingCondition.Always;

        if (IPhoneXExtension.isPhoneX){
			RectTransform scrollViweRect = scrollViewCtrl.GetComponent<RectTransform>();
			if (scrollViweRect != null){
				Canvas canvasComp = FindObjectOfType<Canvas>();
				Vector3 localCanvasScale = canvasComp.transform.localScale;
				float offset = IPhoneXExtension.unsafeSideZoneWidth / localCanvasScale.x;

				scrollViweRect.offsetMin = new Vector2(offset, IPhoneXExtension.GetUnsafeBottomZoneHeight(Camera.main.orthographicSize) / localCanvasScale.y);
				scrollViweRect.offsetMax = new Vector2(-1 * offset, 0);
			}
		}
		
		CreateGrid();
		CreateNavigationMenu();
		StretchPaper();
		
		LoadItems();

		SetGridStartPosition();
		
		FinishLoading();
		
		MonoBehaviourSingleton<AudioBundle>.Instance.UpdateBundle();
	}
	
	/// <summary>
	/// Acts only when the cached drag state equals the lock flag, meaning it is out of date. The
	/// first time the locks clear, it enables the scroll view. After that it toggles dragging,
	/// unless auto-lock is disabled during block changes.
	/// </summary>
	void Update(){
		OpenUIViewPromo.lockPromoTouches = lockTouch || ReactToScrollDrag.NoTouch;
		
		bool needToChangeCondition = (_enableScrollDrag == LA_UIEventProxyState.AnyOfAllLocks);
		if(needToChangeCondition){
			_enableScrollDrag = !(LA_UIEventProxyState.AnyOfAllLocks);
			
			if(_waitForFirstUnlock){
				if(_enableScrollDrag){
					_waitForFirstUnlock = false;
					scrollViewCtrl.enabled = true;
					disableScrollAutoLock = false;
				}
			}
			else if(!_waitForFirstUnlock && !disableScrollAutoLock){
				if(!_enableScrollDrag)
					scrollViewCtrl.DisableDrag();
				else
					scrollViewCtrl.EnableDrag();
			}
		}
	}
	
	/// <summary>
	/// Listeners are removed only when the Messenger still lists their message.
	/// </summary>
	void OnDestroy(){
		scrollViewCtrl.onPreBeginDragEvent -= OnBeginDragEvent;
		GameScreensSwitcher.beforeSceneChangesEvent -= OnBeforeSceneChangesEvent;
        if (Messenger.eventTable.ContainsKey(changeBlockBtnMsg))
			Messenger.RemoveListener<bool>(changeBlockBtnMsg, OnChangeBlockBtnMsg);
        if (Messenger.eventTable.ContainsKey(blockNavigationBtnMsg))
			Messenger.RemoveListener<int>(blockNavigationBtnMsg, OnBlockNavigationBtnMsg);
        if (Messenger.eventTable.ContainsKey(SendLangChangedEvent.langChangedMsg))
			Messenger.RemoveListener(SendLangChangedEvent.langChangedMsg, OnLangChangedMsg);
	}

}
