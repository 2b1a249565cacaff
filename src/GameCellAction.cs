/*
 * Reports a mouse click on a cell, with its odd-cell flag, to one GameMasterController that is
 * found once on a parent and shared statically.
 */
using UnityEngine;


[System.Serializable]
public class GameCellAction
 : MonoBehaviour
{
   public bool isOddCell;
   private static GameMasterController itsHost;

   // Use this for initialization
   public void Start()
   {
     if (!itsHost) itsHost = transform.parent.GetComponent<GameMasterController>();
   }
	
   public void OnMouseDown()
   {
     itsHost.HitCell(isOddCell);
   }

	
}
