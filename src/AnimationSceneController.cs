/*
 * Drives a preview scene that shows one child of perses at a time and lets the user step through
 * the animation clips referenced by that child's ScenarioPlayer scripts, plus one extra slot that
 * runs the scenario player named "play". GetAllAnimations scans the active child and fills two
 * parallel lists: animations holds the clip names and objToAnim holds the object that owns each
 * clip. UpdateText, PlayAnimation and AnimPlaying index both lists by currentAnimation, which runs
 * from 0 to animations.Count, and the last value is the scenario slot. isPlaying is set by the two
 * coroutines and blocks navigation and playback until the clip or the scenario copy finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AnimationSceneController : MonoBehaviour
{
    [SerializeField] private Transform perses;
    [SerializeField] private GameObject buttonOn, buttonPlay;
    [SerializeField] private Text animName, animNum, animDur;

    /// <summary>
    /// Template for the full scenario; it is only cloned by PlayAnimation, and the clone is what
    /// actually runs.
    /// </summary>
    private GameObject scenarioPlay;
    private GameObject scenarioCopy;
    private int _childCount;
    private int currentCharacter = 0;
    private int currentAnimation = 0;
    /// <summary>
    /// Measured duration of the last scenario run in seconds. Zero means not yet measured, which
    /// makes UpdateText show a placeholder; every navigation call clears it.
    /// </summary>
    private float scenarioTime;
    private bool isPlaying;
    /// <summary>
    /// animations[i] and objToAnim[i] describe the same clip; both lists are cleared and appended
    /// together, so they keep equal length.
    /// </summary>
    private List<string> animations = new List<string>();
    private List<GameObject> objToAnim = new List<GameObject>();

    void Start()
    {
        _childCount = perses.childCount;
        // The last chosen character is restored from PlayerPrefs (default 0); NextCharacter and
        // PrevCharacter write it back.
        currentCharacter = PlayerPrefs.GetInt("CurrentCharacter", 0);
        perses.GetChild(currentCharacter).gameObject.SetActive(true);
        GetAllAnimations();
        UpdateText();
    }

    private void GetAllAnimations()
    {
        animations.Clear();
        objToAnim.Clear();
        currentAnimation = 0;

        // Passing true includes inactive children, so scenario objects that are disabled in the
        // hierarchy are still found.
        ScenarioPlayer[] allScenarios = perses.GetChild(currentCharacter).GetComponentsInChildren<ScenarioPlayer>(true);

        foreach (ScenarioPlayer sp in allScenarios)
        {
            // A scenario object named "play" in any letter case becomes the full-scenario template
            // instead of being parsed; if several match, the last one found wins.
            if (sp.name.ToLower() == "play")
            {
                scenarioPlay = sp.gameObject;
            }
            else
            {
                string[] allLines = sp.source_code.lines;
                foreach (string line in allLines)
                {
                    // A line counts as an animation command when it contains both "anim" and
                    // "object"; its second space-separated word is taken as the clip name.
                    if (line.Contains("anim") && line.Contains("object"))
                    {
                        string[] words = line.Split(' ');
                        // Duplicate clip names are skipped, so only the first object found for a
                        // given name is recorded, even across different scenario players.
                        if (!animations.Contains(words[1]))
                        {
                            animations.Add(words[1]);

                            int idxStart = line.IndexOf("object=") + 7; // idx + 'object='.length
                            int idxEnd = line.IndexOf("\u0002");
                            string lineSub = line.Substring(idxStart, idxEnd - idxStart);
                            int objectIndex = int.Parse(lineSub);
                            objToAnim.Add(sp.source_code.objects[objectIndex] as GameObject);
                        }
                        else continue;
                    }
                }
            }
        }

        // Points the camera at the newly active character once its lists have been rebuilt.
        SuperCam2.Instance.focuson(0.5f, 1f, 1f, false, false, 0f, 0f, 0f, 0f, perses.GetChild(currentCharacter).gameObject);        
    }

    /// <summary>
    /// Hides the current child and wraps to the next one (with 3 children, index 2 goes to 0),
    /// saves the choice and rebuilds the lists. The call is ignored while something plays, but
    /// scenarioTime is cleared first.
    /// </summary>
    public void NextCharacter()
    {
        scenarioTime = 0f;
        if (isPlaying) return;
        perses.GetChild(currentCharacter).gameObject.SetActive(false);
        currentCharacter = (currentCharacter + 1) % _childCount;
        perses.GetChild(currentCharacter).gameObject.SetActive(true);
        currentAnimation = 0;
        PlayerPrefs.SetInt("CurrentCharacter", currentCharacter);
        GetAllAnimations();
        UpdateText();
    }

    /// <summary>
    /// Mirror of NextCharacter; stepping back from index 0 wraps to the last child.
    /// </summary>
    public void PrevCharacter()
    {
        scenarioTime = 0f;
        if (isPlaying) return;
        perses.GetChild(currentCharacter).gameObject.SetActive(false);
        currentCharacter--;
        if (currentCharacter < 0) currentCharacter = _childCount - 1;
        perses.GetChild(currentCharacter).gameObject.SetActive(true);
        currentAnimation = 0;
        PlayerPrefs.SetInt("CurrentCharacter", currentCharacter);
        GetAllAnimations();
        UpdateText();
    }

    public void NextAnimation()
    {
        scenarioTime = 0f;
        if (isPlaying) return;
        // The modulus is Count + 1 so that the cycle includes the scenario slot: with 2 clips the
        // index goes 0, 1, 2 (scenario) and then back to 0.
        currentAnimation = (currentAnimation + 1) % (animations.Count + 1);
        UpdateText();
    }

    public void PrevAnimation()
    {
        scenarioTime = 0f;
        if (isPlaying) return;
        currentAnimation--;
        // Wrapping below 0 lands on the scenario slot, index animations.Count.
        if (currentAnimation < 0) currentAnimation = animations.Count;
        UpdateText();
    }

    public void PlayAnimation()
    {
        if (isPlaying) return;
        
        // On the scenario slot a fresh copy of the template is created and activated, and
        // scenarioPlaying waits for that copy to deactivate itself.
        if (currentAnimation == animations.Count)
        {
            scenarioCopy = Instantiate(scenarioPlay);
            scenarioCopy.SetActive(true);
            StartCoroutine(scenarioPlaying());
            return;
        }

        StartCoroutine(AnimPlaying()); 
    }

    /// <summary>
    /// Fills the name, duration and "index/count" labels; with 2 clips the scenario slot reads 2/2.
    /// </summary>
    private void UpdateText()
    {
        if (currentAnimation == animations.Count)
        {
            // Any positive measured time counts as known; zero means the scenario has not run
            // since the last navigation.
            if (scenarioTime > float.Epsilon)
            {
                animName.text = perses.GetChild(currentCharacter).name + '\n' + scenarioPlay.name;
                animDur.text = "Animation Duraction: " + scenarioTime.ToString();
            }
            else
            {
                animDur.text = "Need to Calculate";
                animName.text = perses.GetChild(currentCharacter).name + '\n' + scenarioPlay.name;
            }
        }
        else
        {
            animName.text = perses.GetChild(currentCharacter).name+'\n'+animations[currentAnimation];
            // The clip length is read from the Animation state with that clip name on the owning
            // object.
            animDur.text = "Animation Duraction: " + objToAnim[currentAnimation].transform.GetComponent<Animation>()[animations[currentAnimation]].clip.length.ToString();
        }
        animNum.text = currentAnimation.ToString()+'/'+animations.Count.ToString();
    }

    private IEnumerator AnimPlaying()
    {
        isPlaying = true;
        buttonOn.SetActive(true);
        buttonPlay.SetActive(false);

        objToAnim[currentAnimation].transform.GetComponent<Animation>().Play(animations[currentAnimation]);

        // The wait lasts one clip length in scaled time, then the Play button comes back.
        yield return new WaitForSeconds(objToAnim[currentAnimation].transform.GetComponent<Animation>()[animations[currentAnimation]].clip.length);

        buttonOn.SetActive(false);
        buttonPlay.SetActive(true);
        isPlaying = false;
    }

    private IEnumerator scenarioPlaying()
    {
        float startTime = Time.time;
        isPlaying = true;
        buttonOn.SetActive(true);
        buttonPlay.SetActive(false);

        // Polls once per frame until the copy deactivates itself, then destroys it and records the
        // elapsed time for UpdateText.
        while (scenarioCopy.activeSelf)
            yield return new WaitForEndOfFrame();
        Destroy(scenarioCopy);
        buttonOn.SetActive(false);
        buttonPlay.SetActive(true);
        isPlaying = false;
        // This is a Time.time difference, so the measured duration follows scaled time and lands
        // on frame boundaries.
        scenarioTime = Time.time - startTime;
        UpdateText();
    }

    void Update()
    {
        
    }
}
