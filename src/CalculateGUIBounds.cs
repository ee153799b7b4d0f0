/*
 * Fits background boards to menu objects and places a strip over the bottom unsafe zone on devices
 * that IPhoneXExtension reports as iPhone X. On enable, UpdateBounds runs SetPositionAndScale for
 * each configured BoardData entry, or once with an empty BoardData when none are set, so that the
 * strip is still handled. Each call centres a board on its menu's world bounds in X and Y and
 * scales it to those bounds plus padding. It then positions and scales iPhoneXBoard, or destroys
 * it when there is no GUI camera or the device is not an iPhone X.
 */
using UnityEngine;
using System;

public class CalculateGUIBounds : MonoBehaviour
{
  [Serializable]
  public class BoardData
  {
    public GameObject board;
    public GameObject menuPObj;
    public GameObject[] menuObjsToIgnore;
    public Vector2 extraSize;
    /// <summary>
    /// When true, the bounds cover the menu's whole group except menuObjsToIgnore; when false, only
    /// the menu's own renderer counts.
    /// </summary>
    public bool includeChildren = true;
  }
  
  public BoardData[] boards;
  public GameObject iPhoneXBoard;
  public Camera guiCamera;
  
  void SetPositionAndScale(BoardData boardData)
  {
    //If there is nothing to adjust the bounds to -- adjust only the iphoneX board
    if(boardData.board != null && boardData.menuPObj != null)
      {
        Bounds menuBounds;
        if(boardData.includeChildren)
          {
            menuBounds = boardData.menuPObj.GetBoundsOfObjectGroupInWorldSpace(boardData.menuObjsToIgnore);
          }
        else
          {
            menuBounds = boardData.menuPObj.GetRendBounds();
          }
        Vector3 bpos = boardData.board.transform.position;
        // Only X and Y follow the centre of the menu bounds; the board keeps its own Z.
        bpos.x = (menuBounds.min.x + menuBounds.max.x)*0.5f;
        bpos.y = (menuBounds.min.y + menuBounds.max.y)*0.5f;
        boardData.board.transform.position = bpos;

        Vector2 extraSize = Vector2.zero;
        // Padding is given in the menu's local units and multiplied by its local scale;
        // extraSize.x 0.2 with scale 2 adds 0.4.
        extraSize.x = boardData.extraSize.x*boardData.menuPObj.transform.localScale.x;
        extraSize.y = boardData.extraSize.y*boardData.menuPObj.transform.localScale.y;
        Vector3 bscale = boardData.board.transform.localScale;
        var boardSize = boardData.board.GetRendSize(true);
        // The target size is divided by the size GetRendSize reports for the board; bounds width 3
        // plus padding 1 over a reported width of 2 gives scale.x 2.
        bscale.x = (menuBounds.size.x + extraSize.x)/boardSize.x;
        bscale.y = (menuBounds.size.y + extraSize.y)/boardSize.y;
        boardData.board.transform.localScale = bscale;
      }
    
      if(iPhoneXBoard == null)
        return;
    
      if (guiCamera == null)
        {
          Destroy(iPhoneXBoard);
          return;
        }
    
      if (IPhoneXExtension.isPhoneX)
        {
          var ipos = iPhoneXBoard.transform.position;
          ipos.x = guiCamera.transform.position.x;
          // The strip's centre sits half the unsafe height above the camera's bottom edge (centre
          // y minus orthographicSize), so with the height set below its lower edge meets the
          // screen bottom.
          ipos.y = guiCamera.transform.position.y 
            - guiCamera.orthographicSize 
            + 0.5f * IPhoneXExtension.GetUnsafeBottomZoneHeight(guiCamera.orthographicSize);
          iPhoneXBoard.transform.position = ipos;
      
          var iscale = iPhoneXBoard.transform.localScale;
          var iphoneXBoardSize = iPhoneXBoard.GetRendSize(true);
      
          // The full view width of an orthographic camera is 2 × orthographicSize × aspect, so the
          // strip spans the screen horizontally.
          iscale.x = 2 * guiCamera.orthographicSize * guiCamera.aspect / iphoneXBoardSize.x;
          iscale.y = IPhoneXExtension.GetUnsafeBottomZoneHeight(guiCamera.orthographicSize) / iphoneXBoardSize.y;
          iPhoneXBoard.transform.localScale = iscale;
        }
      else
        {
          Destroy(iPhoneXBoard);
        }
  }

  void UpdateBounds()
  {
    if(boards != null && boards.Length > 0)
    {
      foreach(BoardData bd in boards)
      {
        SetPositionAndScale(bd);
      }      
    }
    else
    {
      // An empty BoardData skips the board part and only runs the iPhone X strip handling.
      SetPositionAndScale(new BoardData());
    }
  }
  
  void OnEnable()
  {
    UpdateBounds();
  }
}
