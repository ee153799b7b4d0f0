/*
 * Drives the drawing screen's GUI. Start walks the SpriteGUIController hierarchy once, sorts
 * widgets by name suffix into color swatches, random-color candidates, prev/next arrows and the
 * camera button, and caches them in fields. Each Update reads ScenarioStages.Stage_Draw to enable
 * or lock the arrows, acts on a click by the key parsed from the clicked widget's name, and eases
 * swatch scale. A chosen color flows from SelectColor through ParseColor into
 * ContourAnalyzisSettings as a marker color or the eraser flag. The random selector shows a new
 * candidate whenever its swirl reaction ends, and does not repeat a candidate until all of them
 * have been shown.
 */
using UnityEngine;
using System.Collections.Generic;

using Beldero;
using Beldero.Utils;

[MonoBehaviourSingletonAttribute(false, false, false, AutoCreate = false, OnlyActive = true)]
public class GUI_Reactions_New : MonoBehaviourSingleton<GUI_Reactions_New>
{	
	/// <summary>
	/// Seconds after a prev or next press during which both arrows ignore clicks.
	/// ArrowRefractoryTime_Next holds the Time.time at which that window ends, and both arrows
	/// share it.
	/// </summary>
	public float ArrowRefractoryTime;
	private float ArrowRefractoryTime_Next = 0f;

	/// <summary>
	/// When true, Start passes every widget whose name ends in ":camera2" or ":cheat" to
	/// ObjectUtils.Dispose.
	/// </summary>
	public bool HideCheatButton;
	
	//--------------------------------------------------------------------------
	
	public float ColorSizeSelected = 1.3f;
	/// <summary>
	/// Blend rate per second toward the target swatch scale. Update multiplies it by the capped
	/// frame time and clamps the result to 1, so at 12 and a 1/60 s frame each frame closes 0.2 of
	/// the remaining gap.
	/// </summary>
	public float ColorSizeRate = 12f;
	/// <summary>
	/// Every swatch wobble under the GUI, sorted by name in Start. Index i gives that swatch the
	/// depth slot i+1.
	/// </summary>
	private List<WidgetWobbleReaction> color_wobbles = new List<WidgetWobbleReaction>();
	/// <summary>
	/// Candidates for a random pick: the color children of the random widget, hidden at Start, or
	/// else the ordinary swatches. random_color_id indexes this list.
	/// </summary>
	private List<GameObject> random_colors = new List<GameObject>();

	private SpriteGUIWidget screenshot_widget;
	/// <summary>
	/// Collision mode as authored, restored whenever the camera button is enabled again. The
	/// optional first child is the image shown while the button is disabled.
	/// </summary>
	private SpriteGUIWidget.CollisionModes screenshot_collision;
	private GameObject screenshot_widget_off;
	
	public AudioClip Sound_Home;
	public AudioClip Sound_Photo;
	public AudioClip Sound_Replay;
	public AudioClip Sound_PrevNext;
	public AudioClip Sound_RandomColor;
	public AudioClip Sound_Color;
	public AudioClip Sound_Eraser;
	
	/// <summary>
	/// Sound whose volume is zeroed on next presses. _isCanPlayVoicePencil gates the spoken color
	/// names in ParseColor: arrow presses clear it and a random pick sets it.
	/// </summary>
	const string _sound_pencil               = "pencil_2s-40";
	private bool _isCanPlayVoicePencil = false;
	//--------------------------------------------------------------------------

	private Screenshotter screenshotter;
	private SceneFader scene_fader;
	
	/// <summary>
	/// Currently selected swatch. It drives the enlarged scale in Update and the
	/// random_selector_is_active check.
	/// </summary>
	private WidgetWobbleReaction color_wobble_active;
	/// <summary>
	/// Used by the delayed reselect in Update, so an eraser choice is never re-applied there.
	/// </summary>
	private WidgetWobbleReaction last_selected_noneraser;
	public ParticleSystem random_emitter;
	private WidgetSwirlReaction random_color_swirl;
	/// <summary>
	/// Set in Start when no dedicated random children exist. In that case UnselectRandomColor
	/// leaves the swatches visible, and SelectRandomColor raises the picked swatch in depth instead
	/// of revealing it.
	/// </summary>
	private bool use_wobbles_as_random_colors;
	
	private WidgetWobbleReaction WobblePrev;
	private WidgetWobbleReaction WobbleNext;

	/// <summary>
	/// Each arrow's own renderer is toggled, and its first child, if it has one, serves as the off
	/// image.
	/// </summary>
	private GameObject ArrowPrev;
	private GameObject ArrowPrevOff;
	private GameObject ArrowNext;
	private GameObject ArrowNextOff;
	//.................
	private bool _roma_is_first_time = false;
	//--------------------------------------------------------------------------

	void SetArrowState(GameObject arrow, GameObject arrow_off, bool state, bool force=false)
	{
		// Acts only when an off image exists. A false state shows the off image and hides the
		// arrow's renderer, and a true state does the reverse. An arrow without a child is left as
		// it is.
		if (arrow_off != null)
		{
			arrow_off.SetActive(!state);
			arrow.GetComponent<Renderer>().enabled = state;
		}
	}

	void UpdateNextArrowSource()
	{

		// Once the current next arrow is inactive, this swaps to the other of the two widgets
		// found by scene lookup and re-reads its off child and its wobble. Switching to the single
		// version also sets RequiredCompleteness to 0.8.
		if(!ArrowNext.activeSelf)
		{
			if(ArrowNext.name == "03_button:nextSingle")
			{
				ArrowNext = GameObject.Find("03_button:next");
			}
			else if(ArrowNext.name == "03_button:next")
			{
				ArrowNext = GameObject.Find("03_button:nextSingle");
				MonoBehaviourSingleton<ContourAnalyzisSettings>.Instance.RequiredCompleteness = 0.8f;
			}

			if (ArrowNext.transform.childCount != 0)
			{
				ArrowNextOff = ArrowNext.transform.GetChild(0).gameObject;
			}
			
			WobbleNext = ArrowNext.GetComponent<WidgetWobbleReaction>();
		}
	}
	
	void Awake(){
		// The flag makes the first RGB parse, the default color set in Start, skip the spoken
		// color name. The handler is attached here and removed in OnDestroy.
		_roma_is_first_time = true;
		ScenarioStages.GuiReactionTriggerNext += TriggerButton_Next;
	}
	
	public void TriggerButton_Next() {
		// Gives the same feedback as a clicked next arrow, reaching the arrow through the
		// singleton instance. It does not call NextSequence and does not check the refractory
		// window.
		if (MonoBehaviourSingleton<GUI_Reactions_New>.Instance != null)
        {
			_isCanPlayVoicePencil = false;
			AudioController.Sound audioVoice = Audio.FindSound(_sound_pencil);
			audioVoice.volume                = 0;
			WidgetWobbleReaction nextWobble = MonoBehaviourSingleton<GUI_Reactions_New>.Instance.ArrowNext.GetComponent<WidgetWobbleReaction>();	
			nextWobble.TriggerReaction();
			ScenarioUtils.PlaySound(MonoBehaviourSingleton<GUI_Reactions_New>.Instance.Sound_PrevNext);
		}
	}
	
	
	void Start()
	{
		var cas = MonoBehaviourSingleton<ContourAnalyzisSettings>.Instance;

		// The walk is recursive over the whole GUI tree. The ":color=" test runs first, so a
		// swatch is never also treated as an arrow or a button.
		ObjectUtils.WalkHierarchy(MonoBehaviourSingleton<SpriteGUIController>.Instance.transform, child => {
			
			var child_name = child.name;
			if (child_name.Contains(":color="))
			{
				// The random selector holds the candidate swatches as direct children. They start
				// hidden, and SelectRandomColor reveals one at a time. The selector itself is
				// still added below as a swatch.
				if (child_name.EndsWith("random"))
				{
					random_color_swirl = child.GetComponent<WidgetSwirlReaction>();
					foreach (Transform random_color in child)
					{
						if (!random_color.name.Contains(":color=")) continue;
						
						random_color.gameObject.SetActive(false);
						random_colors.Add(random_color.gameObject);
					}
				}
				
				var color_wobble = child.GetComponent<WidgetWobbleReaction>();
				if (color_wobble != null) color_wobbles.Add(color_wobble);
				
				
			}
			else if (child_name.EndsWith(":prev"))
			{
				ArrowPrev = child.gameObject;
				if (child.childCount != 0)
				{
					ArrowPrevOff = child.GetChild(0).gameObject;
				}
				
				WobblePrev = ArrowPrev.GetComponent<WidgetWobbleReaction>();
			}
			else if (child_name.EndsWith(":next"))
			{
				ArrowNext = child.gameObject;
				if (child.childCount != 0)
				{
					ArrowNextOff = child.GetChild(0).gameObject;
				}
				
				WobbleNext = ArrowNext.GetComponent<WidgetWobbleReaction>();
			}
			else if (child_name.EndsWith(":home"))
			{
			}
			else if (child_name.EndsWith(":camera"))
			{
				screenshot_widget = child.GetComponent<SpriteGUIWidget>();
				screenshot_collision = screenshot_widget.CollisionMode;
				
				if (child.childCount > 0) screenshot_widget_off = child.GetChild(0).gameObject;
			}
			else if (child_name.EndsWith(":camera2") || child_name.EndsWith(":cheat"))
			{
				if (HideCheatButton)
				{
					ObjectUtils.Dispose(child);
				}
			}
			
		}, true);
		
		// Sorting by name makes depth order and the fallback random list independent of hierarchy
		// order. The first name gets z −1, the second −2, and so on.
		color_wobbles.Sort((wobble0, wobble1) => string.Compare(wobble0.name, wobble1.name));
		UpdateColorWobblesZOrder();
		
		// With no dedicated candidates, fall back to the plain swatches, skipping the eraser and
		// the selector so neither is ever picked.
		if (random_colors.Count == 0)
		{
			use_wobbles_as_random_colors = true;
			foreach (var wobble in color_wobbles)
			{
				if (wobble.name.EndsWith("eraser")) continue;
				if (wobble.name.EndsWith("random")) continue;
				
				random_colors.Add(wobble.gameObject);
			}
		}
		
		//..........................
		
		if (cas != null)
		{
			// The name has no key, so value is "255,255,255,0": white with alpha 0. Sound is off
			// because this runs during Start.
			ParseColor(":=255,255,255,0", false); // default color
			
			// Starting on the random selector makes random the default mode. The first pick
			// happens in Update once the swirl reports ReactionEnded.
			if (random_color_swirl != null) SelectColor(random_color_swirl.GetComponent<WidgetWobbleReaction>());
		}
		// Both arrows start off, and Update applies their real state every frame.
		SetArrowState(ArrowPrev, ArrowPrevOff, false, true);
		SetArrowState(ArrowNext, ArrowNextOff, false, true);
		SetScreenshotActive(true);
		
		//..........................
		
		screenshotter = SceneObjects.FirstComponent<Screenshotter>();
		scene_fader = SceneObjects.FirstComponent<SceneFader>();
	}
	
	void SetScreenshotActive(bool state)
	{
		if (screenshot_widget == null) return; 
		
		bool notEncoding = Screenshotter.ScreenshotEncodingState == Screenshotter.State.None; // force disable when video is encoding
		// A request to enable is overridden while encoding. Disabling sets collision to None,
		// which is also the sign Update checks to re-enable the button.
		state = state && notEncoding;
		
		if (state)
		{
			screenshot_widget.CollisionMode = screenshot_collision;
			screenshot_widget.GetComponent<Renderer>().enabled = true;
			if (screenshot_widget_off != null) screenshot_widget_off.GetComponent<Renderer>().enabled = false;
		}
		else
		{
			screenshot_widget.CollisionMode = SpriteGUIWidget.CollisionModes.None;
			screenshot_widget.GetComponent<Renderer>().enabled = false;
			if (screenshot_widget_off != null) screenshot_widget_off.GetComponent<Renderer>().enabled = true;
		}
	}
	
	void Update()
	{
		var cas = MonoBehaviourSingleton<ContourAnalyzisSettings>.Instance;
		
		//..........................
		if (trigger_random_color_allowed > 0 && Time.renderedFrameCount > trigger_random_color_allowed)
		{
			// Cleared first so that each request reselects only once. Reselecting the last
			// non-eraser swatch, and restarting the swirl when that swatch is the selector,
			// produces a fresh random pick.
			trigger_random_color_allowed = -1;
			
			SelectColor(last_selected_noneraser);
			if (random_selector_is_active) random_color_swirl.TriggerReaction();
		}
		
		if (ScenarioStages.Stage_Draw.trigger_random_color)
		{
			// The reselect waits two rendered frames: a flag seen on frame 100 runs on frame 103,
			// the first frame above 102. A value of -1 means nothing is pending.
			trigger_random_color_allowed = Time.renderedFrameCount + 2;
			ScenarioStages.Stage_Draw.trigger_random_color = false;
		}

		// A camera button disabled by a screenshot comes back once no encoding is running.
		if (screenshot_widget != null && screenshot_widget.CollisionMode == SpriteGUIWidget.CollisionModes.None && Screenshotter.ScreenshotEncodingState == Screenshotter.State.None)
		{
			SetScreenshotActive(true);
		}

		if (random_emitter != null)
		{
			// The particles follow the selector's swirl and play only while its reaction runs.
			if (random_color_swirl.IsReacting && !random_emitter.isPlaying)
			{
				random_emitter.Play();
			}
			else if (!random_color_swirl.IsReacting && random_emitter.isPlaying)
			{
				random_emitter.Stop();
			}
		}
		
		bool transition = ScenarioStages.Stage_Draw.IsTransitionaryState;
		bool hasPrev = ScenarioStages.Stage_Draw.PrevIsPossible;
		bool hasNext = ScenarioStages.Stage_Draw.NextIsPossible;
		
		// An arrow is usable only when the stage allows the move and no transition is running. The
		// same flags set Locked on the arrows' wobbles.
		hasPrev = hasPrev && !transition;
		hasNext = hasNext && !transition;
		
		SetArrowState(ArrowPrev, ArrowPrevOff, hasPrev);
		// The source swap runs between the two state calls, so the next arrow's state lands on
		// whichever widget is active now.
		UpdateNextArrowSource();
		SetArrowState(ArrowNext, ArrowNextOff, hasNext);
		
		if (WobblePrev != null)
		{
			WobblePrev.Locked = !hasPrev;
		}
		if (WobbleNext != null)
		{
			WobbleNext.Locked = !hasNext;
		}
		
		//..........................
		MouseEmulator me = MonoBehaviourSingleton<MouseEmulator>.Instance;
		
		SpriteGUIWidget guiw = MonoBehaviourSingleton<SpriteGUIController>.Instance.WidgetUnderMouse;
		if (guiw != null && me.GetButtonDown(0))
		{
			var name = guiw.name;
			// Names have the form "prefix:key=value". For "btn:color=255,0,0" the key is "color"
			// and the value is "255,0,0". A name without ":" gives an empty key, which matches no
			// case.
			var key = SplitStr(ref name, ":");
			var value = SplitStr(ref key, "=");
			var wobble = guiw.GetComponent<WidgetWobbleReaction>();
			
			switch(key)
			{			
				case "color":
				{
					if (cas != null) SelectColor(wobble);
					break;
				}
				case "home":
				{
					if (__unlock_home == true)
					{
						// The broadcast is sent only when a StopGame listener is registered in
						// Messenger's table.
						if (Messenger.eventTable.ContainsKey("StopGame"))
						{
							Messenger.Broadcast<string>("StopGame","end");
						}
					}
					break;
				}
				case "camera":
				{
					// A shot is taken only when nothing is encoding. The button then stays
					// disabled until Update sees the encoding finish.
					if (screenshotter != null && Screenshotter.ScreenshotEncodingState == Screenshotter.State.None)
					{
						ScenarioUtils.PlaySound(Sound_Photo);
						screenshotter.GrabFrame("Screenshots/", true);
						SetScreenshotActive(false);
					}
					break;
				}
				case "camera2":
				case "cheat":
				{
					if (cas != null)
					{
						// Calls AutoWin on every enabled, living ContourDrawable, then zeroes the
						// zone fade and the accept delay.
						foreach (var dr in SceneObjects.Components<ContourDrawable>())
						{
							if (!dr.enabled) continue;
							if (!dr.IsLiving) continue;
							
							dr.AutoWin();
						}
				
						cas.ZoneFadeDuration = 0;
						cas.DelayBeforeAccept = 0f;
					}
					break;
				}
				case "prev":
				{
					// Needs a usable arrow and an expired refractory window. With
					// ArrowRefractoryTime 0.5, a press at t=10 blocks both arrows until after
					// t=10.5. The arrow fade duration is set before the sequence starts.
					if (hasPrev && (Time.time > ArrowRefractoryTime_Next))
					{
						_isCanPlayVoicePencil = false;
						ScenarioUtils.PlaySound(Sound_PrevNext);
						ArrowRefractoryTime_Next = Time.time + ArrowRefractoryTime;
						cas.ZoneFadeDuration = cas.ZoneFadeDurationArrow;
						ScenarioStages.Stage_Draw.PrevSequence();
					}
					break;
				}
				case "next":
				case "nextSingle":
				{
					// Same gate as prev, and "nextSingle" shares this path. The pencil sound is
					// muted before the step.
					if (hasNext && (Time.time > ArrowRefractoryTime_Next))
					{		
						_isCanPlayVoicePencil = false;
						AudioController.Sound audioVoice = Audio.FindSound(_sound_pencil);
						audioVoice.volume                = 0;
						
						ScenarioUtils.PlaySound(Sound_PrevNext);
						ArrowRefractoryTime_Next = Time.time + ArrowRefractoryTime;
						cas.ZoneFadeDuration = cas.ZoneFadeDurationArrow;
						ScenarioStages.Stage_Draw.NextSequence();
					}
					break;
				}
				case "drawing":
				{
					// Both mode buttons only play the replay sound.
					if (__unlock_mode == true)
					{
						ScenarioUtils.PlaySound(Sound_Replay);
					}
					break;
				}
				case "dancing":
				{
					if (__unlock_mode == true)
					{
						ScenarioUtils.PlaySound(Sound_Replay);
					}
					break;
				}
				case "arrow":
				{
					if (__unlock_home == true)
					{
						if (Messenger.eventTable.ContainsKey("StopGame"))
						{
							Messenger.Broadcast<string>("StopGame", "next");
						}
					}
					break;
				}
			}
		}
		
		
		//..........................
		
		if (cas != null)
		{
			// While the selector's swirl runs, any shown random candidate is hidden; when the
			// swirl ends, a new one is picked. Without a selector, the candidates are kept hidden.
			if (random_color_swirl != null)
			{
				if (random_color_swirl.ReactionEnded)
				{
					SelectRandomColor();
				}
				else if (random_color_swirl.IsReacting)
				{
					UnselectRandomColor();
				}
			}
			else
			{
				UnselectRandomColor();
			}
			
			// Caps the blend step after a long frame.
			float dt = Mathf.Min(Time.deltaTime, Time.maximumDeltaTime);
			
			int rid = random_color_id_active;
			if (color_wobble_active == null || !color_wobble_active.name.EndsWith("random")) rid = -1;

			foreach (var wobble in color_wobbles)
			{
				bool sel = (wobble == color_wobble_active);
				// rid indexes random_colors, so a random swatch grows as selected only while the
				// random selector itself is the active wobble; the check above forces rid to -1
				// otherwise.
				sel = sel || (rid >= 0 && wobble.gameObject == random_colors[rid]);
				// Selected swatches ease toward ColorSizeSelected and all others back to 1,
				// through ExtraScale.
				float target_scale = sel ? ColorSizeSelected : 1.0f;
				float rate = Mathf.Clamp01(ColorSizeRate*dt);
				wobble.ExtraScale = Vector2.Lerp(wobble.ExtraScale, Vector2.one * target_scale, rate);
			}
		}			
	}
	//..........................
	
	private int trigger_random_color_allowed = -1;
	
	private bool random_selector_is_active
	{
		get
		{
			// True only when the active swatch is the object carrying the random swirl.
			// SelectRandomColor refuses to pick otherwise.
			if (color_wobble_active == null || random_color_swirl == null) return false;
			return color_wobble_active.gameObject == random_color_swirl.gameObject;
		}
	}
	
	/// <summary>
	/// Records whether a candidate is shown, so UnselectRandomColor hides them only once.
	/// random_color_used holds one flag per candidate and is sized from the list count on the first
	/// pick.
	/// </summary>
	private bool random_color_visible = false;
	private bool[] random_color_used;
	/// <summary>
	/// Counts consecutive eraser picks. Any other parse resets it to 0.
	/// </summary>
	private int eraser_select_counter = 0;
	private bool __unlock_home = true;
	private bool __unlock_mode = true;
	
	void UnselectRandomColor()
	{
		// The active id is always cleared, so Update drops the highlight. Candidates are hidden
		// only after a pick has been made and while one is visible. In fallback mode they stay
		// active because they are the regular palette.
		random_color_id_active = -1;
		if (random_color_id < 0) return;
		if (!random_color_visible) return;  
		
		if (!use_wobbles_as_random_colors)
		{
			for (int i=0; i<random_colors.Count; ++i) 
			{
				random_colors[i].SetActive(false);
			}
		}
		
		random_color_visible = false;
	}
	
	private int random_color_id = -1;
	private int random_color_id_active = -1;
	
	void SelectRandomColor()
	{
		// Picks without repetition. Flags mark the candidates already shown; once all are flagged,
		// the flags reset except for the current one. So, with more than one candidate, the same
		// color never comes twice in a row.
		if (random_colors.Count == 0) return;
		if (!random_selector_is_active) return;
		
		//..........................
		
		ScenarioUtils.PlaySound(Sound_RandomColor, 0.5f);
		
		//..........................
		
		UnselectRandomColor();
		
		//..........................
		
		int count = random_colors.Count;
		
		if (random_color_used == null)
		{
			random_color_used = new bool[count];
		}
		
		int usedcount = 0;
		for (int i=0; i<count; ++i)
		{
			if (random_color_used[i]) usedcount++;
		}
		
		if (usedcount == count)
		{
			for (int i=0; i<count; ++i)
			{
				random_color_used[i] = false;
			}
			
			random_color_used[random_color_id]  = true;
			usedcount = 1;
		}
		
		int left = count  - usedcount;
		
		int random_id = 0;
		// The integer Random.Range excludes its upper bound, so random_left is a rank among the
		// unused entries. With flags [T,F,T,F] and random_left 1, index 1 is skipped and index 3
		// is picked.
		int random_left = Random.Range(0, left);
		
		for (int i=0; i<count; ++i)
		{
			if (random_color_used[i]) continue;
			if (random_left == 0) 
			{
				random_id = i;
				break;
			}
			
			random_left--;
		}
		
		random_color_used[random_id] = true;
		
		random_color_id = random_id;
		
		//..........................
		
		random_colors[random_color_id].SetActive(true);
		random_color_visible = true;
		
		random_color_id_active = random_color_id;
		
		
		
		// Set before ParseColor so a random pick may speak its color name. ParseColor clears it
		// again when the voice group has sounds.
		_isCanPlayVoicePencil = true;
		ParseColor(random_colors[random_color_id].name);
		
		// In fallback mode the picked swatch is raised above the others, as a selected one is.
		if (use_wobbles_as_random_colors)
		{
			UpdateColorWobblesZOrder();		
			SetColorWobbleZOrder(random_colors[random_color_id].transform, color_wobbles.Count + 1);
		}
	}
	
	void SetColorWobbleZOrder(WidgetWobbleReaction color_wobble, int z)
	{
		SetColorWobbleZOrder(color_wobble.transform, z);
	}
	
	void SetColorWobbleZOrder(Transform tfm, int z)
	{
		Vector3 pos = tfm.localPosition;
		// Depth is stored negated. Count+1 puts the transform one step past every slot set by
		// UpdateColorWobblesZOrder.
		pos.z = -z;
		tfm.localPosition = pos;
	}
	
	void UpdateColorWobblesZOrder()
	{
		// Returns each swatch to its sorted slot, z = −(i+1), which undoes any earlier raise.
		for (int i=0; i<color_wobbles.Count; ++i)
		{
			SetColorWobbleZOrder(color_wobbles[i], i+1);
		}
	}
	
	void SelectColor(WidgetWobbleReaction color_wobble)
	{
		// Raises the swatch, records it as active and applies its color. Leaving the random
		// selector hides any shown candidate. Eraser picks keep last_selected_noneraser unchanged,
		// so the reselect in Update returns to a drawing color.
		if (color_wobble == null) return;
		
		UpdateColorWobblesZOrder();
		SetColorWobbleZOrder(color_wobble, color_wobbles.Count + 1);
		
		color_wobble_active = color_wobble;
		
		ParseColor(color_wobble.name);
							  
		if (!color_wobble.name.EndsWith("eraser")) 
		{
			last_selected_noneraser = color_wobble;
		}
		
		if (!color_wobble.name.EndsWith("random")) 
		{
			UnselectRandomColor();
		}
	}

	void ParseColor(string name, bool play_sound = true)
	{
		var cas = MonoBehaviourSingleton<ContourAnalyzisSettings>.Instance;
		if (cas == null) return;
		
		// Two splits give the value after "=". "btn:color=255,0,0" yields key "color=255,0,0", then
		// value "255,0,0" and key cut to "color", as in Update.
		var key = SplitStr(ref name, ":");
		var value = SplitStr(ref key, "=");
		
		// The selector's own name parses to "random". It only clears eraser mode and keeps the
		// previous marker color until a candidate is picked.
		if (value == "random")
		{
			eraser_select_counter = 0;
			cas.MarkerIsEraser = false;
		}
		else if (value == "eraser")
        {
            eraser_select_counter++;
            cas.MarkerIsEraser = true;
			
			if (play_sound) ScenarioUtils.PlaySound(Sound_Eraser);
        }
		else
		{
			eraser_select_counter = 0;
			
			string[] split = value.Split(',');
			
			// Components are cast to byte, so each is read as 0–255. Alpha defaults to 255 when
			// only three are given, so "0,230,0" becomes (0,230,0,255).
			int r = int.Parse(split[0]);
			int g = int.Parse(split[1]);
			int b = int.Parse(split[2]);
			int a = (split.Length > 3) ? int.Parse(split[3]) : 255;
			
			cas.MarkerColor = new Color32((byte)r, (byte)g, (byte)b, (byte)a);
			cas.MarkerIsEraser = false;
			
			
			
			// If the voice group holds any sound, the spoken color name is suppressed for this
			// call.
			AudioController.Group group = AudioController.GetGroup(Audio.GroupName_Voice);
			
			if (group != null && group.SoundsCount != 0)
			{
					_isCanPlayVoicePencil = false;
			}
			
			//.................................
			
			if(_roma_is_first_time)
			{
				_roma_is_first_time = false;
			}
			else if(_isCanPlayVoicePencil)
			{
				if( r == 255 && g == 0   && b == 0 )
				{ 
					if(MonoBehaviourSingleton<AudioBundle>.Instance != null)
					{
						AudioClip redSnt = AudioBundle.Instance.GetAudioClip("RED");
						Audio.PlaySound(redSnt, 1.0f, 1.0f, loop: false, isMusic: false, delay: null, group: "color");
					}
					else
					{
						Debug.LogWarning("No AudioBundle");
					}
				}
				
				if( r == 0   && g == 230 && b == 0 )
				{ 
					if(MonoBehaviourSingleton<AudioBundle>.Instance != null)
					{
						AudioClip greenSnt = AudioBundle.Instance.GetAudioClip("GREEN");
						Audio.PlaySound(greenSnt, 1.0f, 1.0f, loop: false, isMusic: false, delay: null, group: "color");
					}
					else
					{
						Debug.LogWarning("No AudioBundle");
					}
				}
				
				if( r == 0   && g == 125 && b == 255 )
				{ 
					if(MonoBehaviourSingleton<AudioBundle>.Instance != null)
					{
						AudioClip blueSnt = AudioBundle.Instance.GetAudioClip("BLUE");
						Audio.PlaySound(blueSnt, 1.0f, 1.0f, loop: false, isMusic: false, delay: null, group: "color");
					}
					else
					{
						Debug.LogWarning("No AudioBundle");
					}
				}
				
				if( r == 178 && g == 0   && b == 178 )
				{ 
					if(MonoBehaviourSingleton<AudioBundle>.Instance != null)
					{
						AudioClip violetSnt = AudioBundle.Instance.GetAudioClip("VIOLET");
						Audio.PlaySound(violetSnt, 1.0f, 1.0f, loop: false, isMusic: false, delay: null, group: "color");
					}
					else
					{
						Debug.LogWarning("No AudioBundle");
					}
				}
				
				if( r == 0   && g == 0   && b == 0 )
				{ 
					if(MonoBehaviourSingleton<AudioBundle>.Instance != null)
					{
						AudioClip blackSnt = AudioBundle.Instance.GetAudioClip("BLACK");
						Audio.PlaySound(blackSnt, 1.0f, 1.0f, loop: false, isMusic: false, delay: null, group: "color");
					}
					else
					{
						Debug.LogWarning("No AudioBundle");
					}
				}
				
				if( r == 253 && g == 246 && b == 18 )
				{ 
					if(MonoBehaviourSingleton<AudioBundle>.Instance != null)
					{
						AudioClip yellowSnt = AudioBundle.Instance.GetAudioClip("YELLOW");
						Audio.PlaySound(yellowSnt, 1.0f, 1.0f, loop: false, isMusic: false, delay: null, group: "color");
					}
					else
					{
						Debug.LogWarning("No AudioBundle");
					}
				}
				
				if( r == 166 && g == 92  && b == 41 )
				{ 
					if(MonoBehaviourSingleton<AudioBundle>.Instance != null)
					{
						AudioClip brownSnt = AudioBundle.Instance.GetAudioClip("BROWN");
						Audio.PlaySound(brownSnt, 1.0f, 1.0f, loop: false, isMusic: false, delay: null, group: "color");
					}
					else
					{
						Debug.LogWarning("No AudioBundle");
					}
				}
				
				if( r == 255 && g == 50  && b == 170 )
				{ 
					if(MonoBehaviourSingleton<AudioBundle>.Instance != null)
					{
						AudioClip pinkSnt = AudioBundle.Instance.GetAudioClip("PINK");
						Audio.PlaySound(pinkSnt, 1.0f, 1.0f, loop: false, isMusic: false, delay: null, group: "color");
					}
					else
					{
						Debug.LogWarning("No AudioBundle");
					}
				}
			}
			
			
			// Re-enabled after every RGB parse, so only an arrow press or a busy voice group
			// blocks the next spoken name.
			_isCanPlayVoicePencil = true;
			
			
			// Start passes false here, so the default color makes no click.
			if (play_sound) ScenarioUtils.PlaySound(Sound_Color);
		}
	}
	
	string SplitStr(ref string ws, string sep)
	{
		// Returns the text after the first sep and cuts ws to the text before it. If sep is
		// absent, it returns an empty string and leaves ws whole. For ws "a:b=c" and sep ":", it
		// returns "b=c" and ws becomes "a".
		int i = ws.IndexOf(sep);
		if (i < 0) return string.Empty;
		
		string rhs = ws.Substring(i + sep.Length);
		ws = ws.Substring(0, i);
		
		return rhs;
	}
	
	void OnDestroy () {
		ScenarioStages.GuiReactionTriggerNext -= TriggerButton_Next;
	}
}
