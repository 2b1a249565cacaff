/*
 * Checks the settings screen, opened by clicking 320,262 on the menu, and tests the LoopAudio and
 * AudioVolumeManager components on their own. Tone finds the settings display's AudioSource by its
 * clone name. The settings tests close with 320,432 and check the stored prefs and whether the
 * scene is rebuilt. The volume test calls Awake, SetVolumePosition and SavePrefs directly and
 * checks the mapping between slider position and linear volume.
 */
using System.Linq;
using UnityEngine;
using Xunit;


public class PrefsTests
{
   private static AudioSource Tone()
   {
     return Host.objects.Find(o => o.name == "PrefsDisplay(Clone)").GetComponent<AudioSource>();
   }

   private static GameObject OpenSettings()
   {
     GameObject theMaster = Play.Start();
     Play.Wait(1);
     Play.Click(320, 262);
     Play.Wait(0.5F);
     return theMaster;
   }

   [Fact]
   public void SettingsStoreTheSchemeAndTheDraggedVolumeAndRebuildTheScene()
   {
     GameObject theMaster = OpenSettings();
     // With no prefs stored, the grid selects 3 and the slider is at 800.
     Assert.True(Play.Shows("grid WhiteSelector [White Red Green Blue] selected 3 at 120,150 400x52"));
     Assert.True(Play.Shows("slider SliderGuide 800 at 214,290 211x12"));
     // 170,176 picks White, the grid's first entry, which is later stored as 0.
     Play.Click(170, 176);
     Host.Move(380, 296);
     Host.Frame();
     Host.Press(380, 296);
     Host.Frame();
     // 319.5 is the middle of the slider's rect (214 plus half of 211), so the drag ends at
     // position 500 of 1000.
     Host.Move(319.5F, 296);
     Play.Wait(0.2F);
     // Position p gives volume (101^(p/1000)-1)/100, so 500 gives about 0.0905 and 1000 gives 1.
     Assert.Equal((Mathf.Pow(101, 0.5F) - 1) / 100, AudioListener.volume, 5);
     Assert.True(Tone().isPlaying);
     Host.Release();
     Play.Wait(0.7F);
     // The preview tone keeps playing 0.7 s after release and has stopped by 0.9 s.
     Assert.True(Tone().isPlaying);
     Play.Wait(0.2F);
     Assert.False(Tone().isPlaying);
     Play.Click(320, 432);
     Play.Wait(0.4F);
     Assert.Equal((0, 500), (PlayerPrefs.GetInt("UserPrefs_Bleach", 3), PlayerPrefs.GetInt("UserPrefs_Volume", 0)));
     // Unity's bool conversion is false for a destroyed object: a changed scheme replaces the
     // master, and a tenth of a second later a new GameController exists.
     Assert.False(theMaster);
     Play.Wait(0.1F);
     Transform theTile = Play.Tiles(GameObject.FindWithTag("GameController")).Single(t => t.gameObject.name == "GameCell02");
     // GameCell02 is in slot group 1..33, which White gives y -0.75.
     Assert.Equal(new Vector2(0, -0.75F), theTile.renderer.material.mainTextureOffset);
   }

   [Fact]
   public void ClosingWithTheSameSchemeGoesBackToTheMenu()
   {
     GameObject theMaster = OpenSettings();
     Play.Click(320, 432);
     Play.Wait(0.4F);
     Assert.True(theMaster);
     Assert.True(Play.Shows("button StartButton"));
     // With the same scheme the master survives and no volume key is written.
     Assert.Equal(-1, PlayerPrefs.GetInt("UserPrefs_Volume", -1));
   }

   [Fact]
   public void LoopAudioFadesInStopsAndReversesItsFades()
   {
     // A bare scene with one object runs LoopAudio apart from the game, so Host.objects[0] is that
     // object.
     Host.Register("Tone", () => new GameObject("Tone").AddComponent<AudioSource>().gameObject.AddComponent<LoopAudio>());
     Application.LoadLevel("Tone");
     Play.Frames(2);
     LoopAudio theLoop = Host.objects[0].GetComponent<LoopAudio>();
     AudioSource theSource = Host.objects[0].GetComponent<AudioSource>();
     theSource.clip = new AudioClip { name = "Tone" };
     // Fading in over 0.1 s adds a sixth of the base volume a frame.
     theLoop.PlayAudio(0.1F);
     Play.Frames(2);
     Assert.Equal(0.5F, theSource.volume, 3);
     theLoop.StopAudio(0.1F);
     Play.Frames(1);
     // Stopping over 0.1 s takes a sixth off each frame, so the volume goes from 0.5 to 1/3.
     Assert.Equal(1 / 3F, theSource.volume, 3);
     theLoop.PlayAudio(0.1F);
     Play.Frames(1);
     // Playing again reverses the fade from the current volume instead of restarting from zero.
     Assert.Equal(0.5F, theSource.volume, 3);
     Play.Frames(10);
     // Ten more frames stop the rise at the base volume of 1.
     Assert.Equal(1, theSource.volume, 3);
     theLoop.StopAudio(0);
     Play.Frames(1);
     // A zero stop fade halts within one frame at volume 0, and a zero play fade starts at full
     // volume at once.
     Assert.False(theSource.isPlaying);
     Assert.Equal(0, theSource.volume);
     theLoop.PlayAudio(0);
     Assert.True(theSource.isPlaying);
     Assert.Equal(1, theSource.volume);
   }

   [Fact]
   public void VolumeIsReadClampedOnlyUnderAKeyAndLinearVolumeMapsBack()
   {
     AudioVolumeManager theVolume = Play.Start().GetComponent<AudioVolumeManager>();
     Assert.Equal(800, theVolume.RefVolumePosition());
     PlayerPrefs.SetInt("UserPrefs_Volume", 5000);
     theVolume.Awake();
     // Awake clamps a stored value to 0..1000, so 5000 gives 1000 and volume 1, and -5 gives 0 and
     // volume 0.
     Assert.Equal((1000, 1F), (theVolume.RefVolumePosition(), AudioListener.volume));
     PlayerPrefs.SetInt("UserPrefs_Volume", -5);
     theVolume.Awake();
     Assert.Equal((0, 0F), (theVolume.RefVolumePosition(), AudioListener.volume));
     theVolume.itsPrefsKey = "";
     theVolume.Awake();
     theVolume.SetVolumePosition(300);
     theVolume.SavePrefs();
     // With the key cleared, position 300 stays in memory and SavePrefs leaves the stored -5
     // unchanged.
     Assert.Equal((300, -5), (theVolume.RefVolumePosition(), PlayerPrefs.GetInt("UserPrefs_Volume", 0)));
     // LinearToPosition inverts the volume curve at 0, 250, 500 and 1000.
     foreach (int thePosition in new[] { 0, 250, 500, 1000 })
       Assert.Equal(thePosition, theVolume.LinearToPosition((Mathf.Pow(101, thePosition / 1000F) - 1) / 100));
   }
}
