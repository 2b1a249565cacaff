/*
 * Checks what the scene shows after starting: the title screen, then the menu buttons and the
 * hundred tiles, the colours each stored scheme gives the tiles, and GUI scaling on a larger
 * screen. ScreenManager.GetGuiMatrix is also checked directly.
 */
using UnityEngine;
using Xunit;


public class StartTests
{
   [Fact]
   public void SceneOpensWithTitleThenMenuAndHundredTiles()
   {
     GameObject theMaster = Play.Start();
     Host.Frame();
     // One frame after start only the title and version are drawn, and the menu follows within
     // half a second.
     Assert.Equal(new[] { "texture Title at 220,30 200x100", "label Version \"バージョン 1.0\" at 220,120 200x20" }, Host.drawn);
     Play.Wait(0.5F);
     Assert.Contains("button StartButton at 224,166 192x48", Host.drawn);
     Assert.Contains("button PrefsButton at 268,246 105x32", Host.drawn);
     Assert.Contains("button HelpButton at 272,300 96x32", Host.drawn);
     Assert.Contains("button QuitButton at 272,354 96x32", Host.drawn);
     Assert.Equal(100, Play.Tiles(theMaster).Length);
   }

   [Fact]
   public void ColourGroupsTakeTheStoredSchemeWhichFallsBackToBlue()
   {
     // Stored scheme, then the y offset of groups 1..33, 34..66 and 67..99 (x 0, 0.25 and 0.5).
     foreach ((int theScheme, float y1, float y2, float y3) in new[] { (0, -0.75F, -0.25F, -0.5F), (1, 0, -0.75F, -0.5F),
       (2, 0, -0.25F, -0.75F), (3, 0, -0.25F, -0.5F), (7, 0, -0.25F, -0.5F), (-1, 0, -0.25F, -0.5F) })
     {
       // Schemes 7 and -1 expect the same offsets as 3, so out-of-range values fall back to blue.
       GameObject theMaster = Play.Start(theScheme);
       Host.Frame();
       foreach (Transform theTile in Play.Tiles(theMaster))
       {
         // The odd tile is skipped, so only normal tiles are checked against the group table.
         if (theTile.GetComponent<GameCellAction>().isOddCell) continue;
         // NormalCell is slot 1, and other tiles carry their slot after the 8-character prefix, so
         // GameCell02 is slot 2.
         int theSlot = theTile.gameObject.name == "NormalCell" ? 1 : int.Parse(theTile.gameObject.name.Substring(8));
         Vector2 theWanted = theSlot < 34 ? new Vector2(0, y1) : theSlot < 67 ? new Vector2(0.25F, y2) : new Vector2(0.5F, y3);
         Assert.Equal(theWanted, theTile.renderer.material.mainTextureOffset);
       }
     }
   }

   [Fact]
   public void GuiFitsTheScreenWithOneScaleCentred()
   {
     Play.Start();
     Screen.width = 1280;
     Screen.height = 960;
     Play.Wait(1);
     // Doubling both sides doubles every rect, so 224,166 192x48 becomes 448,332 384x96.
     Assert.Contains("button StartButton at 448,332 384x96", Host.drawn);
     Play.Click(640, 380);
     Play.Wait(1);
     Assert.True(Play.Shows("label Score \"100.0\" at 1090,800 120x40"));
     // A wide screen keeps the height's scale and centres the layout; a turn goes about its centre.
     Screen.height = 480;
     Matrix4x4 theMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
     // At 1280x480 the scale is 1, and centring the 640-wide layout gives an x offset of
     // (1280-640)/2 = 320.
     Assert.Equal((1F, 0F, 320F, 0F, 1F, 0F), (theMatrix.m00, theMatrix.m01, theMatrix.m03, theMatrix.m10, theMatrix.m11, theMatrix.m13));
     theMatrix = ScreenManager.GetGuiMatrix(new Vector2(10, 0), 2, 90);
     // The layout centre 320,240 maps to the screen centre 640,240 plus the 10-pixel shift, and
     // the 90-degree turn about that centre leaves it in place. m10 is the scale of 2 times sin
     // 90.
     Assert.Equal(650, theMatrix.m00 * 320 + theMatrix.m01 * 240 + theMatrix.m03, 3);
     Assert.Equal(240, theMatrix.m10 * 320 + theMatrix.m11 * 240 + theMatrix.m13, 3);
     Assert.Equal(2, theMatrix.m10, 3);
   }
}
