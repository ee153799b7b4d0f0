using UnityEngine;

/// <summary>
/// Added by the start screen to each character while the language's progress is unknown: after
/// delayInFrames frames it registers whether the player's painting of the character exists, then
/// removes itself.
/// </summary>
public class GetObjectDrawState : MonoBehaviour
{
    public int letterIndex;
    public int delayInFrames;

    void Update()
    {
        if (delayInFrames-- > 0)
        {
            return;
        }
        GameProgress.RegisterLetterState(letterIndex, ObjectDrawState.UserPaintingExists(gameObject, forcePaintingLoad: true));
        Destroy(this);
    }
}
