/*
 * Multiplies the start size of every particle system on this object and its children by the
 * camera's orthographic size divided by baseOrthoSize. It runs once at Start or after a frame
 * delay, and uses the main camera when none is set.
 */
using UnityEngine;

public class ScaleParticlesToCamera : MonoBehaviour
{
    public Camera baseCamComp;
    public float baseOrthoSize = 768.0f;

    public int delayInFrames = 0;

    void ScaleIfNeeded()
    {
        if (baseCamComp == null)
        {
            baseCamComp = Camera.main;
        }

        if( baseCamComp == null )
        {
            return;
        }

        ParticleSystem[] pss = GetComponentsInChildren<ParticleSystem>();
        if( pss == null || pss.Length == 0 )
        {
            return;
        }

        float scale = baseCamComp.orthographicSize / baseOrthoSize;
        foreach( ParticleSystem ps in pss )
        {
            ParticleSystem.MainModule m = ps.main;
            // Example: a camera size of 384 against a base of 768 halves each start size.
            m.startSizeMultiplier *= scale;
        }
    }

    void Start()
    {
        if( delayInFrames > 0 )
        {
            StartCoroutine( CoroutineHandler.WaitForANumberOfFrames(delayInFrames, ScaleIfNeeded ) );
        }
        else
        {
            ScaleIfNeeded();
        }
    }
}
