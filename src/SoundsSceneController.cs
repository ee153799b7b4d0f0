/*
 * Browses the audio clips under Resources/Sounds/de, showing the current clip's name and index and
 * playing it on the attached AudioSource. The selected index is restored from PlayerPrefs on start
 * and written back when stepping forward.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundsSceneController : MonoBehaviour
{
    [SerializeField] private Text soundName;
    private int _currentSound;
    /// <summary>
    /// Clips are kept in the order Resources.LoadAll returns them; the saved index refers to that
    /// order.
    /// </summary>
    private Object[] allSounds;
    private AudioSource audioSource;

    void Start()
    { 
        _currentSound = PlayerPrefs.GetInt("CurrentSound", 0);
        allSounds = Resources.LoadAll("Sounds/de", typeof(AudioClip));
        audioSource = transform.GetComponent<AudioSource>();
        UpdateText();
    }

    private void PlaySound()
    {
        audioSource.clip = allSounds[_currentSound] as AudioClip;
        audioSource.Play();
    }

    private void UpdateText()
    {
        // The counter shows the zero-based index over the last index, for example 0/9 for ten
        // clips.
        soundName.text = allSounds[_currentSound].name + "\n" + _currentSound.ToString() + "/" + (allSounds.Length-1).ToString();
    }

    public void NextSound()
    {
        // Wraps around, for example from index 9 back to 0 with ten clips.
        _currentSound = (_currentSound + 1) % allSounds.Length;
        PlayerPrefs.SetInt("CurrentSound", _currentSound);
        UpdateText();
        PlaySound();
    }

    public void PrevSound()
    {
        _currentSound--;
        if (_currentSound < 0) _currentSound = allSounds.Length - 1;
        UpdateText();
        PlaySound();
    }

    public void RepeatSound()
    {
        PlaySound();
    }
}
