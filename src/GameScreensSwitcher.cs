/*
 * Switches between the start screen and the drawing screen by fading in, reloading the same scene,
 * and then activating one of two screen objects in Awake. Static fields keep their values through
 * the reload. loadStartScreen picks the screen to show. _sceneIndex holds the scene recorded on
 * the first load or on one not requested here. _expectedSceneReload tells Awake that the reload
 * came from LoadStartScreen or LoadGame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameScreensSwitcher : MonoBehaviour
{
  #region Fields
    public static bool loadStartScreen = true;  // true - загружаем стартовый экран, false - игровой
	public GameObject startScreenObj;

    public GameObject drawScreenObj;

    public static System.Action beforeSceneChangesEvent;

    private static bool _firstRun = true;

    public static bool noReaction;

    private static int _sceneIndex = 2;

    private static bool _expectedSceneReload;
  #endregion

  #region Functions

    /// <summary>
    /// Reloads the recorded scene only when the fade reports "in" and noReaction is false, raising
    /// beforeSceneChangesEvent first.
    /// </summary>
    private static void OnFadeEnded(string command)
    {
      if(noReaction)
      {
        return;
      }
      if (command == "in")
      {
        if(beforeSceneChangesEvent != null)
        {
          beforeSceneChangesEvent();
        }
        SceneManager.LoadScene(_sceneIndex);
      }
    }

  private static void FadeInAndReloadScene()
  {
    // Subscribes only on the first call, because the static handler stays attached across scene
    // loads.
    if (_firstRun)
    {
      GUIScreenFader.fadeEnded += OnFadeEnded;
      _firstRun = false;
    }
        noReaction = false;
    UpdateBundle();
    GlobalSingletonBehaviour<GUIScreenFaderController>.instance.FadeIn();
  }
    

  /// <summary>
  /// Делает всю обработку по возвращению на стартовый экран
  /// </summary>
	public static void LoadStartScreen()
	{
      _expectedSceneReload = true;
		ScreenDimmer.DisableDimming();

		EscapeBtnProcessor.Enable(false);

        loadStartScreen = true;
        FadeInAndReloadScene();
	}
	
	
	/// <summary>
	/// Делает всю обработку перехода в игру для Геймплея
	/// </summary>
    public static void LoadGame()
    {
      _expectedSceneReload = true;
        loadStartScreen = false;
        FadeInAndReloadScene();
    }
	
	private static void UpdateBundle()
	{
		if(AudioBundle.Instance != null)
		{
			AudioBundle.Instance.UpdateBundle();
		}
		else
		{
			Debug.LogWarning("No AudioBundle");
		}
	}
	
	void Awake()
  {
    MgLocalPrefsWrapper.TriggerSaveToFile();
    // On the first load, or a load not requested here, records this scene and starts the fader
    // already faded in; requested reloads skip this.
    if (_firstRun || !_expectedSceneReload)
    {
      _sceneIndex = SceneManager.GetActiveScene().buildIndex;
      GlobalSingletonBehaviour<GUIScreenFaderController>.Run();
      GlobalSingletonBehaviour<GUIScreenFaderController>.instance.FadeInImmediately();
    }
_expectedSceneReload = false;
		if(loadStartScreen)
		{
			startScreenObj.SetActive(true);
		}
		else
		{
			drawScreenObj.SetActive(true);
		}
  }
	void Start()
	{
		UpdateBundle();
	}
  #endregion
}
