using UnityEngine;


/// <summary>
/// Shows one cell of the renderer's texture sheet by setting its material's texture offset.
/// </summary>
[System.Serializable]
public class UvOffset
 : MonoBehaviour
{
   public void OffsetUv(float theX, float theY)
   {
     renderer.material.mainTextureOffset = new Vector2(theX, theY);
   }
}
