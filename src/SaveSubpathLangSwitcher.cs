/*
 * On Awake, appends "_" plus the current language string to the source path of every
 * ContourDrawable below this object, inactive ones included. Russian leaves the paths unchanged,
 * so paths derived from SrcPath differ per language.
 */
using UnityEngine;

public class SaveSubpathLangSwitcher : MonoBehaviour
{
  void Awake()
  {
    ContourDrawable[] allDrawables = this.GetComponentsInChildren<ContourDrawable>(true);
    AppState appState = GlobalSingletonBehaviour<AppState>.instance;
    
    if(appState.currentLang != MageAppUILang.ru)
    {
      foreach(var drw in allDrawables)
      {
        // For example, "x/y" becomes "x/y_en" when currentLangStr is "en".
        drw.deriv_info.SrcPath = drw.deriv_info.SrcPath + "_" + appState.currentLangStr;
      }
    }
  }
}
