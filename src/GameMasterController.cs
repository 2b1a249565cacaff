/*
 * Runs a find-the-odd-cell game. Awake reads the saved color preference, clamped to 0..3, and
 * fills a six-entry table of odd-cell UV offsets. Start builds 100 cells (the odd cell, the normal
 * template and 98 clones parked off screen), tints two or three blocks of them, opens the score
 * and enters MENU. OnGUI draws according to itsPhase, and each menu button switches to ACTION and
 * starts one coroutine that later returns to MENU, reloads the scene or quits. GameSequence plays
 * up to seven rounds, each waiting until HitCell or TimeOut sets itsHitFlag; TimeOut also sets
 * itsOutFlag, which ends the rounds early.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class GameMasterController
 : MonoBehaviour
{
   public GameObject itsOddCell;
   public GameObject itsNormalCell;
   public TryDisplayController itsTryDisplay;
   public GUIStyle itsStartButtonStyle;
   public Texture2D itsStartButtonPicture;
   public GUIStyle itsPrefsButtonStyle;
   public Texture2D itsPrefsButtonPicture;
   public GUIStyle itsHelpButtonStyle;
   public Texture2D itsHelpButtonPicture;
   public GUIStyle itsQuitButtonStyle;
   public Texture2D itsQuitButtonPicture;
   public Texture2D itsTitlePicture;
   public TextAsset itsVersionText;
   public GUIStyle itsVersionStyle;
   public GUIStyle itsMessageStyle;
   public GameObject itsHelpDisplay;
   public GameObject itsPrefsDisplay;
   public AudioClip itsHitSndClip;
   public float itsHitSndVolume;
   public AudioClip itsLoseSndClip;
   public float itsLoseSndVolume;
   public AudioClip itsEndSndClip;
   public float itsEndSndVolume;
   public AudioClip itsOutSndClip;
   public float itsOutSndVolume;
   private Transform itsTransform;
   private AudioSource itsAudio;
   private Transform[] itsGameCells;
   private GameScoreManager itsScoreManager;
   private UvOffset itsOddOffset;
   /// <summary>
   /// Holds the x and z of the chosen table entry; these are applied to the odd cell as a second UV
   /// offset once its round is over.
   /// </summary>
   private Vector2 itsOddChar;
   private Vector3[] itsOddCellTable;
   /// <summary>
   /// Saved color preference, kept in 0..3; it selects the odd-cell table in Awake and how the cell
   /// blocks are tinted in Start.
   /// </summary>
   private int itsWhiteIndex;
   /// <summary>
   /// Set by a correct click or by TimeOut; GameSequence polls it to end a round, and while it is
   /// true HitCell and TimeOut do nothing.
   /// </summary>
   private bool itsHitFlag;
   /// <summary>
   /// Set only by TimeOut; it stops the remaining rounds and suppresses the end sound.
   /// </summary>
   private bool itsOutFlag;
   /// <summary>
   /// Set by NeedRestart while the prefs screen is open; PrefsSequence reloads the scene when it is
   /// true.
   /// </summary>
   private bool itsRestartFlag;
   private enumGamePhase itsPhase;
   private Matrix4x4 itsGuiMatrix;

   // Use this for initialization
   public void Awake()
   {
     itsPhase = enumGamePhase.OPENING;
     itsTransform = transform;
     itsAudio = audio;
     itsScoreManager = GetComponent<GameScoreManager>();
     itsWhiteIndex = PlayerPrefs.GetInt("UserPrefs_Bleach", 3);
     // Stored values outside 0..3 fall back to 3, which the switch handles in its default branch.
     if (itsWhiteIndex < 0) itsWhiteIndex = 3;
     else if (3 < itsWhiteIndex) itsWhiteIndex = 3;
     // Six entries for the chosen color family: x and y are the UV offset shown during a round,
     // and x and z are the offset applied after the hit.
     itsOddCellTable = new Vector3[]{
       new Vector3(0,0,0), new Vector3(0,0,0),
       new Vector3(0,0,0), new Vector3(0,0,0), new Vector3(0,0,0), new Vector3(0,0,0)
       }
     ;
     switch (itsWhiteIndex)
     {
       case 0: //白系
         itsOddCellTable[0] = new Vector3(0.25F, -0.75F, -0.25F);
         itsOddCellTable[1] = new Vector3(0.50F, -0.75F, -0.50F);
         itsOddCellTable[2] = new Vector3(0.00F, -0.25F, -0.75F);
         itsOddCellTable[3] = new Vector3(0.50F, -0.25F, -0.50F);
         itsOddCellTable[4] = new Vector3(0.00F, -0.50F, -0.75F);
         itsOddCellTable[5] = new Vector3(0.25F, -0.50F, -0.25F);
         break;
       case 1: //赤系
         itsOddCellTable[0] = new Vector3(0.25F, 0.00F, -0.75F);
         itsOddCellTable[1] = new Vector3(0.50F, 0.00F, -0.50F);
         itsOddCellTable[2] = new Vector3(0.00F, -0.75F, 0.00F);
         itsOddCellTable[3] = new Vector3(0.50F, -0.75F, -0.50F);
         itsOddCellTable[4] = new Vector3(0.00F, -0.50F, 0.00F);
         itsOddCellTable[5] = new Vector3(0.25F, -0.50F, -0.75F);
         break;
       case 2: //緑系
         itsOddCellTable[0] = new Vector3(0.25F, 0.00F, -0.25F);
         itsOddCellTable[1] = new Vector3(0.50F, 0.00F, -0.75F);
         itsOddCellTable[2] = new Vector3(0.00F, -0.25F, 0.00F);
         itsOddCellTable[3] = new Vector3(0.50F, -0.25F, -0.75F);
         itsOddCellTable[4] = new Vector3(0.00F, -0.75F, 0.00F);
         itsOddCellTable[5] = new Vector3(0.25F, -0.75F, -0.25F);
         break;
       default: //青系
         itsOddCellTable[0] = new Vector3(0.25F, 0.00F, -0.25F);
         itsOddCellTable[1] = new Vector3(0.50F, 0.00F, -0.50F);
         itsOddCellTable[2] = new Vector3(0.00F, -0.25F, 0.00F);
         itsOddCellTable[3] = new Vector3(0.50F, -0.25F, -0.50F);
         itsOddCellTable[4] = new Vector3(0.00F, -0.50F, 0.00F);
         itsOddCellTable[5] = new Vector3(0.25F, -0.50F, -0.25F);
         break;
     }
     itsOddChar = new Vector2(0, 0);
     itsHitFlag = false;
   }


   // Use this for initialization
   public IEnumerator Start()
   {
     float theColorShift;
     int theIndex;
     // Index 0 is the odd cell and index 1 the normal template until the first shuffle; clones are
     // parked at y = -10 until CastCells places them.
     itsGameCells = new Transform[100];
     //白・赤・緑・青の4種のセルを生成する
     itsGameCells[0] = itsOddCell.transform;
     // SetOddCell and GameSequence change this component's offset every round.
     itsOddOffset = itsOddCell.GetComponent<UvOffset>();
     itsGameCells[1] = itsNormalCell.transform;
     for (theIndex=2; theIndex<100; theIndex++)
     {
       itsGameCells[theIndex] = ((GameObject)Instantiate(itsNormalCell, new Vector3(theIndex, -10, 0), Quaternion.identity)).transform;
       itsGameCells[theIndex].parent = itsTransform;
       itsGameCells[theIndex].gameObject.name = "GameCell" + theIndex.ToString("D2");
     }
     // Cells 1..33 are shifted only for preference 0; cells 34..66 and 67..99 always shift, with
     // the second value chosen by preference, so for example preference 1 gives cells 34..66 a
     // shift of (0.25, -0.75).
     if (itsWhiteIndex == 0) //潔癖白
     {
       for (theIndex=1; theIndex<34; theIndex++)
         itsGameCells[theIndex].GetComponent<UvShifter>().ShiftUv(0F, -0.75F);
     }
     theColorShift = (itsWhiteIndex == 1) ? -0.75F : -0.25F;
     for (theIndex=34; theIndex<67; theIndex++)
       itsGameCells[theIndex].GetComponent<UvShifter>().ShiftUv(0.25F, theColorShift);
     theColorShift = (itsWhiteIndex == 2) ? -0.75F : -0.50F;
     for (theIndex=67; theIndex<100; theIndex++)
       itsGameCells[theIndex].GetComponent<UvShifter>().ShiftUv(0.50F, theColorShift);
     //ゲーム画面の表示マトリクスを設定する
     itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
     //0.5秒後にスコアを表示開始する
     yield return new WaitForSeconds(0.5F);
     itsScoreManager.OpenScore();
     // MENU is set only after the half-second wait, so the menu buttons cannot respond earlier.
     itsPhase = enumGamePhase.MENU;
   }


   public void OnGUI()
   {
     // Applied before every draw; ChangeGuiMatrix can replace the matrix at any time.
     GUI.matrix = itsGuiMatrix;
     switch (itsPhase)
     {
       case enumGamePhase.MENU:
         //スタートメニューを描画する
         GUI.DrawTexture(new Rect(220,30,200,100), itsTitlePicture);
         GUI.Label(new Rect(220,120,200,20), itsVersionText.text, itsVersionStyle);
         if (GUI.Button(new Rect(224,166,192,48), "", itsStartButtonStyle))
         {
           // Switching to ACTION at once makes later frames draw static pictures, so a second
           // click cannot start another coroutine.
           itsPhase = enumGamePhase.ACTION;
           StartCoroutine(GameSequence());
         }
         if (GUI.Button(new Rect(268,246,105,32), "", itsPrefsButtonStyle))
         {
           itsPhase = enumGamePhase.ACTION;
           StartCoroutine(PrefsSequence());
         }
         if (GUI.Button(new Rect(272,300,96,32), "", itsHelpButtonStyle))
         {
           itsPhase = enumGamePhase.ACTION;
           StartCoroutine(HelpSequence());
         }
         if (GUI.Button(new Rect(272,354,96,32), "", itsQuitButtonStyle))
         {
           itsPhase = enumGamePhase.ACTION;
           StartCoroutine(QuitSequence());
         }
         break;
       // The buttons are drawn as plain textures, so they stay visible but cannot be clicked while
       // a sequence runs.
       case enumGamePhase.ACTION:
         //スタートメニューを描画する（静的表示のみ）
         GUI.DrawTexture(new Rect(220,30,200,100), itsTitlePicture);
         GUI.Label(new Rect(220,120,200,20), itsVersionText.text, itsVersionStyle);
         GUI.DrawTexture(new Rect(224,166,192,48), itsStartButtonPicture);
         GUI.DrawTexture(new Rect(268,246,105,32), itsPrefsButtonPicture);
         GUI.DrawTexture(new Rect(272,300,96,32), itsHelpButtonPicture);
         GUI.DrawTexture(new Rect(272,354,96,32), itsQuitButtonPicture);
         break;
       case enumGamePhase.OPENING:
       case enumGamePhase.ENDING:
         //オープニング～エンディングを描画する
         GUI.DrawTexture(new Rect(220,30,200,100), itsTitlePicture);
         GUI.Label(new Rect(220,120,200,20), itsVersionText.text, itsVersionStyle);
         break;
       // Reached only through QuitSequence in the editor or the web player.
       case enumGamePhase.ENDED:
         //アプリ終了後を描画する
         GUI.Label(new Rect(50,50,540,380),
         "終了しました。ウインドウを閉じてください。", itsMessageStyle);
         break;
       default:
         break;
     }
   }


   private IEnumerator GameSequence()
   {
     int theTryCount;
     yield return new WaitForSeconds(0.1F);
     // RUN falls into the default branch of OnGUI, so nothing is drawn by this class during play.
     itsPhase = enumGamePhase.RUN;
     //タイマーとスコアの表示を開始する
     itsTryDisplay.StartGame();
     itsScoreManager.StartGame();
     yield return new WaitForSeconds(0.4F);
     //ゲームのシーケンスを開始する
     itsOutFlag = false;
     // theTryCount runs 0..6 and is passed to the try display each round.
     for (theTryCount=0; theTryCount<7; theTryCount++)
     {
       //ランダム色選択と文字配置決定処理
       SetOddCell();
       //セルをシャッフルしてキャストする
       ShuffleCells();
       CastCells();
       //回数表示を更新する
       itsTryDisplay.SetTryCount(theTryCount);
       //要求された時間の計測を開始する
       itsScoreManager.StartTimer();
       itsHitFlag = false;
       // Polled once per frame; the round ends on a correct click or on TimeOut.
       while (!itsHitFlag)
         yield return null;
       //要求された時間の計測を終了する
       itsScoreManager.StopTimer();
       // Applies the stored after-hit offset to the odd cell before the cells are cleared.
       itsOddOffset.OffsetUv(itsOddChar.x, itsOddChar.y);
       yield return new WaitForSeconds(0.1F);
       //セルをクリアする
       ClearCells();
       yield return new WaitForSeconds(0.4F);
       //ここで上級が終了する
       if (itsOutFlag) 
       {
         // After a timeout no further rounds start.
         break;
       }
     }
     //時間切れで終了のとき
     yield return new WaitForSeconds(0.1F);
     // The end sound plays only when all seven rounds finished without a timeout, since a timeout
     // already played its own sound.
     if (!itsOutFlag)
       itsAudio.PlayOneShot(itsEndSndClip, itsEndSndVolume);
     //タイマーとスコアの表示を終了する
     itsTryDisplay.StopGame();
     itsScoreManager.StopGame();
     yield return new WaitForSeconds(0.4F);
     //メニューに戻る
     itsPhase = enumGamePhase.MENU;
   }


   private IEnumerator QuitSequence()
   {
     yield return new WaitForSeconds(0.1F);
     itsPhase = enumGamePhase.ENDING;
     //スコア表示を終了する
     itsScoreManager.CloseScore();
     yield return new WaitForSeconds(0.3F);
     // ENDTIME also falls into the default branch, so the screen is blank for this last wait.
     itsPhase = enumGamePhase.ENDTIME;
     yield return new WaitForSeconds(0.1F);
     // Application.Quit does nothing in the editor or web player, so those show the ENDED message
     // instead.
     if (Application.isEditor||Application.isWebPlayer)
       itsPhase = enumGamePhase.ENDED;
     else
       Application.Quit();
   }


   private IEnumerator PrefsSequence()
   {
     GameObject thePrefsInstance = null;
     //スコア表示を終了する
     itsScoreManager.CloseScore();
     yield return new WaitForSeconds(0.1F);
     itsRestartFlag = false;
     itsPhase = enumGamePhase.PREFS;
     //設定画面を表示する
     thePrefsInstance = (GameObject)Instantiate(itsPrefsDisplay);
     while (thePrefsInstance) yield return null;
     yield return new WaitForSeconds(0.1F);
     //ゲーム再開かどうかで動作を変える
     if (itsRestartFlag)
     {
       // Reloading the scene starts over from Awake, so the phase is not set back to MENU here.
       Application.LoadLevel("RgbField");
       //スコア表示は行わず、再スタートする
     }
     else
     {
       //スコア表示を開始し、ゲームを再開する
       itsScoreManager.OpenScore();
       itsPhase = enumGamePhase.MENU;
     }
   }


   /// <summary>
   /// Calls outside the PREFS phase are ignored.
   /// </summary>
   public void NeedRestart()
   {
     //タイトル復帰のためにはヘッダーを再読み込みさせる必要がある
     if (itsPhase == enumGamePhase.PREFS)
       itsRestartFlag = true;
   }


   private IEnumerator HelpSequence()
   {
     GameObject theHelpInstance = null;
     //スコア表示を終了する
     itsScoreManager.CloseScore();
     yield return new WaitForSeconds(0.1F);
     itsPhase = enumGamePhase.HELP;
     //ヘルプ画面を表示する
     theHelpInstance = (GameObject)Instantiate(itsHelpDisplay);
     while (theHelpInstance) yield return null;
     yield return new WaitForSeconds(0.1F);
     //スコア表示を開始し、ゲームを再開する
     itsScoreManager.OpenScore();
     itsPhase = enumGamePhase.MENU;
   }


   private void SetOddCell()
   {
     Vector3 theOddCell;
     // Random.Range with ints excludes the upper bound, so any of the six entries 0..5 can be
     // chosen.
     theOddCell = itsOddCellTable[Random.Range(0, 6)];
     itsOddOffset.OffsetUv(theOddCell.x, theOddCell.y);
     itsOddChar.x = theOddCell.x;
     // z is stored as the y of itsOddChar for the after-hit offset.
     itsOddChar.y = theOddCell.z;
   }


   private void ShuffleCells()
   {
     Transform theCellRef;
     int theFirstIndex;
     int theSecondIndex;
     for (theFirstIndex=0; theFirstIndex<100; theFirstIndex++)
     {
       // Returns 0..98; when it equals the current index, slot 99 is used instead, so each step
       // swaps two different slots.
       theSecondIndex = Random.Range(0, 99);
       if (theFirstIndex == theSecondIndex)
         theSecondIndex = 99;
       theCellRef = itsGameCells[theFirstIndex];
       itsGameCells[theFirstIndex] = itsGameCells[theSecondIndex];
       itsGameCells[theSecondIndex] = theCellRef;
     }
   }


   private void CastCells()
   {
     int theXCursor;
     int theYCursor;
     int theCellIndex;
     for (theYCursor=0; theYCursor<10; theYCursor++)
     {
       for (theXCursor=0; theXCursor<10; theXCursor++)
       {
         // Index 23, for example, gives x = 3 * 0.5 - 2.25 = -0.75 and y = 2 * 0.5 - 2.25 = -1.25;
         // the 10x10 grid spans -2.25..2.25 in steps of 0.5.
         theCellIndex = theYCursor * 10 + theXCursor;
         itsGameCells[theCellIndex].position = new Vector3( theXCursor * 0.5F - 2.25F, theYCursor * 0.5F - 2.25F, 0 );
       }
     }
   }


   private void ClearCells()
   {
     int theCellIndex;
     for (theCellIndex=0; theCellIndex<100; theCellIndex++)
     {
       // Each cell returns to the parking row at y = -10, at an x equal to its current array
       // index.
       itsGameCells[theCellIndex].position = new Vector3( theCellIndex, -10, 0 );
     }
   }


   public void HitCell(bool theOddFlag)
   {
     // Once a round is hit or timed out, further clicks are ignored until GameSequence clears the
     // flag for the next round.
     if (itsHitFlag) return;
     if (theOddFlag)
     {
       itsAudio.PlayOneShot(itsHitSndClip, itsHitSndVolume);
       itsHitFlag = true;
     }
     else
     {
       // A wrong click plays the lose sound but leaves the round running.
       itsAudio.PlayOneShot(itsLoseSndClip, itsLoseSndVolume);
     }
   }


   public void TimeOut()
   {
     // Ignored if the round was already hit, so a late timeout cannot end the game.
     if (itsHitFlag) return;
     itsAudio.PlayOneShot(itsOutSndClip, itsOutSndVolume);
     itsHitFlag = true;
     itsOutFlag = true;
   }


   public void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
   {
     // OnGUI uses the new matrix from its next call.
     itsGuiMatrix = theGuiMatrix;
   }


}
