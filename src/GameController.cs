/*
 * Runs one letter's session in a scene: it loads the character prefab and the two letter prefabs
 * for the current letter index, then rewrites the text lines of several ScenarioPlayer scripts
 * (inserting waits, voice commands, camera settings and markers) before any of them is enabled.
 * Start picks the entry path (game intro, drawing the character, or a choose-mode menu), and
 * Update then chains the scenarios by polling when their objects turn inactive. The chain runs
 * character drawing, letter drawing, the character's play scenario, and a letter replay, which
 * loops back to the play scenario. Messenger events from scenarios and UI feed progress,
 * analytics, stopping, and the routing through rate or in-app views to the next letter or the
 * start screen. The shared flags and counters below carry that state between handlers and frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beldero.Utils;
using TMPro;
using DG.Tweening;

public class GameController : MonoBehaviour 
{
    /// <summary>
    /// Passed to PrefabLoader when loading the plain letter prefab.
    /// </summary>
    public Transform letterPoolTr;
    public Transform persPoolTr;
    /// <summary>
    /// Activated when the rate view is shown and handed to RateUIViewManager, which decides whether
    /// the view may appear.
    /// </summary>
    public OpenUIView rateUIViewContainer;
    /// <summary>
    /// Activated in Start; ShowInapp expects an IAPUILockButtonWithUA on it, and a null value makes
    /// _isInappActive false.
    /// </summary>
    public GameObject mainInAppCompObj;
    public GameObject mainInAppContainerTr;
    /// <summary>
    /// Start waits until this object is active in the hierarchy before placing the letters.
    /// </summary>
    public GameObject guiBoundsPObj;
    public LetterAnchor letterAnchorComp;
    public Transform letterPlainPTr;
    public Transform letterContourPTr;
    public Transform persContainerTr;
    /// <summary>
    /// Optional; when null, RunGameIntro goes straight to drawing the character.
    /// </summary>
    public GameObject gameIntroScenObj;
    /// <summary>
    /// Template only: its lines are rewritten once in Start, and each letter run plays a fresh
    /// instantiated copy of it.
    /// </summary>
    public GameObject letterScenarioObj;
    public GameObject chooseModeScenObj;
    /// <summary>
    /// Update waits for this object to turn inactive before starting the letter scenario.
    /// </summary>
    public GameObject preLetterScenObj;
    /// <summary>
    /// Supplies the setactive lines that are copied into the character drawing scenario, and is
    /// itself rewritten in AddHintAnimatorToDrawPersScenario.
    /// </summary>
    public GameObject persAnimHintScenObj;
    public GameObject nextLetterScenObj;
    /// <summary>
    /// Activated when a rate or in-app view opens.
    /// </summary>
    public GameObject hideGUIScenObj;

    public string letterLayerName = "Letter";
    /// <summary>
    /// Added to the letter intro voiceover length to build the first wait in the letter scenario.
    /// </summary>
    public float letterDelayBtwShowAndDraw = 0.7f;
    /// <summary>
    /// Duration given to the main camera custom animation in the drawing scenario; the wait after
    /// it is this value minus 0.4 (0.9 gives 0.5).
    /// </summary>
    public float numCamDuration = 0.9f;
    /// <summary>
    /// Duration for both the first main camera custom animation and its reversed copy in the play
    /// scenario.
    /// </summary>
    public float playCamDuration = 1f;

    /// <summary>
    /// First holds the loaded prefab, then PlaceLetters replaces it with the instantiated copy in
    /// the scene.
    /// </summary>
    GameObject _plainLetterObj;
    GameObject _contourLetterObj;
    /// <summary>
    /// Likewise holds the loaded prefab, then the instance created under persContainerTr.
    /// </summary>
    GameObject _persObj;
    /// <summary>
    /// The DRAW and PLAY children of the character instance; they stay null when the prefab lacks
    /// them.
    /// </summary>
    GameObject _drawPersScenObj;
    GameObject _playPersScenObj;
    /// <summary>
    /// Per-run copy of the play scenario; Update destroys it once it turns inactive.
    /// </summary>
    GameObject _playPersScenCopyObj;
    GameObject _letterScenarioObj;

    /// <summary>
    /// Replaced in Start by the stored progress index; it is compared with
    /// AlphabetsData.AlphabetLength and with the free item count.
    /// </summary>
    int _currentLetterIndex = 1;

    /// <summary>
    /// Update polls these three flags to find when the drawing, play, or pre-letter scenario has
    /// finished.
    /// </summary>
    bool _drawingPers;
    bool _playPers;
    bool _waitToStart;

    bool _isOnePersScene;

    /// <summary>
    /// Set once by OnStopGame; after that Update and the escape handler do nothing.
    /// </summary>
    bool _stop;

    /// <summary>
    /// Refreshed from ScenarioUtilsProxy.EndDrawVariableValue on every frame while the character is
    /// being drawn; they stay false when the session starts with the letter.
    /// </summary>
    bool _allowRateUIView;
    bool _allowInappUIView;
    /// <summary>
    /// Pick where the rate and in-app close handlers go: the start screen when true, the next
    /// letter when false.
    /// </summary>
    bool _moveToStartScreenAfterRate;
    bool _moveToStartScreenAfterInapp;

    /// <summary>
    /// Marks sessions that began by drawing the character; passed along with every GameStages
    /// analytics call.
    /// </summary>
    bool _startFromDrawingPers;
    /// <summary>
    /// Turns true on the first letter replay; from then on the letter-stop and play-finished
    /// handlers count replays instead of logging first-run stages.
    /// </summary>
    bool _startReplaying;
    int _letterReplaysCounter;
    int _danceReplaysCounter;

    /// <summary>
    /// Loads only when the field is null, so repeated calls keep the first prefab.
    /// </summary>
    void LoadPlainLetter()
    {
        if (_plainLetterObj == null)
        {
            _plainLetterObj = PrefabLoader.LoadPlainLetterPrefab(_currentLetterIndex, letterPoolTr);
        }
    }

    void LoadContourLetter()
    {
        if (_contourLetterObj == null)
        {
            _contourLetterObj = PrefabLoader.LoadContourLetterPrefab(_currentLetterIndex);
        }
    }

    /// <summary>
    /// Collects each clip-bearing state once, deduplicated by state name, and removes the clips
    /// only after enumeration, so the Animation is never changed while it is being iterated.
    /// Removal goes by clip name, in reverse order of collection.
    /// </summary>
    void RemoveAllAnimClipsFromPersCamera(Animation cameraAnimation)
    {
        if (cameraAnimation == null)
        {
            return;
        }

        if (cameraAnimation.GetClipCount() > 0)
        {
            List<AnimationState> uniqueStates = new List<AnimationState>();

            bool clipExists = false;

            foreach (AnimationState state in cameraAnimation)
            {
                if (state.clip != null)
                {
                    clipExists = false;

                    foreach (AnimationState uniqueState in uniqueStates)
                    {
                        if (uniqueState.name == state.name)
                        {
                            clipExists = true;
                            break;
                        }
                    }

                    if (!clipExists)
                    {
                        uniqueStates.Add(state);
                    }
                }
            }

            for (int i = uniqueStates.Count - 1; i >= 0; i--)
            {
                cameraAnimation.RemoveClip(uniqueStates[i].clip.name);
            }
        }
    }

    /// <summary>
    /// Loads the character prefab for the current letter, instantiates it under persContainerTr
    /// with zero position and unit scale, and caches its DRAW and PLAY children as the drawing and
    /// play scenarios. If the load or instantiation returns null, it stops early and leaves the
    /// scenario fields unchanged.
    /// </summary>
    void LoadPersAndGetItsScenarios()
    {
        _persObj = PrefabLoader.LoadPers(_currentLetterIndex, persPoolTr);
        if (_persObj == null)
        {
            return;
        }

        _persObj = Instantiate(_persObj, persContainerTr);
        if (_persObj == null)
        {
            return;
        }

        _persObj.transform.localPosition = Vector3.zero;
        _persObj.transform.localScale = Vector3.one;

        Transform tr = _persObj.transform.Find("DRAW");
        if (tr != null)
        {
            _drawPersScenObj = tr.gameObject;
        }
        tr = _persObj.transform.Find("PLAY");
        if (tr != null)
        {
            _playPersScenObj = tr.gameObject;
        }
    }

    /// <summary>
    /// Rewrites the letter scenario template by replacing its two marker lines. For example, an
    /// intro index of 5 turns INSERTION_01 into a wait of max(length of prefix_04 + 0.7 - 0.5, 2.9)
    /// followed by voiceB prefix_05, and INSERTION_02 into voiceB prefix_06. A 3 s clip gives a
    /// wait of 3.2, while a 1 s clip is raised to 2.9. The marker lines themselves are not kept.
    /// </summary>
    void AddVoiceoverToDrawLetterScenario()
    {
        string persVoiceovPrefix = Alphabets.GetPersAudioPrefix(_currentLetterIndex);
        int letterVoiceoverIndex = Alphabets.GetLetterAudioIntroIndex(_currentLetterIndex);

        ScenarioPlayer sp = letterScenarioObj.GetComponent<ScenarioPlayer>();
        string[] lines = sp.source_code.lines;
        List<string> newLines = new List<string>();

        string tabStr = string.Empty;

        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Contains("!----INSERTION_01"))
            {
                tabStr = ScenarioTools.GetLineTab(lines[i]);

                int clipIndex = letterVoiceoverIndex - 1;
                // Pads one-digit numbers to two digits, so 4 becomes "04" and 12 stays "12",
                // matching the clip names.
                string clipIndexStr = clipIndex >= 10 ? clipIndex.ToString() : ("0" + clipIndex.ToString());
                float pausesTimes = ScenarioTools.GetVoiceoverLength(persVoiceovPrefix + "_" + clipIndexStr) + letterDelayBtwShowAndDraw;

                newLines.Add(tabStr + "wait " + Mathf.Max(pausesTimes - 0.5f, 2.9f));

                LetterParticleEffects particles = FindObjectOfType<LetterParticleEffects>();
                if (particles != null)
                {
                    // The particle effect gets the full pause, without the 0.5 s reduction and the
                    // 2.9 s floor used for the scenario wait.
                    particles.showLetterDuration = pausesTimes;
                }

                string voiceoverStr = letterVoiceoverIndex >= 10 ? letterVoiceoverIndex.ToString() : ("0" + letterVoiceoverIndex.ToString());
                newLines.Add(tabStr + "voiceB " + persVoiceovPrefix + "_" + voiceoverStr);
            }
            else if (lines[i].Contains("!----INSERTION_02"))
            {
                tabStr = ScenarioTools.GetLineTab(lines[i]);

                // The increment persists, so each later INSERTION_02 marker would move on to the
                // next clip number.
                letterVoiceoverIndex++;

                string voiceoverStr = letterVoiceoverIndex >= 10 ? letterVoiceoverIndex.ToString() : ("0" + letterVoiceoverIndex.ToString());
                newLines.Add(tabStr + "voiceB " + persVoiceovPrefix + "_" + voiceoverStr);
            }
            else
            {
                newLines.Add(lines[i]);
            }
        }

        sp.source_code.lines = newLines.ToArray();
    }

    /// <summary>
    /// Moves the character's second voice line (the first voiceB line containing "_02") out of the
    /// drawing scenario and into the hint scenario, and puts setactive commands taken from the hint
    /// scenario in its place. Indexing depends on the first "setactive" line of the hint scenario
    /// and the line after it; if none is found, index 0 is used.
    /// </summary>
    void AddHintAnimatorToDrawPersScenario()
    {
        ScenarioPlayer persHintScen = persAnimHintScenObj.GetComponent<ScenarioPlayer>();
        string[] hintLines = persHintScen.source_code.lines;
        List<string> newHintLines = new List<string>(hintLines);

        int hintSetActiveAnimationStartIndex = 0;
        int i = 0;
        for (i = 0; i < hintLines.Length; i++)
        {
            if (hintLines[i].Contains("setactive"))
            {
                hintSetActiveAnimationStartIndex = i;
                break;
            }
        }

        ScenarioPlayer drawPersScen = _drawPersScenObj.GetComponent<ScenarioPlayer>();
        string[] lines = drawPersScen.source_code.lines;
        List<string> newLines = new List<string>(lines);

        string tab = string.Empty;
        string hintVoiceoverCommand = string.Empty;
        bool waitingAnchor = false;

        for (i = 0; i < lines.Length; i++)
        {
            if (lines[i].Contains("voiceB") && lines[i].Contains("_02"))
            {
                hintVoiceoverCommand = lines[i];

                tab = ScenarioTools.GetLineTab(hintVoiceoverCommand);

                // Removing and then inserting at the same index keeps newLines aligned with lines,
                // so the later insertIndex, computed from lines, still points at the matching
                // spot.
                newLines.RemoveAt(i);

                string insertStr = ScenarioTools.RemoveLineTab(hintLines[hintSetActiveAnimationStartIndex + 1]);
                insertStr = ScenarioTools.InvertSetactiveCommand(insertStr, 1);

                newLines.Insert(i, tab + insertStr);

                waitingAnchor = true;
            }
            else if (waitingAnchor && lines[i].Contains("voiceB"))
            {
                // When the next voice line is guarded by an "if [" line, the two commands go in
                // above that condition instead of between it and the voice line.
                int insertIndex = lines[i - 1].Contains("if [") ? (i - 1) : i;

                string insertStr = ScenarioTools.RemoveLineTab(hintLines[hintSetActiveAnimationStartIndex]);
                insertStr = ScenarioTools.InvertSetactiveCommand(insertStr, 0);

                newLines.Insert(insertIndex, tab + insertStr);

                insertStr = ScenarioTools.RemoveLineTab(hintLines[hintSetActiveAnimationStartIndex + 1]);
                insertStr = ScenarioTools.InvertSetactiveCommand(insertStr, 0);

                newLines.Insert(insertIndex + 1, tab + insertStr);
                break;
            }
        }
        drawPersScen.source_code.lines = newLines.ToArray();

        // Rewrites the hint scenario: INSERTION_01 becomes the moved voice command with sync=1,
        // followed by a 0.2 s wait, and a line near INSERTION_02 becomes the hint voiceover.
        for (i = 0; i < hintLines.Length; i++)
        {
            if (hintLines[i].Contains("!----INSERTION_01"))
            {
                tab = ScenarioTools.GetLineTab(hintLines[i]);
                newHintLines[i] = tab + ScenarioTools.RemoveLineTab(hintVoiceoverCommand) + " sync=1";

                newHintLines.Insert(i + 1, tab + "wait 0.2");
            }
            else if (hintLines[i].Contains("!----INSERTION_02"))
            {
                // Once INSERTION_01 has come earlier, its one inserted wait shifts newHintLines by
                // one, so i + 1 here lands on the INSERTION_02 marker line itself.
                newHintLines[i + 1] = ScenarioTools.GetLineTab(hintLines[i]) + "voiceB " + Alphabets.GetHintVoiceoverName();
                break;
            }
        }

        persHintScen.source_code.lines = newHintLines.ToArray();
    }

    /// <summary>
    /// Inserts timing into the drawing scenario in a single pass. It adds a wait before the first
    /// "nested" line after the "_01" voice, inserts a RegisterLetter broadcast near the end-draw
    /// variable, and, after the intro voice (intro index minus 2, for example "_03" for index 5),
    /// adds waits around the first main camera super custom animation. That animation is also set
    /// to async with numCamDuration.
    /// </summary>
    void AddDelaysToDrawPersScenario()
    {
        ScenarioPlayer sp = _drawPersScenObj.GetComponent<ScenarioPlayer>();
        string[] lines = sp.source_code.lines;
        List<string> newLines = new List<string>(lines);

        string tabStr = string.Empty;

        string voiceCmdLine = string.Empty;
        bool waitingAnchor = false;

        int introIndex = Alphabets.GetLetterAudioIntroIndex(_currentLetterIndex) - 2;
        string introIndexStr = introIndex >= 10 ? introIndex.ToString() : ("0" + introIndex.ToString());
        string personIntroName = Alphabets.GetPersAudioPrefix(_currentLetterIndex) + "_" + introIndexStr;
        float personIntroVoiceoverDuration = ScenarioTools.GetVoiceoverLength(personIntroName);

        int beginIndex = 0;
        bool voiceoverCommandDetected = false;

        float timeToDelay = 0f;
        float timeToParallel = 0f;

        string startVoiceoverName = "_01";

        // Indices in lines and newLines drift apart once anything is inserted. The inserts at i and
        // beginIndex + 2 assume the line order of the source scenario and that earlier inserts have
        // not shifted these spots; the RegisterLetter insert counts the lines inserted above it.
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Contains("voiceB") && lines[i].Contains(startVoiceoverName))
            {
                tabStr = ScenarioTools.GetLineTab(lines[i]);

                string[] tempLine = ScenarioTools.RemoveLineTab(lines[i]).Split(' ');

                for (int j = 0; j < tempLine.Length; j++)
                {
                    if (tempLine[j].Contains(startVoiceoverName))
                    {
                        voiceCmdLine = tempLine[j];
                        break;
                    }
                }

                waitingAnchor = true;
            }
            else if (waitingAnchor)
            {
                if (lines[i].Contains("nested"))
                {
                    // Example: a 2.5 s clip gives a 2.7 s wait, or 3.6 s when character voiceover
                    // is disabled.
                    float waitTime = ScenarioTools.GetVoiceoverLength(voiceCmdLine) + 0.2f;

                    if (!PersVoiceoverState.IsEnabled)
                        waitTime += 0.9f;

                    newLines.Insert(i, tabStr + "wait " + waitTime);
                    waitingAnchor = false;
                }
            }
            else if (lines[i].Contains(ScenarioUtilsProxy.EndDrawVariableName))
            {
                tabStr = ScenarioTools.GetLineTab(lines[i]);
                // The same name that Awake subscribes OnRegisterLetter to; newLines.Count -
                // lines.Length adds the number of lines already inserted above.
                newLines.Insert(i + 2 + newLines.Count - lines.Length, tabStr + "broadcast RegisterLetter");
            }
            else if (lines[i].Contains("voiceB") && lines[i].Contains("_" + introIndexStr))
            {
                beginIndex = i + 1;
                voiceoverCommandDetected = true;
            }
            else if (voiceoverCommandDetected)
            {
                // From the intro voice up to the camera line, plain waits and synchronous
                // animations add up in timeToDelay, and async animations add up in timeToParallel.
                if (lines[i].Contains("wait"))
                {
                    timeToDelay += ScenarioTools.ParseWaitComand(lines[i], 0f);
                }
                else if (ScenarioTools.CheckIfLineIsAboutMainCamSuperCustomAnim(lines[i]))
                {
                    tabStr = ScenarioTools.GetLineTab(lines[i]);

                    if (PersVoiceoverState.IsEnabled)
                    {
                        newLines.Insert(beginIndex + 2, tabStr + "wait " + (personIntroVoiceoverDuration * 0.3f));
                    }
                    else
                    {
                        newLines.Insert(beginIndex + 2, tabStr + "wait 0");
                    }

                    // The 30% share counts toward the delay even when voiceover is off and the
                    // inserted wait is 0.
                    timeToDelay += personIntroVoiceoverDuration * 0.3f;

                    if (timeToParallel > timeToDelay) 
                    {
                        timeToDelay = timeToParallel;
                    }

                    int insertIndex = i + 3;

                    // Example with voice on: a 4 s intro, 1 s of waits and a 2 s async animation
                    // give delay 1 + 1.2 = 2.2, and 4 - 2.2 = 1.8 is inserted; a 2.3 s intro would
                    // give 0.1, which becomes 0.2. With voice off, delay is already at least
                    // parallel, so the value is 0 only when parallel had raised it, which gives a
                    // 0.2 s wait; otherwise it is negative and nothing is inserted.
                    float additionalWaitTimeValue = PersVoiceoverState.IsEnabled ? personIntroVoiceoverDuration - Mathf.Max(timeToDelay, timeToParallel) :
                        (timeToParallel - timeToDelay);
                    if (additionalWaitTimeValue >= 0f)
                    {
                        if (additionalWaitTimeValue <= 0.2f)
                        {
                            newLines.Insert(insertIndex, tabStr + "wait 0.2");
                        }
                        else
                        {
                            newLines.Insert(insertIndex, tabStr + "wait " + additionalWaitTimeValue);
                        }

                        insertIndex++;
                    }

                    string tempLs = ScenarioTools.SetTimeToMainCameraCustomAnim(lines[i], 1f * this.numCamDuration);
                    tempLs = ScenarioTools.SetAsyncToMainCameraCustomAnim(tempLs, true);
                    // The camera line is overwritten in place at its shifted position, not
                    // inserted, so the scenario still has just one copy of it.
                    newLines[insertIndex] = tempLs;

                    newLines.Insert(++insertIndex, tabStr + "wait " + ((1f * this.numCamDuration) - 0.4f));

                    voiceoverCommandDetected = false;
                }
                else if (lines[i].Contains("anim"))
                {
                    if (lines[i].Contains("async"))
                    {
                        timeToParallel += ScenarioTools.GetAnimLength(lines[i], true);
                    }
                    else
                    {
                        timeToDelay += ScenarioTools.GetAnimLength(lines[i], false);
                    }
                }
            }
        }

        sp.source_code.lines = newLines.ToArray();
    }

    /// <summary>
    /// Sets the first main camera custom animation in the play scenario to playCamDuration and
    /// synchronous, then replaces the second one with ReverseMainCameraCustomAnim using the same
    /// duration, and stops there. Any later camera lines stay unchanged.
    /// </summary>
    void FixCameraInPlayPersScenario()
    {
        ScenarioPlayer sp = _playPersScenObj.GetComponent<ScenarioPlayer>();
        string[] lines = sp.source_code.lines;

        bool ignoreFirstCustomAnim = false;
        for (int i = 0; i < lines.Length; i++)
        {
            if (ScenarioTools.CheckIfLineIsAboutMainCamCustomAnim(lines[i]))
            {
                if (!ignoreFirstCustomAnim)
                {
                    string tempLs = ScenarioTools.SetTimeToMainCameraCustomAnim(lines[i], 1f * this.playCamDuration);
                    tempLs = ScenarioTools.SetAsyncToMainCameraCustomAnim(tempLs, false);
                    lines[i] = tempLs;
                    ignoreFirstCustomAnim = true;
                    continue;
                }

                lines[i] = ScenarioTools.ReverseMainCameraCustomAnim(lines[i], 1f * this.playCamDuration, true);
                break;
            }
        }

        sp.source_code.lines = lines;
    }

    /// <summary>
    /// Rewrites the next-letter scenario template. INSERTION_01 becomes a wait for the following
    /// clip: for intro index 5, that is clip prefix_06, and a 2.0 s clip gives "wait 2.2", while a
    /// missing or zero-length clip gives "wait 0". INSERTION_02 becomes the next-character phrase
    /// only while the scenario counter is under 3 and the letter is not the last one.
    /// </summary>
    void AddVoiceoverToNextLetterScenario()
    {
        string persVoiceovPrefix = Alphabets.GetPersAudioPrefix(_currentLetterIndex);
        int letterVoiceoverIndex = Alphabets.GetLetterAudioIntroIndex(_currentLetterIndex);

        ScenarioPlayer sp = nextLetterScenObj.GetComponent<ScenarioPlayer>();
        string[] lines = sp.source_code.lines;
        List<string> newLines = new List<string>(lines);

        string tabStr = string.Empty;

        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Contains("!----INSERTION_01"))
            {
                tabStr = ScenarioTools.GetLineTab(lines[i]);

                int clipIndex = letterVoiceoverIndex + 1;
                string clipIndexStr = clipIndex >= 10 ? clipIndex.ToString() : ("0" + clipIndex.ToString());
                float pausesTimes = ScenarioTools.GetVoiceoverLength(persVoiceovPrefix + "_" + clipIndexStr);

                if (pausesTimes > 0f)
                {
                    pausesTimes += 0.2f;
                }

                newLines[i] = tabStr + "wait " + pausesTimes;
            }
            else if (lines[i].Contains("!----INSERTION_02"))
            {
                // Read at rewrite time in Start; it only advances when the inserted increment line
                // runs, which happens only with voiceover enabled. When the condition fails, the
                // marker line stays as it is.
                int currentVoiceoverCounter = ScenarioPlayer.GetIntVar("[nextVoiceoverCounter]");
                if (currentVoiceoverCounter < 3 && _currentLetterIndex != AlphabetsData.AlphabetLength)
                {
                    tabStr = ScenarioTools.GetLineTab(lines[i]);
                    newLines[i] = tabStr + "voiceB " + Alphabets.CurrentLangPersWithNextPersPhrase;

                    if (PersVoiceoverState.IsEnabled)
                    {
                        newLines.Insert(i + 1, tabStr + "[nextVoiceoverCounter] := [nextVoiceoverCounter] + 1");
                    }
                }

                break;
            }
        }

        sp.source_code.lines = newLines.ToArray();
    }

    /// <summary>
    /// Rewrites the drawing scenario before enabling it, so the inserted lines exist before the
    /// first line runs. The _drawingPers flag hands control to Update, which starts the letter once
    /// the scenario object turns inactive.
    /// </summary>
    void DrawPers()
    {
        _startFromDrawingPers = true;

        GameplayAnalytics.DrawPersStages("pers_start");

        AddHintAnimatorToDrawPersScenario();
        AddDelaysToDrawPersScenario();

        if (!_persObj.activeInHierarchy)
        {
            _persObj.SetActive(true);
        }
        _drawPersScenObj.SetActive(true);

        ScenarioPlayer sp = _drawPersScenObj.GetComponent<ScenarioPlayer>();
        sp.enabled = true;

        _drawingPers = true;
    }

    /// <summary>
    /// Each run destroys the previous instance and instantiates a fresh copy of the rewritten
    /// template, so a replay always starts from the template's first line.
    /// </summary>
    void PlayLetterScen()
    {
        if (_letterScenarioObj != null) Destroy(_letterScenarioObj);
        _letterScenarioObj = Instantiate(letterScenarioObj);
        _letterScenarioObj.SetActive(true);
    }

    /// <summary>
    /// Instantiates both letter prefabs under their parents, hidden, on the letter layer. It then
    /// overrides their unit scale with the language-specific scale, and publishes both as scenario
    /// variables "Contour" and "Plain" for the scenarios to use.
    /// </summary>
    void PlaceLetters()
    {
        LoadPlainLetter();
        LoadContourLetter();

        _plainLetterObj = Instantiate(_plainLetterObj, letterPlainPTr);
        _plainLetterObj.SetActive(false);
        _plainLetterObj.layer = LayerMask.NameToLayer(letterLayerName);
        _plainLetterObj.transform.localPosition = Vector3.zero;
        _plainLetterObj.transform.localScale = Vector3.one;

        if (letterAnchorComp != null)
        {
            letterAnchorComp.UpdatePosition();
        }

        _contourLetterObj = Instantiate(_contourLetterObj, letterContourPTr);
        _contourLetterObj.SetActive(false);
        _contourLetterObj.layer = LayerMask.NameToLayer(letterLayerName);
        _contourLetterObj.transform.localPosition = Vector3.zero;
        _contourLetterObj.transform.localScale = Vector3.one;

        Vector3 scaleVec = Alphabets.GetLetterLangScale(_currentLetterIndex);
        _plainLetterObj.transform.localScale = scaleVec;
        _contourLetterObj.transform.localScale = scaleVec;

        ScenarioTools.SetGameObjectVarValue("Contour", _contourLetterObj);
        ScenarioTools.SetGameObjectVarValue("Plain", _plainLetterObj);

        GetFreeSpaceNextToLetter getFreeSpaceNextToLetter = FindObjectOfType<GetFreeSpaceNextToLetter>();
        if (getFreeSpaceNextToLetter != null)
        {
            getFreeSpaceNextToLetter.Calculate(_plainLetterObj);
        }
    }

    void DrawLetter()
    {
        PlayLetterScen();
    }

    /// <summary>
    /// The first replay logs "dance_end" and sets _startReplaying; later calls only replay.
    /// </summary>
    void RepeatLetter()
    {
        if (!_startReplaying)
        {
            _startReplaying = true;
            GameplayAnalytics.GameStages("dance_end", _startFromDrawingPers);
        }

        PlayLetterScen();
    }

    /// <summary>
    /// Prepares and starts the path that begins with the letter. It copies the drawing scenario's
    /// first main camera super custom animation after the first INSERTION marker, with time 0 and
    /// sync, adds the voice clip for intro index minus 1 two lines after the marker, then activates
    /// the pre-letter scenario and the character's PRELETTER child. The _waitToStart flag lets
    /// Update start the letter once the pre-letter scenario ends.
    /// </summary>
    void StartWithLetter()
    {
        ScenarioPlayer preLetterScen = preLetterScenObj.GetComponent<ScenarioPlayer>();
        string[] lines = preLetterScen.source_code.lines;
        List<string> newLines = new List<string>(lines);

        ScenarioPlayer drawPersScen = _drawPersScenObj.GetComponent<ScenarioPlayer>();
        string[] drawPersLines = drawPersScen.source_code.lines;

        for (int i = 0; i < lines.Length; i++)
        {
            // The plain Contains check also matches numbered markers such as INSERTION_01; only
            // the first match is used.
            if (lines[i].Contains("!----INSERTION"))
            {
                string tabStr = ScenarioTools.GetLineTab(lines[i]);

                string mainCamSyncAnimCmd = string.Empty;
                for (int j = 0; j < drawPersLines.Length; j++)
                {
                    if (ScenarioTools.CheckIfLineIsAboutMainCamSuperCustomAnim(drawPersLines[j]))
                    {
                        string tempLs = ScenarioTools.RemoveLineTab(ScenarioTools.SetTimeToMainCameraCustomAnim(drawPersLines[j], 0f));
                        tempLs = tabStr + ScenarioTools.SetAsyncToMainCameraCustomAnim(tempLs, false);
                        newLines.Insert(i + 1, tempLs);
                        break;
                    }

                    if (ScenarioTools.CheckIfLineIsAboutMainCamAnim(drawPersLines[j]))
                    {
                        mainCamSyncAnimCmd = drawPersLines[j];
                    }
                }

                int index = Alphabets.GetLetterAudioIntroIndex(_currentLetterIndex) - 1;
                string indexStr = index >= 10 ? index.ToString() : ("0" + index.ToString());

                newLines.Insert(i + 2, tabStr + "voiceB " + Alphabets.GetPersAudioPrefix(_currentLetterIndex) + "_" + indexStr);

                break;
            }
        }
        preLetterScen.source_code.lines = newLines.ToArray();
        preLetterScenObj.SetActive(true);

        foreach (Transform tr in _persObj.transform)
        {
            if (tr.name == "PRELETTER")
            {
                tr.gameObject.SetActive(true);
                break;
            }
        }

        _waitToStart = true;
    }

    void OnDrawPersBtn()
    {
        GameplayAnalytics.GameMode("draw_pers_btn");
        DrawPers();
    }

    void OnDrawLetterBtn()
    {
        GameplayAnalytics.GameMode("draw_letter_btn");
        GameplayAnalytics.DrawLetterStages("letter_enter");
        StartWithLetter();
    }

    /// <summary>
    /// The button listeners added here are removed in OnDestroy.
    /// </summary>
    void ShowChooseModeMenu()
    {
        if (chooseModeScenObj != null)
        {
            chooseModeScenObj.SetActive(true);
        }

        Messenger.AddListener("DrawPers", OnDrawPersBtn);
        Messenger.AddListener("DrawLetter", OnDrawLetterBtn);
    }

    void RunGameIntro()
    {
        if (gameIntroScenObj == null)
        {
            OnFinishedGameIntro();
            return;
        }

        gameIntroScenObj.SetActive(true);

        ScenarioPlayer sp = _drawPersScenObj.GetComponent<ScenarioPlayer>();
        string[] lines = sp.source_code.lines;
        List<string> newLines = new List<string>(lines);

        for (int i = 0; i < lines.Length; i++)
        {
            if (ScenarioTools.CheckIfLineIsAboutMainCamAnim(lines[i]))
            {
                newLines[i] = ScenarioTools.SetTimeAndAsyncToMainCamAnim(lines[i], 0.1f, false);
                newLines.Insert(i, ScenarioTools.GetLineTab(newLines[i]) + "@gameIntro");
                break;
            }
        }

        newLines.Insert(0, "goto @gameIntro");

        sp.source_code.lines = newLines.ToArray();

        Messenger.AddListener("FinishedGameIntro", OnFinishedGameIntro);
    }

    /// <summary>
    /// Waits until the end of the frame, then opens the in-app view by calling Touch on the lock
    /// button through Invoke, after tagging the view source "AUTO_". The voice plays when
    /// touchVoice is set and either forceVoice or character voiceover is on. A missing object or
    /// component is treated as an immediate close.
    /// </summary>
    IEnumerator ShowInapp()
    {
        yield return new WaitForEndOfFrame();

        if (mainInAppCompObj == null)
        {
            OnCloseInappView(true);
            yield break;
        }

        IAPUILockButtonWithUA iapButton = mainInAppCompObj.GetComponent<IAPUILockButtonWithUA>();
        if (iapButton != null)
        {
            IAPUICommandButtonWithUA.viewSource = "AUTO_";
            iapButton.parentInAppUIView = mainInAppContainerTr;
            iapButton.letterIndex = GameProgress.GetCurrentLetterIndex();
            iapButton.Invoke("Touch", 0f);

            if ((InappRemoteSettingsManager.forceVoice && InappRemoteSettingsManager.touchVoice) ||
                (InappRemoteSettingsManager.touchVoice && PersVoiceoverState.IsEnabled))
            {
                AudioClip clip = AudioBundle.Instance.GetAudioClip("MAIN_IN_APP");
                if (clip != null)
                {
                    AudioController.Play("In_App_Voice", clip, 1f, false);
                }
            }
        }
        else
        {
            OnCloseInappView(true);
        }
    }

    void ShowInappUIView()
    {
        OnShowInappUIView();
        StartCoroutine(ShowInapp());
    }

    /// <summary>
    /// True only when content is not all unlocked, mainInAppCompObj is assigned, and a lock button
    /// exists in the scene; it searches the scene on every read.
    /// </summary>
    bool _isInappActive
    {
        get
        {
            IAPUILockButton iapButton = FindObjectOfType<IAPUILockButton>();
            return !AppSettings.instance.customInApp.unlockAllContent && mainInAppCompObj != null && iapButton != null;
        }
    }

    /// <summary>
    /// Saves progress and reloads a scene. Past the free items with in-app active, it stores the
    /// free item count and returns to the start screen (free count 3 at letter 3 stores 3).
    /// Otherwise it advances the index, loading the game scene again or, past the alphabet's end,
    /// storing the last index and going to the start screen.
    /// </summary>
    void MoveToTheNextLetter()
    {
        ScreenDimmer.DisableDimming();

        EscapeBtnProcessor.Enable(false);

        IAPUILockButton iapButton = FindObjectOfType<IAPUILockButton>();

        if (_isInappActive && _currentLetterIndex >= FreeItemsDLCControl.NumberOfFreeItems)
        {
            GameProgress.SetCurrentLetterIndex(FreeItemsDLCControl.NumberOfFreeItems);
            GameScreensSwitcher.LoadStartScreen();
            return;
        }

        _currentLetterIndex++;
        if (_currentLetterIndex > AlphabetsData.AlphabetLength)
        {
            GameProgress.SetCurrentLetterIndex(AlphabetsData.AlphabetLength);
            GameScreensSwitcher.LoadStartScreen();
        }
        else
        {
            GameProgress.SetCurrentLetterIndex(_currentLetterIndex);
            GameScreensSwitcher.LoadGame();
        }
    }

    /// <summary>
    /// Freezes the scene under the in-app view by stopping every playing legacy Animation and
    /// activating the hide-GUI scenario. It then listens for the view's close event, which routes
    /// through OnCloseInappView.
    /// </summary>
    void OnShowInappUIView()
    {
        mainInAppContainerTr.gameObject.SetActive(true);

        Animation[] animations = FindObjectsOfType<Animation>();
        if (animations != null && animations.Length > 0)
        {
            for (int i = 0; i < animations.Length; i++)
            {
                if (animations[i].isPlaying)
                {
                    animations[i].Stop();
                }
            }
        }

        hideGUIScenObj.SetActive(true);

        // The letter anchor object is hidden only when an object named <DrawingZone> exists.
        GameObject drawingZoneObj = GameObject.Find("<DrawingZone>");
        if (drawingZoneObj != null)
        {
            letterAnchorComp.gameObject.SetActive(false);
        }

        Messenger.AddListener<bool>("mg_iapCloseUIView", OnCloseInappView);
    }

    /// <summary>
    /// Same freeze as for the in-app view, but it listens for both the rate view closing and a
    /// successful rating.
    /// </summary>
    void OnShowRateUIView()
    {
        rateUIViewContainer.gameObject.SetActive(true);

        Animation[] animations = FindObjectsOfType<Animation>();
        if (animations != null && animations.Length > 0)
        {
            for (int i = 0; i < animations.Length; i++)
            {
                if (animations[i].isPlaying)
                {
                    animations[i].Stop();
                }
            }
        }

        hideGUIScenObj.SetActive(true);

        GameObject drawingZoneObj = GameObject.Find("<DrawingZone>");
        if (drawingZoneObj != null)
        {
            letterAnchorComp.gameObject.SetActive(false);
        }

        Messenger.AddListener<MageAppUIViewMode>("MageAppUIViewEvent.CloseUIView", OnCloseUIView);
        Messenger.AddListener("ma_raSuccess", OnRateSucces);
    }

    void OnFinishedGameIntro()
    {
        DrawPers();
    }

    /// <summary>
    /// Marks the current letter as done in GameProgress; it is triggered by the RegisterLetter
    /// broadcast inserted into the drawing scenario.
    /// </summary>
    void OnRegisterLetter()
    {
        GameplayAnalytics.DrawPersStages("pers_end");

        GameProgress.RegisterLetterState(_currentLetterIndex, true);
    }

    /// <summary>
    /// Runs when the letter scenario reports it has stopped. It logs or counts the letter run, then
    /// plays a fresh copy of the character's PLAY scenario. Update destroys that copy when it ends
    /// and replays the letter, which forms the letter and dance loop.
    /// </summary>
    void OnLetterStopped()
    {
        if (!_startReplaying)
        {
            GameplayAnalytics.GameStages("letter_end", _startFromDrawingPers);
        }
        else
        {
            _letterReplaysCounter++;
        }

        _playPersScenCopyObj = Instantiate(_playPersScenObj);
        _playPersScenCopyObj.SetActive(true);

        ScenarioPlayer sp = _playPersScenCopyObj.GetComponent<ScenarioPlayer>();
        sp.enabled = true;

        _playPers = true;
    }

    void OnStartDrawingLetter()
    {
        if (!_startReplaying)
        {
            GameplayAnalytics.GameStages("letter_start", _startFromDrawingPers);
        }
    }

    /// <summary>
    /// Handles "end", "next" and other stop commands once per scene. It disables widget collisions,
    /// deactivates every scenario object, stops effects and the restricted camera, and fades
    /// sounds. It then logs replay analytics and routes to the start screen, the next letter, or a
    /// rate or in-app view whose close handler finishes the move.
    /// </summary>
    void OnStopGame(string command)
    {
        if (_stop)
        {
            return;
        }

        MgAudioHelper.Click();
        _stop = true;

        SpriteGUIWidget[] widgets = FindObjectsOfType<SpriteGUIWidget>();
        foreach (SpriteGUIWidget widget in widgets)
        {
            widget.CollisionMode = SpriteGUIWidget.CollisionModes.None;
        }

        ScenarioPlayer[] scenarios = FindObjectsOfType<ScenarioPlayer>();
        foreach (ScenarioPlayer scenario in scenarios)
        {
            scenario.gameObject.SetActive(false);
        }

        LetterParticleEffects letterParticles = FindObjectOfType<LetterParticleEffects>();
        if (letterParticles != null)
        {
            letterParticles.StopEffects();
        }

        RestrictedCameraAnimator dynamicCameraAnim = Camera.main.GetComponent<RestrictedCameraAnimator>();
        if (dynamicCameraAnim != null)
        {
            dynamicCameraAnim.enabled = false;
        }

        ScenarioUtilsProxy.FadeAllSounds(0.5f, 0f);

        if (_startReplaying)
        {
            if (_letterReplaysCounter == 0)
            {
                if (command == "next")
                {
                    GameplayAnalytics.GameStages("no_repeats_next", _startFromDrawingPers);
                }
            }
            else
            {
                // Example: 2 letter replays and 2 dance replays mean the last replayed letter's
                // dance also finished, which logs "repeat_dance_home" for any command other than
                // "next".
                GameplayAnalytics.LetterRepeatsCounter(_letterReplaysCounter);

                if (_danceReplaysCounter != 0)
                {
                    GameplayAnalytics.DanceRepeatsCounter(_danceReplaysCounter);
                }

                string reason = command == "next" ? "next" : "home";

                if (_letterReplaysCounter == _danceReplaysCounter)
                {
                    GameplayAnalytics.GameStages("repeat_dance_" + reason, _startFromDrawingPers);
                }
                else
                {
                    GameplayAnalytics.GameStages("repeat_letter_" + reason, _startFromDrawingPers);
                }
            }
        }
        
        if (GameProgress.CompletedLastLetter)
        {
            StartScreenController.showGameFinalEffect = true;
            GameScreensSwitcher.LoadStartScreen();
        }
        else
        {
            if (command == "end")
            {
                // The rate view needs the end-draw flag captured while the character was drawn;
                // the in-app view also needs the view counter to agree.
                if (_allowRateUIView && RateUIViewManager.TryToShowRateUIView(rateUIViewContainer))
                {
                    _moveToStartScreenAfterRate = true;
                    OnShowRateUIView();
                }
                else if (_isInappActive && _allowInappUIView && InappViewsCounter.TryToShowUIView())
                {
                    _moveToStartScreenAfterInapp = true;
                    ShowInappUIView();
                }
                else
                {
                    GameScreensSwitcher.LoadStartScreen();
                }
            }
            else if (command == "next")
            {
                // Past the free items, the in-app view opens without asking InappViewsCounter.
                if (_isInappActive && _currentLetterIndex >= FreeItemsDLCControl.NumberOfFreeItems)
                {
                    _moveToStartScreenAfterInapp = false;
                    ShowInappUIView();
                }
                else if (RateUIViewManager.TryToShowRateUIView(rateUIViewContainer))
                {
                    _moveToStartScreenAfterRate = false;
                    OnShowRateUIView();
                }
                else if (_isInappActive && InappViewsCounter.TryToShowUIView())
                {
                    _moveToStartScreenAfterInapp = false;
                    ShowInappUIView();
                }
                else
                {
                    MoveToTheNextLetter();
                }
            }
        }
    }

    /// <summary>
    /// Other view modes are ignored; only the review view continues the pending move.
    /// </summary>
    void OnCloseUIView(MageAppUIViewMode mode)
    {
        if (mode != MageAppUIViewMode.ReviewView)
        {
            return;
        }

        if (_moveToStartScreenAfterRate)
        {
            GameScreensSwitcher.LoadStartScreen();
        }
        else
        {
            MoveToTheNextLetter();
        }
    }

    void OnRateSucces()
    {
        RateUIViewManager.RegisterUserRating();

        if (_moveToStartScreenAfterRate)
        {
            GameScreensSwitcher.LoadStartScreen();
        }
        else
        {
            MoveToTheNextLetter();
        }
    }

    /// <summary>
    /// The argument is not used; the route depends only on the flag set when the view was opened.
    /// </summary>
    void OnCloseInappView(bool refreshBoughtProducts)
    {
        if (_moveToStartScreenAfterInapp)
        {
            GameScreensSwitcher.LoadStartScreen();
        }
        else
        {
            MoveToTheNextLetter();
        }
    }

    /// <summary>
    /// Escape acts like the "end" command.
    /// </summary>
    void OnEscapeTriggeredMsg()
    {
        if (_stop)
        {
            return;
        }

        OnStopGame("end");
    }

    /// <summary>
    /// Resets scenario-wide state and publishes the language and voice volume before any scenario
    /// in the scene runs. It also registers the listeners that scenarios trigger during play.
    /// </summary>
    void Awake()
    {
        ScenarioStages.Stage_Draw.trigger_random_color = false;
        ScenarioUtilsProxy.EndDrawVariableValue = false;

        ScenarioTools.SetStringVarValue("[mgLanguage]", AppStateProxy.CurrentLangStr);

        ScenarioTools.SetIntVarValue("[voiceVolume]", PersVoiceoverState.IsEnabled ? 1 : 0);

        Messenger.AddListener("RegisterLetter", OnRegisterLetter);
        Messenger.AddListener("StartDrawingLetter", OnStartDrawingLetter);
        Messenger.AddListener("LetterStopped", OnLetterStopped);
    }

    /// <summary>
    /// A coroutine that sets up the session in this order: it reads the stored letter index, loads
    /// the character, and rewrites the three templates, then waits for the GUI bounds before
    /// placing the letters. An empty progress leads to the intro; a finished letter with an
    /// existing painting leads to the mode menu; anything else starts drawing the character. The
    /// stop and escape listeners are only added after the wait, so those messages are not handled
    /// before then.
    /// </summary>
    IEnumerator Start()
    {
        _currentLetterIndex = GameProgress.GetCurrentLetterIndex();

        LoadPersAndGetItsScenarios();
        ScenarioTools.SetGameObjectVarValue("ChosenPers", _persObj);
        AddVoiceoverToDrawLetterScenario();
        AddVoiceoverToNextLetterScenario();
        FixCameraInPlayPersScenario();

        mainInAppCompObj.SetActive(true);

        while (!guiBoundsPObj.activeInHierarchy)
        {
            yield return null;
        }
        PlaceLetters();

        if (!GameProgress.IsEmpty)
        {
            if (GameProgress.GetLetterProgress(_currentLetterIndex) && ObjectDrawState.UserPaintingExists(_persObj))
            {
                ShowChooseModeMenu();
            }
            else
            {
                DrawPers();
            }
        }
        else
        {
            RunGameIntro();
        }

        ScreenDimmer.EnableDimmingAfter(180f);

        EscapeBtnProcessor.Enable(true);

        GUIScreenFaderController.instance.FadeOut();

        Messenger.AddListener<string>("StopGame", OnStopGame);
        Messenger.AddListener(EscapeBtnProcessor.escapeTriggeredMsg, OnEscapeTriggeredMsg);
    }

    /// <summary>
    /// Polls the scenario flags every frame and moves the session on when a scenario object turns
    /// inactive; after a stop it does nothing.
    /// </summary>
    void Update()
    {
        if (_stop)
        {
            return;
        }

        if (_waitToStart && !preLetterScenObj.activeSelf)
        {
            _waitToStart = false;
            DrawLetter();
        }

        if (_drawingPers)
        {
            // Copied every frame, so the value kept is the one present when the drawing scenario
            // ends.
            _allowRateUIView = ScenarioUtilsProxy.EndDrawVariableValue;
            _allowInappUIView = ScenarioUtilsProxy.EndDrawVariableValue;

            if (!_drawPersScenObj.activeSelf)
            {
                _drawingPers = false;
                DrawLetter();
            }
        }

        if (_playPers)
        {
            if (!_playPersScenCopyObj.activeSelf)
            {
                _playPers = false;
                Destroy(_playPersScenCopyObj);
                _playPersScenCopyObj = null;

                // Only dance runs during replays are counted; OnStopGame compares this count with
                // the letter replay count.
                if(_startReplaying)
                {
                    _danceReplaysCounter++;
                }

                RepeatLetter();
            }
        }
    }

    /// <summary>
    /// Checks for each event key before removing its listener, because several listeners are only
    /// added on some paths, such as the mode menu, intro, rate and in-app ones.
    /// </summary>
    void OnDestroy()
    {
        if (Messenger.eventTable.ContainsKey("DrawPers"))
        {
            Messenger.RemoveListener("DrawPers", OnDrawPersBtn);
        }

        if (Messenger.eventTable.ContainsKey("DrawLetter"))
        {
            Messenger.RemoveListener("DrawLetter", OnDrawLetterBtn);
        }

        if (Messenger.eventTable.ContainsKey("FinishedGameIntro"))
        {
            Messenger.RemoveListener("FinishedGameIntro", OnFinishedGameIntro);
        }

        if (Messenger.eventTable.ContainsKey("RegisterLetter"))
        {
            Messenger.RemoveListener("RegisterLetter", OnRegisterLetter);
        }

        if (Messenger.eventTable.ContainsKey("StartDrawingLetter"))
        {
            Messenger.RemoveListener("StartDrawingLetter", OnStartDrawingLetter);
        }

        if (Messenger.eventTable.ContainsKey("LetterStopped"))
        {
            Messenger.RemoveListener("LetterStopped", OnLetterStopped);
        }

        if (Messenger.eventTable.ContainsKey("StopGame"))
        {
            Messenger.RemoveListener<string>("StopGame", OnStopGame);
        }

        if (Messenger.eventTable.ContainsKey("MageAppUIViewEvent.CloseUIView"))
        {
            Messenger.RemoveListener<MageAppUIViewMode>("MageAppUIViewEvent.CloseUIView", OnCloseUIView);
        }

        if (Messenger.eventTable.ContainsKey("ma_raSuccess"))
        {
            Messenger.RemoveListener("ma_raSuccess", OnRateSucces);
        }

        if (Messenger.eventTable.ContainsKey("mg_iapCloseUIView"))
        {
            Messenger.RemoveListener<bool>("mg_iapCloseUIView", OnCloseInappView);
        }

        if (Messenger.eventTable.ContainsKey(EscapeBtnProcessor.escapeTriggeredMsg))
        {
            Messenger.RemoveListener(EscapeBtnProcessor.escapeTriggeredMsg, OnEscapeTriggeredMsg);
        }
    }
}
