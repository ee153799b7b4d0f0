using UnityEngine;

[ExecuteInEditMode]
public class ForceCameraToUpdateInEditor : MonoBehaviour
{
    public CameraSizeController camComp;
    public LetterAnchor letterAnchor;
    
    float _savedAspect;

    void Refresh()
    {
        if (camComp != null)
        {
            // Re-runs Start through Invoke; the layout is refreshed before the letter is
            // positioned.
            camComp.Invoke("Start", 0.0f);

            if (letterAnchor != null)
            {
                letterAnchor.Invoke("UpdatePosition", 0.0f);
            }
        }
    }
}
