/*
 * Plays the particle and fade sequences around drawing a letter, triggered by Messenger events
 * that are subscribed in Awake and removed on destroy. Before drawing, the plain letter fades in
 * behind coloured stars, bounces, fades out and is destroyed. After drawing, the contour letter
 * bounces and fades under a hide burst tinted with its average colour. The coroutines are started
 * by name, so StopEffects can stop them using the same strings.
 */
using UnityEngine;
using System.Collections;

public class LetterParticleEffects : MonoBehaviour
{
    //------Children-----
    public Transform appearanceEffectPTr;
    public ParticleSystem hidePS;
    public float hideLetterStarsPerUnit;

    public GameObject letterPObj;
    public Transform contourLetterPTr;
    public Transform plainLetterPTr;

    //---Private Vars---
    private const string _LETTER_ANIM_NAME = "LETTER_BOUNCE";

    /// <summary>
    /// Stays null until the before-drawing effect first runs, which is why StopEffects checks it.
    /// </summary>
    private ParticleSystem _appearancePS;

    /// <summary>
    /// The total time from the start of the before-drawing sequence until the bounce; hidden from
    /// the Inspector.
    /// </summary>
    [HideInInspector]
    public float showLetterDuration;

    //----Methods----
    public void StopEffects()
    {
        StopCoroutine("EffectBeforeDrawingLetter");
        StopCoroutine("EffectAfterDrawingLetter");

        if (_appearancePS != null && _appearancePS.isPlaying )
        {
            _appearancePS.Stop(true );
        }

        if (hidePS.isPlaying)
        {
            hidePS.Stop(true);
        }
    }

    IEnumerator EffectBeforeDrawingLetter()
    {
        // The start time is kept so that the later wait covers only what remains of
        // showLetterDuration.
        float timer = Time.time;

        Transform letterTr = plainLetterPTr.GetChild(0);
        Material objMat = SafeCompHandler.GetObjMat(letterTr);
        ShadersKeeper.SetAlphaShader(objMat);
        SafeCompHandler.SetMatAlpha(objMat, 0.0f);
        letterTr.gameObject.SetActive(true);
        LetterData ld = letterTr.GetComponent<LetterData>();
        // The child named "PS_" + group + "Stars" is chosen by the letter's colour group, so Green
        // selects PS_GreenStars; Blue is used when the letter has no LetterData.
        string partStarsName = (ld == null) ? "Blue" : ld.colorGroup.ToString();
        Transform starsEffectTr = appearanceEffectPTr.transform.Find("PS_" + partStarsName + "Stars");
        _appearancePS = SafeCompHandler.GetObjParticles(starsEffectTr.gameObject);

        Vector3 pos = plainLetterPTr.position;
        pos.z += 20.0f;
        starsEffectTr.transform.position = pos;

        starsEffectTr.gameObject.SetActive(true);

        _appearancePS.Play(true);
        yield return new WaitForSeconds(1.0f);

        float alphaTime = 2.5f;
        float alphaTimer = 0.0f;
        float alpha = SafeCompHandler.GetMatAlpha(objMat);
        // Fades from the current alpha to full over about 2.5 seconds, stepping once per frame
        // end.
        while (alphaTimer <= 1.0f)
        {
            alphaTimer += Time.deltaTime / alphaTime;
            SafeCompHandler.SetMatAlpha(objMat, Mathf.Lerp(alpha, 1.0f, alphaTimer));
            yield return new WaitForEndOfFrame();
        }

        // Example: a duration of 5 with 3.6 s already spent leaves a 1.4 s wait; if more time has
        // passed, there is no wait.
        timer = showLetterDuration - (Time.time - timer);
        if ( timer > 0.0f )
        {
            yield return new WaitForSeconds(timer);
        }

        ScenarioUtils.PlayWithSound(letterPObj, _LETTER_ANIM_NAME);
        yield return new WaitForSeconds(0.5f);

        alpha = SafeCompHandler.GetMatAlpha(objMat);
        // Alpha drops by 0.02 per frame, so fading from 1 takes about 50 frames whatever the frame
        // rate.
        while (alpha > 0.0f)
        {
            alpha -= 0.02f;
            SafeCompHandler.SetMatAlpha(objMat, alpha);
            yield return new WaitForEndOfFrame();
        }
        SafeCompHandler.SetMatAlpha(objMat, 0.0f);

        GameObject.Destroy( letterTr.gameObject );

        _appearancePS.Stop(true);
    }

    IEnumerator EffectAfterDrawingLetter()
    {
        yield return new WaitForSeconds(0.1f);
        ScenarioUtils.PlayWithSound(letterPObj, _LETTER_ANIM_NAME);
        yield return new WaitForSeconds(0.5f);

        Transform letterTr = contourLetterPTr.GetChild(0);
        Material objMat = SafeCompHandler.GetObjMat(letterTr);
        ShadersKeeper.SetAlphaShader(objMat);

        Vector3 pos = contourLetterPTr.position;
        pos.z -= 10.0f;
        hidePS.transform.position = pos;
        Vector3 letterSize = SafeCompHandler.GetRendSize(letterTr.gameObject);
        Vector3 scale = hidePS.transform.localScale;
        // The hide emitter is sized to 75% of the letter, and its emission rate scales with the
        // larger side: a 400 by 300 letter at 2 stars per unit gives 800 per second.
        scale.x = letterSize.x * 0.75f;
        scale.y = letterSize.y * 0.75f;
        hidePS.transform.localScale = scale;

        ParticleSystem.EmissionModule em = hidePS.emission;
        em.rateOverTime = hideLetterStarsPerUnit * Mathf.Max( letterSize.x, letterSize.y );

        ParticleSystem[] pss = hidePS.GetComponentsInChildren<ParticleSystem>();
        ContourDrawable drawcmp = letterTr.GetComponent<ContourDrawable>();
        Color curCol = drawcmp.AverageColor;
        curCol.a = 0.8f;
        foreach (ParticleSystem ps in pss)
        {
            ParticleSystem.MainModule m = ps.main;
            m.startColor = curCol;
        }

        hidePS.gameObject.SetActive(true);

        hidePS.Play(true);

        float alpha = SafeCompHandler.GetMatAlpha(objMat);
        // This fade is slower, at 0.01 per frame, so it takes about 100 frames from full alpha.
        while (alpha > 0f)
        {
            alpha -= 0.01f;
        SafeCompHandler.SetMatAlpha(objMat, alpha);
            yield return new WaitForEndOfFrame();
        }
        SafeCompHandler.SetMatAlpha(objMat, 0.0f);

        yield return new WaitForSeconds(0.85f);
        hidePS.Stop(true);
    }

    //----events-----
    void OnBeforeDrawingLetter()
    {
        StartCoroutine("EffectBeforeDrawingLetter");
    }

    void OnAfterDrawingLetter()
    {
        StartCoroutine("EffectAfterDrawingLetter");
    }
    //----events-----

    //-----System-----
    void Awake()
    {
        Messenger.AddListener("BeforeDrawingLetter", OnBeforeDrawingLetter);
        Messenger.AddListener("AfterDrawingLetter", OnAfterDrawingLetter);
    }

    void OnDestroy()
    {
        // Each listener is removed only while its event name is still present in the Messenger
        // table.
        if(Messenger.eventTable.ContainsKey("BeforeDrawingLetter"))
        { 
        Messenger.RemoveListener("BeforeDrawingLetter", OnBeforeDrawingLetter);
        }

        if (Messenger.eventTable.ContainsKey("AfterDrawingLetter"))
        {
            Messenger.RemoveListener("AfterDrawingLetter", OnAfterDrawingLetter);
        }
    }
    //-----System-----
}
