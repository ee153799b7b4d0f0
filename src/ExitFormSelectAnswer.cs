/*
 * A button that forwards its inspector-set Answer to the ExitFormControllerUni found on
 * ExitFormController.
 */
using RENNOVIA;
using UnityEngine;

public class ExitFormSelectAnswer : BaseSelectedButtonWidget {
  public enum ExitFormAnswerType {
    CloseForm,
    ExitGame
  }

  public GameObject ExitFormController;
  private ExitFormControllerUni _controller;

  public ExitFormAnswerType Answer;

  protected override void DoAction()
  {
    // Null before Start, or when the assigned object has no ExitFormControllerUni.
    if (_controller != null) 
      _controller.SelectAnswer(this.Answer);
  }

  private void TouchAction() {
    MgAudioHelper.Click();
    DoAction();
  }

  void Start()
  {
    if (ExitFormController != null)
      _controller = ExitFormController.GetComponent<ExitFormControllerUni>();
  }
}
