using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using UnityEngine.UI;
// SKELETON (throwaway, generated from gaps.md; replace with the real code)
public class AudioBundle : MonoBehaviourSingleton<AudioBundle>
{
    public RENNOVIA.FileStorage.DownloadingProgress DownloadingProgress;
    public AudioClip GetAudioClip(string name) => throw null;
    public void UpdateBundle() { }
}
