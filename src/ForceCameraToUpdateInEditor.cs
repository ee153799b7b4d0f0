using UnityEngine;

[ExecuteInEditMode]
public class ForceCameraToUpdateInEditor : MonoBehaviour
{
    public CameraSizeController camComp;
    public LetterAnchor letterAnchor;
    
    float _savedAspect;

    // A change of the camera's aspect (the screen or game view resized) refreshes the layout.
    void Update()
    {
        float aspect = camComp != null ? camComp.GetComponent<Camera>().aspect : 0f;
        if (_savedAspect != 0f && aspect != _savedAspect) Refresh();
        _savedAspect = aspect;
    }

    void Refresh()
    {
        if (camComp != null)
        {
            // Re-runs Start through Invoke (its registration dropped first, as Start adds it again);
            // the layout is refreshed before the letter is positioned.
            CamerasManager.CamerasDictionary.Remove(camComp.cameraType);
            camComp.Invoke("Start", 0.0f);

            if (letterAnchor != null)
            {
                letterAnchor.Invoke("UpdatePosition", 0.0f);
            }
        }
    }
}
