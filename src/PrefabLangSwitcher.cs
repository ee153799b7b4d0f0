/*
 * Loads a prefab for the current UI language from Resources and instantiates it as a child of this
 * object whenever the language changes. A dependency table can redirect one language to another
 * language's prefab. The resolved language is remembered, so a switch that resolves to the same
 * prefab is skipped. The load path is built as folder/name_suffix. If no prefab exists for a
 * specific language, the universal "uni" prefab is used instead.
 */
using System.Collections.Generic;
using FullInspector;
using UnityEngine;

public class PrefabLangSwitcher : BaseLangSwitcherFI
{
    [InspectorMargin(20)]
    [InspectorComment("Языки, для которых используем префабы других языков")]
    public ObjectLangSwitcherSettings useOtherLangs;

    [System.Serializable]
    public class ObjectLangSwitcherSettings
    {
        public Dictionary<MageAppUILang, MageAppUILang> langDependencies;
    }

    [InspectorMargin(10)]
    public string prefabName = string.Empty;
    public string parentFolderPath = "Prefabs";

    private MageAppUILang _currentLang;

    protected override void OnChangeLangUI(MageAppUILang newLang)
    {
        if (_currentLang == newLang && newLang != MageAppUILang.none) // для none сделать может, так как префаба вообще может не существовать
            return;

        MageAppUILang currLang = newLang;
        if (useOtherLangs != null)
        {
            if (useOtherLangs.langDependencies != null)
            {
                if (useOtherLangs.langDependencies.ContainsKey(currLang))
                {
                    currLang = useOtherLangs.langDependencies[currLang];
                    // This compares the mapped language rather than the requested one, so
                    // switching between two languages that map to the same prefab loads nothing
                    // new.
                    if (_currentLang == currLang)
                        return;
                }

            }

        }

        _currentLang = currLang;

        // The suffix is the enum member's name. With folder "Prefabs" and name "Btn", the path
        // becomes "Prefabs/Btn_" followed by that member name, and an empty name gives "Prefabs/"
        // followed by the member name.
        string suffix = _currentLang != MageAppUILang.none ? System.Enum.GetName(typeof(MageAppUILang), _currentLang) : "uni";
        string pathResource = string.Empty;

        if (!string.IsNullOrEmpty(parentFolderPath))
            pathResource += parentFolderPath + "/";

        if (!string.IsNullOrEmpty(prefabName))
            pathResource += prefabName + "_";

        GameObject prefab = Resources.Load<GameObject>(pathResource + suffix);
        if (null == prefab && _currentLang != MageAppUILang.none) // если он не префаб для дефолтного языка, попробуй universal
            prefab = Resources.Load<GameObject>(pathResource + "uni");

        if (null == prefab)
            return;

        // The loaded asset itself is never parented; only this copy is attached.
        prefab = GameObject.Instantiate(prefab);
        if (null == prefab)
            return;

        // Assigning parent keeps the world position, so the local transform is reset to sit at the
        // parent's origin with unit scale and no rotation.
        prefab.transform.parent = transform;
        prefab.transform.localPosition = Vector3.zero;
        prefab.transform.localScale = Vector3.one;
        prefab.transform.localRotation = Quaternion.identity;
    }

}
