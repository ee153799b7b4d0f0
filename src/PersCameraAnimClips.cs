/*
 * Holds a serialized array of camera animation clips and has no behaviour of its own.
 */
using UnityEngine;

public class PersCameraAnimClips : MonoBehaviour
{
    public AnimationClip[] cameraAnimClips;
}
