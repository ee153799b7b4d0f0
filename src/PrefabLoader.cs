using UnityEngine;

/// <summary>
/// Загружает префабы для отрисовки и знает множество и основные префабы, отображаемые на них
/// </summary>
public static class PrefabLoader
{
  #region Constants
  private const string _LETTER_FOLDER_NAME = "Letters";
  private const string _PLAIN_LETTER_FOLDER_NAME = "Plain";
  private const string _CONTOUR_LETTER_FOLDER_NAME = "Contours";
  private const string _UNI_LETTER_FOLDER_NAME = "uni";
  #endregion

  #region MainFunctions

  /// <summary>
  /// Загружает префаб буквы или цифры, первый раз загружает, потом лишь берет экземпляр из пула
  /// </summary>
  /// <param name="letterIndex">Индекс буквы или цифры в алфавите текущего языка</param>
  /// <param name="poolTr">Трансформ пула</param>
  /// <returns>Префаб буквы или цифры</returns>
  public static GameObject LoadPlainLetterPrefab(int letterIndex, Transform poolTr = null)
  {
    string letterName = Alphabets.GetLetterName(letterIndex);
    int digit;
    if (poolTr != null)
    {
      Transform letterTransform;
      // Number names are stored in the pool under a language subfolder, since the same digit can
      // exist for several languages; letters sit at the pool root.
      if (int.TryParse(letterName, out digit))
      {
        letterTransform = poolTr.Find(AppStateProxy.CurrentLangStr + "/" + letterName);
      }
      else
      {
        letterTransform = poolTr.Find(letterName);
      }
      if (letterTransform != null)
      {
        return letterTransform.gameObject;
      }
    }
    //в этом случае смотрим в ресурсы(создаем новый экземпляр)
    string path = _LETTER_FOLDER_NAME + "/" + _PLAIN_LETTER_FOLDER_NAME + "/";

    string universalStr = Alphabets.TryToGetUniversalLetter(letterIndex);
    // Letters with no universal name load from the language folder by index; others load from the
    // shared "uni" folder by that name.
    if (string.IsNullOrEmpty(universalStr))
    {
      path += AppStateProxy.CurrentLangStr + "/" + letterIndex;
    }
    else
    {
      path += _UNI_LETTER_FOLDER_NAME + "/" + universalStr;
    }
    Debug.Log("letterPath = " + path);
    GameObject instance = Resources.Load<GameObject>(path);
    if (instance != null)
    {
      instance = GameObject.Instantiate(instance);
      // Only pooled instances are renamed and parented where the lookup above finds them (numbers
      // under their language subfolder); without a pool each call creates a new object.
      if (instance != null && poolTr != null)
      {
        instance.name = letterName;
        Transform parentTr = poolTr;
        if (int.TryParse(letterName, out digit))
        {
          parentTr = poolTr.Find(AppStateProxy.CurrentLangStr);
          if (parentTr == null)
          {
            parentTr = new GameObject(AppStateProxy.CurrentLangStr).transform;
            parentTr.parent = poolTr;
          }
        }
        instance.transform.parent = parentTr;
      }
    }
    return instance;
  }
  /// <summary>
  /// Загружает префаб контура буквы или цифры
  /// </summary>
  /// <param name="letterIndex">Индекс буквы или цифры в алфавите текущего языка</param>
  /// <returns>Префаб контура буквы или цифры</returns>
  public static GameObject LoadContourLetterPrefab(int letterIndex)
  {
    string path = _LETTER_FOLDER_NAME + "/" + _CONTOUR_LETTER_FOLDER_NAME + "/";

    GameObject prefab = Resources.Load<GameObject>(path + AppStateProxy.CurrentLangStr + "/" + letterIndex);
    if (prefab != null)
    {
      return prefab;
    }
    // If the language has no contour, the shared "uni" contour is tried.
    return Resources.Load<GameObject>(path + _UNI_LETTER_FOLDER_NAME + "/" + Alphabets.TryToGetUniversalLetter(letterIndex));
  }
  /// <summary>
  /// Берет из пула префаб персонажа буквы или цифры
  /// </summary>
  /// <param name="letterIndex">Индекс буквы или цифры в алфавите текущего языка</param>
  /// <param name="poolTr">Трансформ пула</param>
  /// <returns>Префаб персонажа или null, если его нет в пуле</returns>
  public static GameObject LoadPers(int letterIndex, Transform poolTr = null)
  {
    // Characters are never loaded from resources here; without a pool, or if the name is not in
    // it, the result is null.
    string persName = Alphabets.GetPersPrefabName(letterIndex);
    if (poolTr != null)
    {
      Transform persTransform = poolTr.Find(persName);
      if (persTransform != null)
      {
        return persTransform.gameObject;
      }
    }
    return null;
  }
  #endregion MainFunctions
}
