/*
 * Shows a loading screen with a percentage counter and two animations while a download progresses,
 * plus a button that skips it. GenericButton turns a ButtonWidget touch into a Selected event;
 * LoadMenuControll subscribes to it in Awake and unsubscribes in OnDestroy. Loading is a coroutine
 * started by another component. It advances the counter by at most one step every 0.05 s and stays
 * at or below the real progress until the download reports done, then sends a completion event and
 * destroys the menu. Closing stops the coroutine, sends a skip event with the reached percentage
 * and destroys the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class GenericButton : ButtonWidget
{
    public event System.EventHandler<System.EventArgs> Selected;

    protected void OnSelected(System.EventArgs e)
    {
        Selected?.Invoke(this, e);
    }

    /// <summary>
    /// The base touch handling runs before Selected is raised.
    /// </summary>
    protected override void DoTouch()
    {
        base.DoTouch();
        OnSelected(new System.EventArgs());
    }
}

public class LoadMenuControll : MonoBehaviour
{
    [SerializeField]
    private GenericButton buttonClose;
    [SerializeField]
    private Transform pencil, plug;
    [SerializeField]
    private Text text;
    /// <summary>
    /// Delay between counter steps; 100 steps keep the loader up for at least 5 s even when the
    /// download has already finished.
    /// </summary>
    private const float minTime = 0.05f;
    private float timePast, time;
    private int percentage;
    [SerializeField]
    private bool test = true;

    private void Awake()
    {
        buttonClose.Selected += OnButtonClose;
    }

    void Start()
    {
        
    }

    private void OnDestroy()
    {
        buttonClose.Selected -= OnButtonClose;
    }

    public IEnumerator Loading(RENNOVIA.FileStorage.DownloadingProgress downloadingProgress)
    {
        // Sets the SceneObjectView flag while loading; both exit paths clear it again with a
        // bitwise mask.
        GlobalSingletonBehaviour<AppState>.instance.uiViewMode |= MageAppUIViewMode.SceneObjectView;
        percentage = 0;
        time = Time.timeSinceLevelLoad;
        Animation animPencil = pencil.GetComponent<Animation>();
        animPencil.Play();
        Animation animPlug = plug.GetComponent<Animation>();
        animPlug.Play();
        while (percentage != 100)
        {
            if (!downloadingProgress.isDone)
                Debug.Log("downloadingProgress.progress: " + downloadingProgress.progress);
            // The counter moves only while it is behind the reported progress. With progress 0.42
            // it climbs to 42, then both animations freeze at speed 0 until more arrives; once
            // isDone is set it runs straight to 100.
            if (downloadingProgress.isDone || ((downloadingProgress.progress * 100) > percentage))
            {
                animPencil[animPencil.clip.name].speed = 1.0f;
                animPlug[animPlug.clip.name].speed = 1.0f;
                percentage++;
                text.text = percentage.ToString() + " %";
                yield return new WaitForSeconds(minTime);
            }
            else
            {
                animPencil[animPencil.clip.name].speed = 0f;
                animPlug[animPlug.clip.name].speed = 0f;
                yield return new WaitForSeconds(minTime);
            }
        }

        animPlug.Stop();
        animPencil.Stop();
        // Elapsed time is measured from the start of Loading in scaled level time.
        timePast = Time.timeSinceLevelLoad - time;
        Debug.Log("time past: " + timePast);
        GlobalSingletonBehaviour<AppState>.instance.uiViewMode &= ~MageAppUIViewMode.SceneObjectView;
        SomeAnalytics.SendLoadMenu(SomeAnalytics.LoadMenuAction.complete, timePast, percentage);
        Destroy(gameObject);
    }

    private void OnButtonClose(object o, System.EventArgs e)
    {
        // Stops Loading part-way so that it cannot also report completion or destroy the object.
        StopAllCoroutines();
        GlobalSingletonBehaviour<AppState>.instance.uiViewMode &= ~MageAppUIViewMode.SceneObjectView;
        timePast = Time.timeSinceLevelLoad - time;
        SomeAnalytics.SendLoadMenu(SomeAnalytics.LoadMenuAction.skip, timePast, percentage);
        Destroy(gameObject);
    }
}
