/*
 * Two checks for whether the user has painted an object. One asks every ContourDrawable under the
 * parent and can force each to load its saved painting first. The other only tests whether a
 * saved-textures directory exists, named after the first drawable's source path.
 */
using System.IO;
using UnityEngine;
using Beldero.Utils;

public static class ObjectDrawState
{
  public static bool UserPaintingExists(GameObject parentObj, bool forcePaintingLoad = false)
  {
    if(parentObj == null)
      return false;

    int painted_count = 0;

    // Every drawable is visited, so with forcePaintingLoad each one loads its painting even after
    // a painted one has been found.
    parentObj.transform.WalkHierarchy<ContourDrawable>( (drawable) => 
      {
        if(forcePaintingLoad)
        {
          drawable.ForceLoadUserPainting();
        }
        if(drawable.UserPaintingExists)
        {
          painted_count++;
        }
      }, true, false);

    return painted_count != 0;
    
  }

  public static bool UserPaintingExists(GameObject parentObj)
  {
    ContourDrawable drawable = parentObj.GetComponentInChildren<ContourDrawable>();
    if(drawable == null) return false;
    
    // The directory name is the source path cut at its last '/'. The result is true when that
    // directory exists under persistentDataPath/SavedTextures, whatever it contains.
    int idx = drawable.deriv_info.SrcPath.LastIndexOf('/');
    string fileBody = drawable.deriv_info.SrcPath.Slice(0, idx);
    

    string path = Application.persistentDataPath + "/SavedTextures/" + fileBody;    
    if(Directory.Exists(path)) 
      return true;
    return false;
  }
}
