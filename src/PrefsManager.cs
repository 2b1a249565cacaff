/*
 * Runs a settings window with a color scheme choice stored under "UserPrefs_Bleach" and a volume
 * slider that changes AudioVolumeManager at once. While the slider is held, a LoopAudio test sound
 * plays so the level can be heard. After close, Start waits 0.1 seconds and saves the volume only
 * if it changed. If the scheme changed, it stores the new one and calls NeedRestart on the
 * GameMasterController, then destroys the window.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class PrefsManager : MonoBehaviour
{
	public GUIStyle itsCloseBtnStyle;
	public GUIStyle itsVolumeSliderGuideStyle;
	public GUIStyle itsVolumeSliderKnobStyle;
	public Texture2D[] itsWhiteSelectorPictures;
	public GUIStyle itsWhiteSelectorStyle;
	public GUIStyle itsGuideTextStyle;
	private AudioVolumeManager itsAudioVolumeManager;
	private LoopAudio itsLoopAudio;
	private int itsWhiteIndexOld;
	private int itsWhiteIndexNew;
	private int itsAudioVolumeOld;
	private int itsAudioVolumeNew;
	private bool itsAudioTestActive;
	private bool itsVolumeSliderFlag;
	private float itsAudioTestLimit;
	private bool itsCloseRequest;
	private Matrix4x4 itsGuiMatrix;
	/// <summary>
	/// Because this field is static, the lookup by the GameController tag runs only when no live
	/// controller is held, and later windows reuse it.
	/// </summary>
	private static GameMasterController itsMasterController;
	
	public virtual void Awake()
	{
		// Defaults to scheme index 3 when nothing has been saved.
		itsWhiteIndexOld = PlayerPrefs.GetInt("UserPrefs_Bleach", 3);
		itsWhiteIndexNew = itsWhiteIndexOld;
		itsAudioTestActive = false;
		itsVolumeSliderFlag = false;
		itsAudioTestLimit = 0;
		itsCloseRequest = false;
	}
	
	public virtual IEnumerator Start()
	{
		if (!itsMasterController)
		{
			itsMasterController = GameObject.FindWithTag("GameController").GetComponent<GameMasterController>();
		}
		itsAudioVolumeManager = itsMasterController.GetComponent<AudioVolumeManager>();
		itsLoopAudio = GetComponent<LoopAudio>();
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
		itsAudioVolumeOld = itsAudioVolumeManager.RefVolumePosition();
		itsAudioVolumeNew = itsAudioVolumeOld;
		while (!itsCloseRequest)
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		if (itsAudioVolumeNew != itsAudioVolumeOld)
		{
			itsAudioVolumeManager.SavePrefs();
		}
		if (itsWhiteIndexNew != itsWhiteIndexOld)
		{
			PlayerPrefs.SetInt("UserPrefs_Bleach", itsWhiteIndexNew);
			itsMasterController.NeedRestart();
		}
		UnityEngine.Object.Destroy(gameObject);
	}
	
	public virtual void Update()
	{
		if (itsAudioTestActive)
		{
			// While the test sound plays, each frame with the left mouse button held pushes the
			// stop time 0.5 seconds ahead. Once the button is released and that time passes, the
			// sound fades out over 0.3 seconds.
			if (Input.GetKey(KeyCode.Mouse0))
			{
				itsAudioTestLimit = Time.time + 0.5f;
			}
			else
			{
				if (itsAudioTestLimit < Time.time)
				{
					itsAudioTestActive = false;
					itsLoopAudio.StopAudio(0.3f);
				}
			}
		}
		else
		{
			// The test sound starts only when the button is held over the slider, as reported by
			// OnGUI through itsVolumeSliderFlag.
			if (itsVolumeSliderFlag && Input.GetKey(KeyCode.Mouse0))
			{
				itsAudioTestLimit = Time.time + 0.5f;
			}
			if (Time.time < itsAudioTestLimit)
			{
				itsAudioTestActive = true;
				itsLoopAudio.PlayAudio(0.1f);
			}
		}
	}
	
	public virtual void OnGUI()
	{
		int whiteIndex = 0;
		int volumePosition = 0;
		useGUILayout = false;
		GUI.matrix = itsGuiMatrix;
		if (!itsCloseRequest)
		{
			GUI.Label(new Rect(120, 110, 400, 30), "配色", itsGuideTextStyle);
			whiteIndex = GUI.SelectionGrid(new Rect(120, 150, 400, 52), itsWhiteIndexNew, itsWhiteSelectorPictures, 4, itsWhiteSelectorStyle);
			if (whiteIndex != itsWhiteIndexNew)
			{
				itsWhiteIndexNew = whiteIndex;
			}
			GUI.Label(new Rect(214, 250, 211, 30), "音量", itsGuideTextStyle);
			// An empty label with the tooltip "VolumeSlider" covers the slider's rectangle, so
			// GUI.tooltip reveals when the mouse is over the slider.
			GUI.Label(new Rect(214, 290, 211, 12), new GUIContent(string.Empty, "VolumeSlider"));
			// The slider value is truncated to an int, so the position moves in whole steps from 0
			// to 1000.
			volumePosition = ((int)GUI.HorizontalSlider(new Rect(214, 290, 211, 12), itsAudioVolumeNew, 0, 1000, itsVolumeSliderGuideStyle, itsVolumeSliderKnobStyle));
			if (volumePosition != itsAudioVolumeNew)
			{
				// The volume is applied at once but saved to prefs only after the window closes.
				itsAudioVolumeManager.SetVolumePosition(volumePosition);
				itsAudioVolumeNew = volumePosition;
			}
			itsVolumeSliderFlag = GUI.tooltip == "VolumeSlider";
			if (GUI.Button(new Rect(288, 416, 64, 32), string.Empty, itsCloseBtnStyle))
			{
				itsCloseRequest = true;
			}
		}
	}
	
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}
	
	public virtual void Main()
	{
	}
}
