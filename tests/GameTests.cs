/*
 * Drives the game through Play's simulated mouse and frame clock, then checks the round markers,
 * sounds, tile positions and timer bars that the master object's components expose. Each test
 * starts the scene, waits a second for the menu and clicks the start button at 320,190. The
 * helpers find the round's one odd tile and read a timer bar as an integer, in tenths of a point.
 */
using System.Linq;
using UnityEngine;
using Xunit;


public class GameTests
{
   private static Transform Odd(GameObject theMaster)
   {
     // Single throws unless exactly one tile is flagged odd, so each call also checks that the
     // round has a single odd tile.
     return Play.Tiles(theMaster).Single(t => t.GetComponent<GameCellAction>().isOddCell);
   }

   private static int Bar(GameObject theMaster, string theName)
   {
     // Dividing the bar's local y by 0.003 and rounding gives whole units. A full bar reads 1000,
     // and the score label shows units/10, so 797 reads as 79.7.
     return Mathf.RoundToInt(theMaster.GetComponent<GameScoreManager>().itsTimerDisplay.Find(theName).localPosition.y / 0.003F);
   }

   [Fact]
   public void SevenRoundsOfFindingTheOddTileEndWithTheResult()
   {
     GameObject theMaster = Play.Start();
     Play.Wait(1);
     // The markers are read once, before the start click, and the same array is checked in every
     // round.
     Transform[] theMarkers = theMaster.GetComponent<GameMasterController>().itsTryDisplay.transform.Cast<Transform>().ToArray();
     Play.Click(320, 190);
     Play.Wait(0.6F);
     // After the start click settles, seven markers are shown, one for each round of the loop
     // below.
     Assert.Equal(7, theMarkers.Count(m => m.renderer.enabled));
     for (int theRound = 1; theRound <= 7; theRound++)
     {
       Assert.All(Play.Tiles(theMaster), t => Assert.InRange(t.position.y, -2.25F, 2.25F));
       // The number of markers with texture y -0.25 equals the round number, so round 3 expects
       // three.
       Assert.Equal(theRound, theMarkers.Count(m => m.renderer.material.mainTextureOffset.y == -0.25F));
       if (theRound == 1)
       {
         // Only the first round clicks a wrong tile, which plays the Lose sound before the odd
         // tile is hit.
         Play.Click(Play.Tiles(theMaster).First(t => !t.GetComponent<GameCellAction>().isOddCell));
         Assert.Equal(new[] { "PlayOneShot Lose 1.00" }, Host.sounds);
       }
       Transform theOdd = Odd(theMaster);
       Vector2 theLook = theOdd.renderer.material.mainTextureOffset;
       Play.Click(theOdd);
       Assert.Equal(new[] { "PlayOneShot Hit 1.00" }, Host.sounds);
       // In the blue scheme the post-hit look is the normal tile of the odd tile's column.
       Assert.Equal(new Vector2(theLook.x, -theLook.x), theOdd.renderer.material.mainTextureOffset);
       // A second click on the tile just hit plays nothing.
       Play.Click(theOdd);
       Assert.Empty(Host.sounds);
       Play.Wait(0.2F);
       // 0.2 s after the hit, every tile sits at y -10, outside the band of -2.25 to 2.25 that the
       // next round checks.
       Assert.All(Play.Tiles(theMaster), t => Assert.Equal(-10, t.position.y));
       Play.Wait(0.4F);
     }
     // Click cleared the list, so End was played during the waits after the seventh round's last
     // click.
     Assert.Equal(new[] { "PlayOneShot End 1.00" }, Host.sounds);
     Play.Wait(0.4F);
     Assert.DoesNotContain(theMarkers, m => m.renderer.enabled);
     Assert.True(Play.Shows("button StartButton"));
     // The result reads 100.0 even though round 1 had a wrong click.
     Assert.True(Play.Shows("label Result \"直前の成績は 100.0 点\""));
   }

   [Fact]
   public void ScoreWaitsASecondThenFallsTwentyASecondAndTheLongBarKeepsTheLowest()
   {
     GameObject theMaster = Play.Start();
     Play.Wait(1);
     Play.Click(320, 190);
     // The first round's timer starts 30 frames after the click.
     Play.Frames(30 + 59);
     Assert.Equal((1000, 1000), (Bar(theMaster, "ShortTimer"), Bar(theMaster, "LongTimer")));
     // 30+59+611 frames put the timer 670 frames (about 11.17 s) past its start. Less the
     // one-second hold, that leaves about 10.17 s of falling at 20 units a second, about 203
     // units, so the bar reads 796 or 797.
     Play.Frames(611);
     int theScore = Bar(theMaster, "ShortTimer");
     Assert.InRange(theScore, 796, 797);
     Assert.Equal(theScore, Bar(theMaster, "LongTimer"));
     Assert.True(Play.Shows($"label Score \"{theScore / 10}.{theScore % 10}\""));
     Play.Click(Odd(theMaster));
     theScore = Bar(theMaster, "LongTimer");
     Play.Wait(0.6F);
     Play.Click(Odd(theMaster));
     // Once the next round's odd tile is hit, the short bar is back at 1000, while the long bar
     // keeps the lowest value reached.
     Assert.Equal((1000, theScore), (Bar(theMaster, "ShortTimer"), Bar(theMaster, "LongTimer")));
     Assert.True(Play.Shows($"label Score \"{theScore / 10}.{theScore % 10}\""));
   }

   [Fact]
   public void ARoundLeftFiftyOneSecondsEndsTheGameWithZero()
   {
     Play.Start();
     Play.Wait(1);
     Play.Click(320, 190);
     Play.Frames(30);
     // Click cleared the sounds, so at 50.9 s after the timer starts nothing has played yet.
     Play.Wait(50.9F);
     Assert.Empty(Host.sounds);
     Play.Wait(0.2F);
     Assert.Equal(new[] { "PlayOneShot Out 1.00" }, Host.sounds);
     Play.Wait(1);
     // A second later the list still holds a single Out, so the sound is not repeated.
     Assert.Equal(new[] { "PlayOneShot Out 1.00" }, Host.sounds);
     Assert.True(Play.Shows("button StartButton"));
     Assert.True(Play.Shows("label Result \"直前の成績は 0.0 点\""));
   }
}
