using UnityEngine;


/// <summary>
/// Fits the 640x480 layout that every OnGUI draws in onto the screen.
/// </summary>
public class ScreenManager
{
   /// <summary>
   /// One scale for both axes keeps the layout's shape, centred on the screen; theScale scales it
   /// further, theOffset moves it and theRotation turns it in degrees about its centre.
   /// </summary>
   public static Matrix4x4 GetGuiMatrix(Vector2 theOffset, float theScale, float theRotation)
   {
     Matrix4x4 theMatrix = Matrix4x4.identity;
     float theFit = Mathf.Min(Screen.width / 640F, Screen.height / 480F) * theScale;
     float theAngle = theRotation * Mathf.Deg2Rad;
     theMatrix.m00 = Mathf.Cos(theAngle) * theFit;
     theMatrix.m01 = -Mathf.Sin(theAngle) * theFit;
     theMatrix.m10 = Mathf.Sin(theAngle) * theFit;
     theMatrix.m11 = Mathf.Cos(theAngle) * theFit;
     // The layout's centre (320, 240) lands on the screen's centre moved by theOffset.
     theMatrix.m03 = Screen.width / 2F + theOffset.x - (theMatrix.m00 * 320 + theMatrix.m01 * 240);
     theMatrix.m13 = Screen.height / 2F + theOffset.y - (theMatrix.m10 * 320 + theMatrix.m11 * 240);
     return theMatrix;
   }
}
