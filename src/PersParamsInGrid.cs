/*
 * Applies per-language layout overrides for the entry whose code matches
 * AppStateProxy.CurrentLangStr. It may replace both anchors and move the two corner children. The
 * arrays are parallel to lang, and only the first match is applied.
 */
using UnityEngine;

public class PersParamsInGrid : MonoBehaviour {

    const int countLang = 8;

    public enum AnchorType
    {
        Min,
        Center,
        Max
    }

	public string[] lang = new string[] {"en", "ru", "de", "fr", "tr", "pt", "it", "es"};

    public AnchorType verticalAnchor;
    public AnchorType horizontalAnchor;

    public bool[] _useDeffault = new bool[countLang];
    public AnchorType[] _verticalAnchor = new AnchorType[countLang];
    public AnchorType[] _horizontalAnchor = new AnchorType[countLang];

    public Vector2[] leftTop = new Vector2[countLang];
    public Vector2[] rightBottom = new Vector2[countLang];
	
	public void SetPositions()
    {
        Transform leftTopTr = transform.GetChild(0);
        Transform rightBottomTr;
        // The first two children are treated as corners in either order; if index 0 is not named
        // "leftTop", it is taken as the right-bottom corner.
        if (leftTopTr.name == "leftTop")
        {
            rightBottomTr = transform.GetChild(1);
        }
        else
        {
            rightBottomTr = leftTopTr;
            leftTopTr = transform.GetChild(1);
        }

        for (int i = 0; i < countLang; ++i)
        {
            if (AppStateProxy.CurrentLangStr == lang [i])
            {
                if (_useDeffault[i])
                {
                    verticalAnchor = _verticalAnchor[i];
                    horizontalAnchor = _horizontalAnchor[i];
                }

                // A zero vector means no override, so a corner cannot be set to exactly the origin
                // this way.
                if (leftTop[i] != Vector2.zero)
                {
                    leftTopTr.localPosition = leftTop[i];
                }

                if (rightBottom[i] != Vector2.zero)
                {
                    rightBottomTr.localPosition = rightBottom[i];
                }	

				break;
			}
		}
	}
}
