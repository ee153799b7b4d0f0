/*
 * Sets a UI Text component's content from a per-language table whenever the UI language changes.
 * On awake it builds a default text from the none entry, or from the app's default-language entry
 * if none is absent, and then applies the current language. Entries store line breaks as the
 * literal characters backslash-r-backslash-n, which are turned into real line breaks before
 * display.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using FullInspector;
using UnityEngine;

[DisallowMultipleComponent]
public class UITextLangSwitcher : BaseLangSwitcherFI
{
    public Text textComp;

    [System.Serializable]
    public class TextLangSwitcherSettings
    {
        [InspectorComment(CommentType.None, "текст для активного языка. None - как значение по умолчанию.")]
        public Dictionary<MageAppUILang, string> allTexts;
    }

    public TextLangSwitcherSettings texts;

    private string _defText = string.Empty;

    protected override void OnChangeLangUI(MageAppUILang newLang)
    {
        // The component is looked up lazily, so a language change arriving before awake still
        // finds the Text.
        if (null == textComp)
            textComp = gameObject.GetComponent<Text>();

        if (null == textComp)
            return;

        SetText(newLang);
    }

    protected override void DoInitAwake()
    {
        if (null == textComp)
            textComp = gameObject.GetComponent<Text>();

        if (null == textComp)
            return;

        string tempText = string.Empty;
        if (texts.allTexts.ContainsKey(MageAppUILang.none))
            tempText = texts.allTexts[MageAppUILang.none];
        else
            tempText = texts.allTexts[AppState.instance.defaultLang];

        // Splitting on the literal escape text and rejoining with a real CRLF turns, for example,
        // "A\r\nB" typed as plain characters into two displayed lines.
        string[] tmpStrAll = tempText.Split(new [] {"\\r\\n"}, System.StringSplitOptions.None);
        for (int i = 0; i < tmpStrAll.Length; ++i)
        {
            if (i != 0)
            {
                _defText += "\r\n";
            }

            _defText += tmpStrAll[i];
        }

        SetText(AppState.instance.currentLang);
    }

    private void SetText(MageAppUILang newLang)
    {
        // Languages without an entry fall back to the default text, which was already converted in
        // awake.
        string textOut = texts.allTexts.SafeGet(newLang, _defText);

        // The default is assigned as-is because it was converted already; any other entry still
        // needs its escapes converted here.
        if (textOut == _defText)
        {
            textComp.text = _defText;
        }
        else
        {
            string[] tmpStr = textOut.Split(new [] {"\\r\\n"}, System.StringSplitOptions.None);
            string outText = string.Empty;
            for (int i = 0; i < tmpStr.Length; ++i)
            {
                if (i != 0)
                {
                    outText += "\r\n";
                }

                outText += tmpStr[i];
            }

            textComp.text = outText;
        }
    }

}
