/*
 * Starts the loading menu's coroutine with the AudioBundle download progress, two frames after
 * this component starts.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class LoadMenuInitialize : MonoBehaviour
{
    [SerializeField]
    private GameObject LoadMenu;

    private IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Initialize();
    }

    public bool Initialize()
    {
        // Returns false and starts nothing when no AudioBundle exists yet; Start ignores the
        // result, so no retry follows.
        if (AudioBundle.Instance == null)
            return false;

        var dp = AudioBundle.Instance.DownloadingProgress;
        var loadMenu = LoadMenu.GetComponent<LoadMenuControll>();
        // The coroutine runs on the load menu itself, so it ends when that menu is destroyed.
        loadMenu.StartCoroutine(loadMenu.Loading(dp));
        return true;
    }
}
