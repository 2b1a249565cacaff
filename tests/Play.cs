using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one global world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]


/// <summary>
/// Plays scene "RgbField" as the example builds it, with a fresh prefs file, as a player would.
/// </summary>
public static class Play
{
   public static GameObject Start(int? theScheme = null)
   {
     PlayerPrefs.file = Path.GetTempFileName();
     if (theScheme != null) PlayerPrefs.SetInt("UserPrefs_Bleach", theScheme.Value);
     Screen.width = 640;
     Screen.height = 480;
     Host.quit = false;
     Host.Register("RgbField", RgbFieldScene.Build);
     Application.LoadLevel("RgbField");
     Host.Frame();
     return GameObject.FindWithTag("GameController");
   }

   public static void Frames(int theCount)
   {
     for (; 0 < theCount; theCount--) Host.Frame();
   }

   public static void Wait(float theSeconds)
   {
     Frames((int)Math.Round(theSeconds * 60));
   }

   // The mouse reaches the point a frame before it presses there; Host.sounds then holds only the
   // sounds of this click.
   public static void Click(float x, float y)
   {
     Host.sounds.Clear();
     Host.Move(x, y);
     Host.Frame();
     Host.Press(x, y);
     Host.Frame();
     Host.Release();
     Host.Frame();
   }

   public static void Click(Transform theTile)
   {
     Vector2 thePoint = Host.ScreenPoint(theTile.position);
     Click(thePoint.x, thePoint.y);
   }

   public static Transform[] Tiles(GameObject theMaster)
   {
     return theMaster.transform.Cast<Transform>().Where(t => t.GetComponent<GameCellAction>()).ToArray();
   }

   public static bool Shows(string theText)
   {
     return Host.drawn.Any(d => d.Contains(theText));
   }
}
