/*
 * Holds per-letter layout extras and a colour group. When drawing with customToDraw set, a
 * separate above-letter height replaces the normal one.
 */
using UnityEngine;

public class LetterData : MonoBehaviour
{
    public enum LetterColorGroup
    {
        Blue,
        Violet,
        Green,
        Orange
    }

    public LetterColorGroup colorGroup;

    public float extraHeightAboveLetter = 0.0f;
    public float extraHeightBelowLetter = 0.0f;
    public float extraShiftFromLeft = 0.0f;

    public bool customToDraw;
    public float extraHeightAboveLetterToDraw = 0.0f;

    /// <summary>
    /// For example, toDraw true with customToDraw false still returns extraHeightAboveLetter.
    /// </summary>
    public float GetExtraHeightAboveLetter( bool toDraw)
    {
        if (toDraw && customToDraw)
        {
            return extraHeightAboveLetterToDraw ;
        }
        else
        {
            return extraHeightAboveLetter;
        }
    }
}
