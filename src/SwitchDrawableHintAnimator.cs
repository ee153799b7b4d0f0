/*
 * Counts hand-hint cycles by watching the hand's MeshRenderer switch on and then off. After
 * numberOfHandCycles completed cycles it swaps the hand for blueObj with blueObj's renderer
 * disabled, then stops for good. Each frame it either waits for the renderer to turn on, which
 * counts a cycle, or waits for it to turn off again.
 */
using UnityEngine;

public class SwitchDrawableHintAnimator : MonoBehaviour 
{
  private DrawableHintAnimator hintComp;
  public GameObject handObj;
  public GameObject blueObj;
  public int numberOfHandCycles;
  private int _repeats;
  private MeshRenderer _meshRnd;
  bool _waitForDisable;
  bool _stop;

  void Start()
  {
    _repeats = 0;
    handObj.SetActive(true);
    blueObj.SetActive(false);
    _meshRnd = handObj.GetComponent<MeshRenderer>();
    _stop = false;
  }

  void Update()
  {
    if(_stop) return;
    
    if(_waitForDisable)
    {
      if(handObj.activeSelf)
      {
        if(!_meshRnd.enabled)
        {
          // The check runs on the turn-off that ends a cycle, so with numberOfHandCycles 2 the
          // swap happens when the renderer goes dark after its second showing.
          if(_repeats >= numberOfHandCycles)
          {
            handObj.SetActive(false);
            blueObj.SetActive(true);
            _meshRnd = blueObj.GetComponent<MeshRenderer>();
            if(_meshRnd != null)
            {
              _meshRnd.enabled = false;
            }
            _stop = true;
          }
          _waitForDisable = false;
        }
      }
    }

    // While a turn-off is awaited, no new cycle is counted, so each showing is counted once.
    if(_waitForDisable)
      return;

    if(handObj.activeSelf)
    {
      if(_meshRnd.enabled)
      {
        ++_repeats;
        _waitForDisable = true;
      }
    }
  }
  

}
