/*
 * Preview controller that, besides the clips parsed from the active character's scenario scripts,
 * offers two scenario slots, run by the players named "act" and "play". animCount holds the
 * highest selectable index. It starts at -1 and goes up once per new clip and once per special
 * scenario found, so 3 clips plus both scenarios give 4, with index 3 as "act" and index 4 as
 * "play". For a child named "wagon", an "act" player is parsed like any other script and only
 * "play" is special. Both coroutines set isPlaying, which blocks navigation and playback until
 * they finish.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class AnimationSceneController_new : MonoBehaviour
{
    [SerializeField] private Transform perses;
    [SerializeField] private GameObject buttonOn, buttonPlay;
    [SerializeField] private Text animName, animNum, animDur;

    private GameObject scenarioPlay;
    /// <summary>
    /// Second scenario template, used on the slot just before the last for characters other than
    /// "wagon".
    /// </summary>
    private GameObject scenarioACT;
    private GameObject scenarioCopy;
    private int _childCount;
    private int currentCharacter = 0;
    private int currentAnimation = 0;
    private float scenarioTime;
    private bool isPlaying;
    private List<string> animations = new List<string>();
    private List<GameObject> objToAnim = new List<GameObject>();
    /// <summary>
    /// Highest valid value of currentAnimation, not a count; -1 means nothing was found.
    /// </summary>
    private int animCount = -1;

    void Start()
    {
        _childCount = perses.childCount;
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
        // Reset to -1 so that after counting N entries it equals N - 1, the last index.
        animCount = -1;

        ScenarioPlayer[] allScenarios = perses.GetChild(currentCharacter).GetComponentsInChildren<ScenarioPlayer>(true);

        foreach (ScenarioPlayer sp in allScenarios)
        {
            if (sp.name.ToLower() == "play")
            {
                scenarioPlay = sp.gameObject;
                animCount++;
            }
            else if (perses.GetChild(currentCharacter).name.ToLower() != "wagon" && sp.name.ToLower() == "act")
            {
                scenarioACT = sp.gameObject;
                animCount++;
            }
            else
            {
                string[] allLines = sp.source_code.lines;
                foreach (string line in allLines)
                {
                    if (line.Contains("anim") && line.Contains("object"))
                    {
                        string[] words = line.Split(' ');
                        if (!animations.Contains(words[1]))
                        {
                            animations.Add(words[1]);

                            int idxStart = line.IndexOf("object=") + 7; // idx + 'object='.length
                            int idxEnd = line.IndexOf("\u0002");
                            string lineSub = line.Substring(idxStart, idxEnd - idxStart);
                            int objectIndex = int.Parse(lineSub);
                            objToAnim.Add(sp.source_code.objects[objectIndex] as GameObject);
                            // Each new clip also advances animCount, keeping it in step with the
                            // list lengths.
                            animCount++;
                        }
                        else continue;
                    }
                }
            }
        }

        // Points the camera at the newly active character after the lists are rebuilt.
        SuperCam2.Instance.focuson(0.5f, 1f, 1f, false, false, 0f, 0f, 0f, 0f, perses.GetChild(currentCharacter).gameObject);
    }

    /// <summary>
    /// Switches to the next child with wraparound, saves it and rebuilds the lists. The call is
    /// ignored while playing, though scenarioTime is still cleared.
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
    /// Mirror of NextCharacter; index 0 wraps to the last child.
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
        // Cycles through animCount + 1 entries, for example 0 to 4 when animCount is 4.
        currentAnimation = (currentAnimation + 1) % (animCount + 1);
        UpdateText();
    }

    public void PrevAnimation()
    {
        scenarioTime = 0f;
        if (isPlaying) return;
        currentAnimation--;
        // Wrapping below 0 lands on the last slot, the "play" scenario.
        if (currentAnimation < 0) currentAnimation = animCount;
        UpdateText();
    }

    public void PlayAnimation()
    {
        if (isPlaying) return;

        // For characters other than "wagon", index animCount - 1 is the "act" scenario, animCount
        // is "play", and anything lower is a parsed clip. Both scenarios run as instantiated
        // copies that scenarioPlaying watches.
        if (perses.GetChild(currentCharacter).name.ToLower() != "wagon" && currentAnimation == animCount - 1)
        {
            scenarioCopy = Instantiate(scenarioACT);
            scenarioCopy.SetActive(true);
            StartCoroutine(scenarioPlaying());
            return;
        }
        else if (currentAnimation == animCount)
        {
            scenarioCopy = Instantiate(scenarioPlay);
            scenarioCopy.SetActive(true);
            StartCoroutine(scenarioPlaying());
            return;
        }

        StartCoroutine(AnimPlaying());
    }

    private void UpdateText()
    {
        // Both scenario slots share the duration display. The name defaults to the play template
        // and is replaced by the act template's name on the act slot.
        if (currentAnimation == animCount || (perses.GetChild(currentCharacter).name.ToLower() != "wagon" && currentAnimation == animCount - 1))
        {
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
            if (currentAnimation == animCount - 1) animName.text = perses.GetChild(currentCharacter).name + '\n' + scenarioACT.name;
        }
        else
        {
            // Lower indices address the parallel clip lists directly.
            animName.text = perses.GetChild(currentCharacter).name + '\n' + animations[currentAnimation];
            animDur.text = "Animation Duraction: " + objToAnim[currentAnimation].transform.GetComponent<Animation>()[animations[currentAnimation]].clip.length.ToString();
        }
        // The counter shows the index over animCount, for example 3/4 on the act slot.
        animNum.text = currentAnimation.ToString() + '/' + animCount.ToString();
    }

    /// <summary>
    /// Plays the selected clip on its owner and holds isPlaying for one clip length, swapping the
    /// two buttons meanwhile.
    /// </summary>
    private IEnumerator AnimPlaying()
    {
        isPlaying = true;
        buttonOn.SetActive(true);
        buttonPlay.SetActive(false);

        objToAnim[currentAnimation].transform.GetComponent<Animation>().Play(animations[currentAnimation]);

        yield return new WaitForSeconds(objToAnim[currentAnimation].transform.GetComponent<Animation>()[animations[currentAnimation]].clip.length);

        buttonOn.SetActive(false);
        buttonPlay.SetActive(true);
        isPlaying = false;
    }

    /// <summary>
    /// Waits each frame until the scenario copy deactivates itself, then destroys it and stores the
    /// elapsed scaled time for UpdateText.
    /// </summary>
    private IEnumerator scenarioPlaying()
    {
        float startTime = Time.time;
        isPlaying = true;
        buttonOn.SetActive(true);
        buttonPlay.SetActive(false);

        while (scenarioCopy.activeSelf)
            yield return new WaitForEndOfFrame();
        Destroy(scenarioCopy);
        buttonOn.SetActive(false);
        buttonPlay.SetActive(true);
        isPlaying = false;
        scenarioTime = Time.time - startTime;
        UpdateText();
    }

    void Update()
    {

    }
}
