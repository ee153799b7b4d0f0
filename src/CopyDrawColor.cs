/*
 * Tints this object's material with the average colour of the ContourDrawable on baseObj while
 * keeping the material's own alpha. The colour is applied on enable. Update reapplies it when the
 * drawable's average differs from the last copied value, but only while this object's local X and
 * Y are both below 0.05.
 */
using UnityEngine;
using Beldero.Utils;

public class CopyDrawColor : MonoBehaviour {

  public GameObject baseObj;
  private Renderer rndr;
  private ContourDrawable drawable;

  private Transform _thisTr;
  private Color32 _savedColor;

  void UpdateColor()
  {
    if (baseObj == null)
      return;

    if(_thisTr == null)
      _thisTr = this.transform;

    if (rndr == null)
      rndr = GetComponent<Renderer>();

    if(drawable == null)
      drawable = baseObj.GetComponent<ContourDrawable>();
    
    if(drawable == null || rndr == null)
      return;

    // Reading rndr.material gives this renderer its own material instance, so the tint does not
    // change other renderers that share the asset.
    Material m = rndr.material.MarkGC(true);
    
    _savedColor = drawable.AverageColor;
    if(m.HasProperty("_Color"))
    {
      Color clr = (Color) _savedColor;
      clr.a = m.color.a;
      m.color = clr;
    }
  }

  void OnEnable()
  {
    UpdateColor();
  }
  
  void Update ()
	{
    Vector3 lpos = _thisTr.localPosition;
    if(lpos.x < 0.05f)
    {
      if(_thisTr.localPosition.y < 0.05f)
      {
        // SameAs takes _savedColor by reference; the material is recoloured only when the colours
        // differ.
        if(!Beldero.Utils.ColorExt.SameAs(drawable.AverageColor, ref _savedColor))
        {
          UpdateColor();
        }
      }
    }          
	}
}
