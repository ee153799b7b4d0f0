/*
 * Runs the exit prompt. While the prompt exists, the DummyView flag is set in AppState's
 * uiViewMode and TouchKit gestures are turned off, and both are restored when it is destroyed.
 * Awake logs the prompt opening to analytics. SelectAnswer accepts one answer, logs it under the
 * same key, then either quits the application or destroys the prompt.
 */
using System.Collections.Generic;
using RENNOVIA;
using UnityEngine;

public class ExitFormControllerUni : BaseParentalGateController {
  public void SelectAnswer(ExitFormSelectAnswer.ExitFormAnswerType answer) {
    // Only the first answer counts. Later taps, and any tap while _isDestroying is set, are
    // ignored.
    if (_answerDone || _isDestroying)
      return;
    MgAudioHelper.Click();
    _answerDone = true;
    if (answer == ExitFormSelectAnswer.ExitFormAnswerType.ExitGame) {
      var key = AnalyticsKey.Create(new RennoviaAnalyticsKey("as", "butExit").SetStore());
      GlobalSingletonBehaviour<AnalyticsService>.instance.TrackEvent(key, new Dictionary<string, object>{{"action", "exit"}});
      Application.Quit();
    }
    else {
      var key = AnalyticsKey.Create(new RennoviaAnalyticsKey("as", "butExit").SetStore());
      GlobalSingletonBehaviour<AnalyticsService>.instance.TrackEvent(key, new Dictionary<string, object>{{"action", "close"}});
      Destroy(gameObject);
    }
  }

  private bool _answerDone;

  void Awake() {
    GlobalSingletonBehaviour<AppState>.instance.uiViewMode |= MageAppUIViewMode.DummyView;
    TouchKit.enabledGestureRecognizers(false);
    var key = AnalyticsKey.Create(new RennoviaAnalyticsKey("as", "butExit").SetStore());
    GlobalSingletonBehaviour<AnalyticsService>.instance.TrackEvent(key, new Dictionary<string, object>{{"action", "open"}});
  }

  void OnDestroy() {
    // Only the DummyView bit is cleared, so mode flags set by other views stay set.
    GlobalSingletonBehaviour<AppState>.instance.uiViewMode &= ~MageAppUIViewMode.DummyView;
    TouchKit.enabledGestureRecognizers(true);
  }
}
