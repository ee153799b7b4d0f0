/*
 * Button on a letter that locks the start screen, records the letter as current and starts a
 * coroutine that loads the game once any intro has finished. The coroutine waits on an object
 * named ACT_ plus the index, or else on a spawned copy of the grid character. Then, if the
 * letter's first voiceB clip is missing and some network is reachable, it shows a loading menu
 * while a bundle download runs and refreshes the audio bundle. DoBreakTouch rejects touches while
 * scrolling or while any lock is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FullInspector;
using Beldero.Utils;
using ScenarioLogic;
using RENNOVIA.FileStorage;
using UnityEngine.Networking;
using System;

public class TouchOnLetter : ButtonWidget
{
    [InspectorCategory("LoadMenu")]
    public GameObject LoadMenu;
    public int letterIndex;

    protected override bool DoBreakTouch()
    {
        return ReactToScrollDrag.NoTouch || StartScreenController.lockTouch || LA_UIEventProxyState.AnyOfAllLocks;
    }

    IEnumerator WaitForPers()
    {
        GameObject scen = GameObject.Find("ACT_" + letterIndex.ToString());
        if (scen == null)
        {
            ScenarioUtilsProxy.FadeAllSounds(0.2f, 0.0f);

            var persInGrid = this.gameObject.GetComponentInChildren<PersParamsInGrid>(true);
            // With no intro object running, a copy of the character's grid action plays instead.
            if (persInGrid != null)
            {
                scen = Instantiate(persInGrid.gameObject);
                scen.SetActive(true);
            }
        }

        // Polls every 0.1 seconds; a destroyed or deactivated object ends the wait, and a null one
        // skips it entirely.
        while (scen != null && scen.activeInHierarchy)
        {
            yield return new WaitForSeconds(0.1f);
        }

        GameplayAnalytics.TouchOnLetter(letterIndex, false);

        // The voice is read from the DRAW object under the second child, and the download branch
        // runs only when that voice is missing and a connection exists.
        if (!IsVoiceLoaded(transform.GetChild(1).Find("DRAW").GetComponent<ScenarioPlayer>()) &&
            Application.internetReachability != NetworkReachability.NotReachable)
        {
            DownloadingProgress dp = AudioBundle.Instance.DownloadingProgress;
            if (dp != null && !dp.isDone)
            {
                var UIContainer = GameObject.Find("UIContainer");
                var loadMenuObj = Instantiate(LoadMenu, UIContainer.transform);

                var loadMenu = loadMenuObj.GetComponent<LoadMenuControll>();
                loadMenu.StartCoroutine(loadMenu.Loading(dp));

                // Waits until the load menu destroys its own object; Unity's overloaded null check
                // treats a destroyed object as null.
                while (loadMenuObj != null)
                    yield return null;
            }

            AudioBundle.Instance.UpdateBundle();
        }

        GameScreensSwitcher.LoadGame();
    }

	private bool IsVoiceLoaded(ScenarioPlayer scenarioPlayer)
    {
        string voiceName = GetFirstVoiceB(scenarioPlayer);
		if (string.IsNullOrEmpty(voiceName))
        {
			// A scenario with no voiceB line has nothing to download, so it counts as loaded.
			return true;
        }

		return AudioBundle.Instance.GetAudioClip(voiceName) != null;
    }

	private string GetFirstVoiceB(ScenarioPlayer scenarioPlayer)
    {
		string[] lines = scenarioPlayer.source_code.lines;

        foreach (var line in lines)
        {
            // Takes the first voiceB line that holds no quote and returns its second
            // space-separated word, so "voiceB hello" gives "hello".
            if (line.Contains("voiceB") && !line.Contains("\""))
            {
                string[] words = line.Split(' ');
				return words[1];
            }
        }

        return null;
    }

    protected override void DoTouch()
    {
        // Voice, dimming and escape are all switched off before the coroutine starts, and nothing
        // here turns them back on.
        StartScreenController.LockStartScreen(true);

        GameProgress.SetCurrentLetterIndex(letterIndex);
        MonoSingleton<MainVoiceController>.Instance.Enable(false);

        ScreenDimmer.DisableDimming();

        EscapeBtnProcessor.Enable(false);

        // Started by name, so the same string can later be passed to StopCoroutine.
        StartCoroutine("WaitForPers");
    }
}
