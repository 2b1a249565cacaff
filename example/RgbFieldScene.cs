// The host's part: scene "RgbField" built in code as its scene file and prefabs would hold it.
// Art and sounds are blank named placeholders; the version text and help pages are the text files
// that ship in src/.
using System;
using System.IO;
using UnityEngine;


public static class RgbFieldScene
{
   /// <summary>
   /// Host runs this when the level loads, after every old object is gone, and then wakes the
   /// scripts left in the scene; each GameObject adds itself to the scene as it is made.
   /// </summary>
   public static void Build()
   {
     // Program.Look finds the game by this tag.
     GameObject theMaster = new GameObject("GameController") { tag = "GameController" };
     GameMasterController theGame = theMaster.AddComponent<GameMasterController>();
     GameScoreManager theScore = theMaster.AddComponent<GameScoreManager>();
     AudioVolumeManager theVolume = theMaster.AddComponent<AudioVolumeManager>();
     // A script's audio property on the master finds this source.
     theMaster.AddComponent<AudioSource>();
     theVolume.itsPrefsKey = "UserPrefs_Volume";
     // The key and the default position go to AudioVolumeManager as they are.
     theVolume.itsDefaultPosition = 800;
     // The two tiles are parked off screen, as ClearCells leaves them.
     theGame.itsOddCell = Part("OddCell", theMaster, 0, -10, "Cells");
     // The odd tile sets its texture offset outright through UvOffset; the normal one shifts it
     // through UvShifter, so each copy can move to another cell.
     theGame.itsOddCell.AddComponent<GameCellAction>().isOddCell = true;
     theGame.itsOddCell.AddComponent<UvOffset>();
     theGame.itsNormalCell = Part("NormalCell", theMaster, 1, -10, "Cells");
     theGame.itsNormalCell.AddComponent<GameCellAction>();
     theGame.itsNormalCell.AddComponent<UvShifter>();
     // Parts without a texture get no Renderer; at 640x480 this display sits at screen x 60, y
     // 120.
     GameObject theTries = Part("TryDisplay", null, -3.25F, 1.5F, null);
     theGame.itsTryDisplay = theTries.AddComponent<TryDisplayController>();
     Part("TryDisplay0", theTries, 0, 0, "Tries").AddComponent<UvOffset>();
     GameObject theTimer = Part("TimerDisplay", null, 3.25F, -1.5F, null);
     // Program.Look finds these bars by name, and Part sets their positions relative to
     // TimerDisplay, so ShortTimer sits at world x 3.1.
     Part("ShortTimer", theTimer, -0.15F, 0, "ShortBar");
     Part("LongTimer", theTimer, 0.15F, 0, "LongBar");
     Part("BottomLine", theTimer, 0, 0, "BottomLine");
     theScore.itsTimerDisplay = theTimer.transform;
     theScore.itsScoreStyle = Style("Score");
     theScore.itsResultStyle = Style("Result");
     theGame.itsStartButtonStyle = Style("StartButton");
     theGame.itsStartButtonPicture = Picture("StartButton");
     theGame.itsPrefsButtonStyle = Style("PrefsButton");
     theGame.itsPrefsButtonPicture = Picture("PrefsButton");
     theGame.itsHelpButtonStyle = Style("HelpButton");
     theGame.itsHelpButtonPicture = Picture("HelpButton");
     theGame.itsQuitButtonStyle = Style("QuitButton");
     theGame.itsQuitButtonPicture = Picture("QuitButton");
     theGame.itsTitlePicture = Picture("Title");
     theGame.itsVersionText = Text("Version.txt");
     theGame.itsVersionStyle = Style("Version");
     theGame.itsMessageStyle = Style("Message");
     theGame.itsHitSndClip = new AudioClip { name = "Hit" };
     theGame.itsHitSndVolume = 1;
     theGame.itsLoseSndClip = new AudioClip { name = "Lose" };
     theGame.itsLoseSndVolume = 1;
     theGame.itsEndSndClip = new AudioClip { name = "End" };
     theGame.itsEndSndVolume = 1;
     theGame.itsOutSndClip = new AudioClip { name = "Out" };
     theGame.itsOutSndVolume = 1;
     // The help and settings screens are prefabs, copied when opened.
     theGame.itsHelpDisplay = Host.Prefab(new GameObject("HelpDisplay"));
     HelpManager theHelp = theGame.itsHelpDisplay.AddComponent<HelpManager>();
     theHelp.itsHelpTexts = new TextAsset[] { Text("Help1.txt"), Text("Help2.txt"), Text("Help3.txt") };
     theHelp.itsHelpStyle = Style("HelpText");
     theHelp.itsPageLtStyle = Style("PageLeft");
     theHelp.itsPageRtStyle = Style("PageRight");
     theHelp.itsTopBtnStyle = Style("TopButton");
     theHelp.itsPrevBtnStyle = Style("PrevButton");
     theHelp.itsNextBtnStyle = Style("NextButton");
     theHelp.itsEndBtnStyle = Style("EndButton");
     theHelp.itsCloseBtnStyle = Style("CloseButton");
     theGame.itsPrefsDisplay = Host.Prefab(new GameObject("PrefsDisplay"));
     PrefsManager thePrefs = theGame.itsPrefsDisplay.AddComponent<PrefsManager>();
     thePrefs.itsCloseBtnStyle = Style("CloseButton");
     thePrefs.itsVolumeSliderGuideStyle = Style("SliderGuide");
     thePrefs.itsVolumeSliderKnobStyle = Style("SliderKnob");
     // The order sets each picture's index in the selection grid: White is 0 and Blue is 3.
     thePrefs.itsWhiteSelectorPictures = new Texture2D[] { Picture("White"), Picture("Red"), Picture("Green"), Picture("Blue") };
     thePrefs.itsWhiteSelectorStyle = Style("WhiteSelector");
     thePrefs.itsGuideTextStyle = Style("GuideText");
     theGame.itsPrefsDisplay.AddComponent<LoopAudio>();
     AudioSource theTone = theGame.itsPrefsDisplay.AddComponent<AudioSource>();
     theTone.clip = new AudioClip { name = "TestTone" };
     // Looping makes Play record the tone as looping.
     theTone.loop = true;
   }


   /// <summary>
   /// The parent is set before localPosition, so theX and theY are relative to it; with no parent
   /// they are world coordinates.
   /// </summary>
   private static GameObject Part(string theName, GameObject theParent, float theX, float theY, string theTexture)
   {
     GameObject thePart = new GameObject(theName);
     if (theParent) thePart.transform.parent = theParent.transform;
     thePart.transform.localPosition = new Vector3(theX, theY, 0);
     // Renderer copies clone this material, so each copied tile keeps its own texture offset.
     if (theTexture != null) thePart.AddComponent<Renderer>().material = new Material { name = theTexture };
     return thePart;
   }


   private static GUIStyle Style(string theName)
   {
     // Only the name is set; the GUI's drawn lines show it.
     return new GUIStyle { name = theName };
   }


   private static Texture2D Picture(string theName)
   {
     return new Texture2D { name = theName };
   }


   private static TextAsset Text(string theFile)
   {
     // The file is read from the program's own folder each time the scene is built; trailing line
     // ends and spaces are trimmed.
     return new TextAsset { name = theFile, text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, theFile)).TrimEnd() };
   }
}
