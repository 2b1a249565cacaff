// The start: registers and loads scene "RgbField", then plays it from commands on standard input,
// one a line (see README.md). An optional argument WxH sets the screen's size.
using System;
using System.Globalization;
using UnityEngine;


public static class Program
{
   public static void Main(string[] theArguments)
   {
     if (0 < theArguments.Length)
     {
       // An argument such as 800x600 gives width 800 and height 600; without one the screen keeps
       // 640x480.
       string[] theSize = theArguments[0].Split('x');
       Screen.width = int.Parse(theSize[0]);
       Screen.height = int.Parse(theSize[1]);
     }
     Host.Register("RgbField", RgbFieldScene.Build);
     Application.LoadLevel("RgbField");
     // LoadLevel only names the scene, so this first frame builds RgbField at its end and wakes
     // its scripts.
     Step();
     string theLine;
     while ((theLine = Console.ReadLine()) != null)
     {
       string[] theWords = theLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
       // Every word is parsed, the command too, so numbers line up with words; a word that is not
       // a number becomes 0.
       float[] theNumbers = Array.ConvertAll(theWords, w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0);
       switch (theWords.Length == 0 ? "" : theWords[0])
       {
         case "wait":
           // Seconds become frames at 60 a second, rounded: "wait 0.5" runs 30 frames, and a zero
           // or negative wait runs none.
           for (int theFrame = (int)Math.Round(theNumbers[1] * 60); 0 < theFrame; theFrame--) Step();
           break;
         // A player's mouse reaches the point a frame before it presses there.
         case "click":
         case "press":
           Host.Move(theNumbers[1], theNumbers[2]);
           Step();
           Host.Press(theNumbers[1], theNumbers[2]);
           // This frame hands the press to a GUI control under it, or else to an object near the
           // mouse.
           Step();
           if (theWords[0] == "press") break;
           // After a press inside a button's rect, this release frame is when the button returns
           // true.
           Host.Release();
           Step();
           break;
         case "move":
           Host.Move(theNumbers[1], theNumbers[2]);
           Step();
           break;
         case "release":
           Host.Release();
           Step();
           break;
         case "look":
           Look();
           break;
         case "":
           break;
         default:
           Console.WriteLine("unknown command: " + theLine);
           break;
       }
     }
     Console.WriteLine("end of input: the example ends");
   }


   // One frame; the sounds it played are printed, and a quit ends the example.
   private static void Step()
   {
     Host.Frame();
     foreach (string theSound in Host.sounds) Console.WriteLine($"{Time.time:0.00} s  sound: {theSound}");
     Host.sounds.Clear();
     if (!Host.quit) return;
     Console.WriteLine($"{Time.time:0.00} s  the game called Application.Quit: the example ends");
     Environment.Exit(0);
   }


   private static void Look()
   {
     Console.WriteLine($"look at {Time.time:0.00} s, screen {Screen.width}x{Screen.height}; the GUI of the last frame:");
     foreach (string theItem in Host.drawn) Console.WriteLine("  " + theItem);
     GameObject theMaster = GameObject.FindWithTag("GameController");
     GameMasterController theGame = theMaster.GetComponent<GameMasterController>();
     // Tiles on the 10x10 grid, as texture cells "column row" of their sheet.
     string[,] theCells = new string[10, 10];
     bool isCast = false;
     foreach (Transform theTile in theMaster.transform)
     {
       // Only tiles with GameCellAction count; a tile below y -3, such as one parked at y -10, is
       // off the grid.
       if (!theTile.GetComponent<GameCellAction>() || theTile.position.y < -3) continue;
       Vector2 theOffset = theTile.renderer.material.mainTextureOffset;
       // Half a unit apart, x -2.25 gives column 0 and x 2.25 gives column 9; rows follow y the
       // same way.
       int theColumn = (int)Math.Round(theTile.position.x * 2 + 4.5), theRow = (int)Math.Round(theTile.position.y * 2 + 4.5);
       // Offsets in quarters of the texture become whole cell numbers: an offset of (0.5, -0.25)
       // prints as 21.
       theCells[theRow, theColumn] = $"{(int)Math.Round(theOffset.x * 4)}{(int)Math.Round(-theOffset.y * 4)}";
       isCast = true;
     }
     if (isCast)
     {
       Console.Write("  tiles as texture cells; the screen x of each column, the screen y of each row:\n       ");
       // At 640x480 a unit is 80 pixels, so column 0 sits at screen x 320 - 2.25 * 80 = 140.
       for (int theColumn = 0; theColumn < 10; theColumn++) Console.Write($"{Host.ScreenPoint(new Vector3(theColumn * 0.5F - 2.25F, 0, 0)).x,5:0}");
       // Row 9 prints first because world y grows upward while screen y grows downward.
       for (int theRow = 9; 0 <= theRow; theRow--)
       {
         Console.Write($"\n  {Host.ScreenPoint(new Vector3(0, theRow * 0.5F - 2.25F, 0)).y,5:0}");
         for (int theColumn = 0; theColumn < 10; theColumn++) Console.Write($"{theCells[theRow, theColumn],5}");
       }
       Console.WriteLine();
     }
     else Console.WriteLine("  tiles: off screen");
     string theTries = "";
     foreach (Transform theMarker in theGame.itsTryDisplay.transform)
       if (theMarker.renderer.enabled) theTries += theMarker.renderer.material.mainTextureOffset.y < 0 ? " used" : " unused";
     Console.WriteLine("  try markers:" + (theTries == "" ? " hidden" : theTries));
     Transform theBars = theMaster.GetComponent<GameScoreManager>().itsTimerDisplay;
     Transform theShort = theBars.Find("ShortTimer"), theLong = theBars.Find("LongTimer");
     // A bar's height is its local y over 0.003, so 0.3 prints as 100; only the short bar's
     // renderer decides whether the line says hidden.
     Console.WriteLine(theShort.renderer.enabled ? $"  score bars: short {theShort.localPosition.y / 0.003F:0}, long {theLong.localPosition.y / 0.003F:0}" : "  score bars: hidden");
     string theTone = "stopped";
     // The last playing source in the scene wins; a source on a prefab is not in Host.objects and
     // counts only through its copy.
     foreach (GameObject theObject in Host.objects)
     {
       AudioSource theSource = theObject.GetComponent<AudioSource>();
       if (theSource && theSource.isPlaying) theTone = $"{theSource.clip.name} playing at {theSource.volume:0.00}";
     }
     Console.WriteLine($"  listener volume {AudioListener.volume:0.000}; test tone {theTone}");
   }
}
