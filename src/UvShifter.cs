using UnityEngine;


/// <summary>
/// Moves the texture offset of the renderer's material, so a copied tile takes another cell of the
/// texture sheet.
/// </summary>
[System.Serializable]
public class UvShifter
 : MonoBehaviour
{
   public void ShiftUv(float theX, float theY)
   {
     renderer.material.mainTextureOffset += new Vector2(theX, theY);
   }
}
