/*
 * Checks the help pager and the quit button by clicking fixed points on the 640x480 menu. The help
 * button is at 320,316, the quit button at 320,370, and the pager's buttons are on the row at y
 * 448.
 */
using UnityEngine;
using Xunit;


public class HelpQuitTests
{
   [Fact]
   public void HelpPagesWithEachButtonAndReopensOnTheLastPageSeen()
   {
     Play.Start();
     Play.Wait(1);
     Play.Click(320, 316);
     Play.Wait(0.5F);
     Assert.True(Play.Shows("label HelpText \"遊び方"));
     Assert.Contains("label PageLeft \"page :\" at 50,438 100x20", Host.drawn);
     Assert.Contains("label PageRight \"1 / 3\" at 22,438 100x20", Host.drawn);
     // On the first page neither the top button nor the previous button is drawn.
     Assert.False(Play.Shows("button TopButton") || Play.Shows("button PrevButton"));
     // Next, last, previous, top, next.
     foreach ((float x, string thePage) in new[] { (384F, "2 / 3"), (448F, "3 / 3"), (256F, "2 / 3"), (192F, "1 / 3"), (384F, "2 / 3") })
     {
       // Each x value moves the page as its tuple says; for example, 448 after page 2 jumps to 3
       // of 3.
       Play.Click(x, 448);
       Assert.True(Play.Shows("label PageRight \"" + thePage + "\""));
     }
     Assert.True(Play.Shows("label HelpText \"成績"));
     // On page 3, top and previous are drawn but next and end are not.
     Play.Click(448, 448);
     Assert.True(Play.Shows("button TopButton") && Play.Shows("button PrevButton"));
     Assert.False(Play.Shows("button NextButton") || Play.Shows("button EndButton"));
     // 320,448 closes help, and the menu is back 0.3 s later.
     Play.Click(320, 448);
     Play.Wait(0.3F);
     Assert.True(Play.Shows("button StartButton"));
     Play.Click(320, 316);
     Play.Wait(0.5F);
     // Help reopens on page 3, the last page seen before closing.
     Assert.True(Play.Shows("label PageRight \"3 / 3\""));
   }

   [Fact]
   public void QuitShowsTheTitleThenQuitsOrSaysSoInTheEditor()
   {
     Play.Start();
     Play.Wait(1);
     Play.Click(320, 370);
     Play.Wait(0.2F);
     // 0.2 s after the quit click only the title and version are drawn, and the quit follows
     // within another 0.4 s.
     Assert.Equal(new[] { "texture Title at 220,30 200x100", "label Version \"バージョン 1.0\" at 220,120 200x20" }, Host.drawn);
     Play.Wait(0.4F);
     Assert.True(Host.quit);
     Play.Start();
     // With isEditor set, no quit happens and a full-screen message is drawn instead. The flag is
     // reset before the asserts so that a failure here leaves the shared world set up as a player
     // for later tests.
     Application.isEditor = true;
     Play.Wait(1);
     Play.Click(320, 370);
     Play.Wait(0.6F);
     Application.isEditor = false;
     Assert.False(Host.quit);
     Assert.Equal(new[] { "label Message \"終了しました。ウインドウを閉じてください。\" at 50,50 540x380" }, Host.drawn);
   }
}
