/*
 * Drives a two-bar countdown score for a round. StartTimer starts an attempt score that drops from
 * 1000 toward 0, and the long score keeps the lowest value reached since StartGame. Update sets
 * each bar's local y to score × 0.003, calls the host's TimeOut once when the attempt score hits
 * 0, and refills the attempt bar while the timer is stopped. OnGUI prints the long score during
 * play and, after StopGame, shows it as the last result, but only while OpenScore is in effect.
 */
using UnityEngine;
using System;

[Serializable]
public class GameScoreManager : MonoBehaviour
{
	public Transform itsTimerDisplay;
	public GUIStyle itsScoreStyle;
	public GUIStyle itsResultStyle;
	private GameMasterController itsHost;
	private Transform itsDisplayShortTransform;
	private Transform itsDisplayLongTransform;
	private Renderer itsDisplayShortRenderer;
	private Renderer itsDisplayLongRenderer;
	private Renderer itsDisplayBottomRenderer;
	private bool itsOpenFlag;
	private bool itsActiveFlag;
	private bool itsTimerFlag;
	private bool itsScoreFlag;
	private float itsStartTime;
	private int itsShortScore;
	private int itsLongScore;
	private Matrix4x4 itsGuiMatrix;
	
	public virtual void Awake()
	{
		itsHost = GetComponent<GameMasterController>();
		itsOpenFlag = false;
		itsActiveFlag = false;
		itsTimerFlag = false;
		itsScoreFlag = false;
	}
	
	public virtual void Start()
	{
		// Needs children named ShortTimer, LongTimer and BottomLine under itsTimerDisplay.
		// StartGame, StopGame and StartTimer use the references cached here, so they must not run
		// before Start.
		itsDisplayShortTransform = itsTimerDisplay.Find("ShortTimer");
		itsDisplayLongTransform = itsTimerDisplay.Find("LongTimer");
		itsDisplayShortRenderer = itsDisplayShortTransform.renderer;
		itsDisplayLongRenderer = itsDisplayLongTransform.renderer;
		itsDisplayBottomRenderer = itsTimerDisplay.Find("BottomLine").renderer;
		itsDisplayShortRenderer.enabled = false;
		itsDisplayLongRenderer.enabled = false;
		itsDisplayBottomRenderer.enabled = false;
		itsGuiMatrix = ScreenManager.GetGuiMatrix(Vector2.zero, 1, 0);
	}
	
	public virtual void Update()
	{
		float elapsedTime = 0;
		if (itsActiveFlag)
		{
			if (itsTimerFlag)
			{
				elapsedTime = Time.time - itsStartTime;
				// The first second after StartTimer is a grace period in which the attempt score
				// stays at 1000.
				if (1 < elapsedTime)
				{
					if (51 > elapsedTime)
					{
						// The score loses 20 points per second: at 11 seconds elapsed it is (51 −
						// 11) × 20 = 800, and at 51 seconds it reaches 0.
						itsShortScore = Mathf.CeilToInt((51 - elapsedTime) * 20);
						Vector3 shortPosition = itsDisplayShortTransform.localPosition;
						shortPosition.y = itsShortScore * 0.003f;
						itsDisplayShortTransform.localPosition = shortPosition;
					}
					else
					{
						// Requiring a positive score makes TimeOut fire only once per attempt,
						// because the score then stays 0 until StartTimer resets it.
						if (0 < itsShortScore)
						{
							itsShortScore = 0;
							Vector3 emptyPosition = itsDisplayShortTransform.localPosition;
							emptyPosition.y = 0;
							itsDisplayShortTransform.localPosition = emptyPosition;
							itsHost.TimeOut();
						}
					}
					// The long bar only ever moves down, so it records the lowest value of any
					// attempt since StartGame.
					if (itsShortScore < itsLongScore)
					{
						itsLongScore = itsShortScore;
						Vector3 longPosition = itsDisplayLongTransform.localPosition;
						longPosition.y = itsLongScore * 0.003f;
						itsDisplayLongTransform.localPosition = longPosition;
					}
				}
			}
			else
			{
				if (itsShortScore < 1000)
				{
					// With the timer stopped, the bar refills at 3000 points per second and is
					// capped at 1000, so an empty bar is full again in about a third of a second.
					itsShortScore = Mathf.Min(itsShortScore + Mathf.FloorToInt(3000 * Time.deltaTime), 1000);
					Vector3 refillPosition = itsDisplayShortTransform.localPosition;
					refillPosition.y = itsShortScore * 0.003f;
					itsDisplayShortTransform.localPosition = refillPosition;
				}
			}
		}
	}
	
	public virtual void OnGUI()
	{
		if (itsOpenFlag)
		{
			GUI.matrix = itsGuiMatrix;
			if (itsActiveFlag)
			{
				// Scores are kept in tenths, so 875 is shown as 87.5.
				GUI.Label(new Rect(545, 400, 60, 20), (itsLongScore / 10).ToString() + "." + (itsLongScore % 10).ToString("D1"), itsScoreStyle);
			}
			else
			{
				if (itsScoreFlag)
				{
					// This shows only between rounds, once StopGame has set itsScoreFlag.
					GUI.Label(new Rect(120, 430, 400, 40), "直前の成績は " + (itsLongScore / 10).ToString() + "." + (itsLongScore % 10).ToString("D1") + " 点", itsResultStyle);
				}
			}
		}
	}
	
	public virtual void StartGame()
	{
		itsShortScore = 1000;
		itsLongScore = 1000;
		Vector3 shortPosition = itsDisplayShortTransform.localPosition;
		shortPosition.y = itsShortScore * 0.003f;
		itsDisplayShortTransform.localPosition = shortPosition;
		Vector3 longPosition = itsDisplayLongTransform.localPosition;
		longPosition.y = itsLongScore * 0.003f;
		itsDisplayLongTransform.localPosition = longPosition;
		itsActiveFlag = true;
		itsDisplayShortRenderer.enabled = true;
		itsDisplayLongRenderer.enabled = true;
		itsDisplayBottomRenderer.enabled = true;
	}
	
	public virtual void StopGame()
	{
		itsDisplayShortRenderer.enabled = false;
		itsDisplayLongRenderer.enabled = false;
		itsDisplayBottomRenderer.enabled = false;
		itsActiveFlag = false;
		itsScoreFlag = true;
	}
	
	public virtual void StartTimer()
	{
		itsStartTime = Time.time;
		itsShortScore = 1000;
		Vector3 shortPosition = itsDisplayShortTransform.localPosition;
		shortPosition.y = itsShortScore * 0.003f;
		itsDisplayShortTransform.localPosition = shortPosition;
		itsTimerFlag = true;
	}
	
	public virtual void StopTimer()
	{
		itsTimerFlag = false;
	}
	
	public virtual void OpenScore()
	{
		itsOpenFlag = true;
	}
	
	public virtual void CloseScore()
	{
		itsOpenFlag = false;
	}
	
	public virtual void ChangeGuiMatrix(Matrix4x4 theGuiMatrix)
	{
		itsGuiMatrix = theGuiMatrix;
	}
	
	public virtual void Main()
	{
	}
}
