/*
 * Keeps the master volume as an integer position from 0 to 1000. When a prefs key is set, the
 * position is loaded from PlayerPrefs on Awake and SavePrefs writes it back. It is applied to
 * AudioListener.volume on a logarithmic curve, and LinearToPosition is the inverse of that curve.
 */
using UnityEngine;
using System;

[Serializable]
public class AudioVolumeManager : MonoBehaviour
{
	public string itsPrefsKey;
	public int itsDefaultPosition;
	private int itsCurrentPosition;
	
	public virtual void Awake()
	{
		if (0 < itsPrefsKey.Length)
		{
			itsCurrentPosition = Mathf.Clamp(PlayerPrefs.GetInt(itsPrefsKey, itsDefaultPosition), 0, 1000);
		}
		else
		{
			itsCurrentPosition = Mathf.Clamp(itsDefaultPosition, 0, 1000);
		}
		SetAudioVolume(itsCurrentPosition);
	}
	
	public virtual void SetVolumePosition(int thePosition)
	{
		itsCurrentPosition = Mathf.Clamp(thePosition, 0, 1000);
		SetAudioVolume(itsCurrentPosition);
	}
	
	public virtual int LinearToPosition(float theLinearPosition)
	{
		return Mathf.RoundToInt(Mathf.Log(theLinearPosition * 100 + 1, 101) * 1000);
	}
	
	public virtual int RefVolumePosition()
	{
		return itsCurrentPosition;
	}
	
	public virtual void SavePrefs()
	{
		if (0 < itsPrefsKey.Length)
		{
			PlayerPrefs.SetInt(itsPrefsKey, itsCurrentPosition);
		}
	}
	
	private void SetAudioVolume(int thePosition)
	{
		// Position 500 gives (101^0.5 − 1) / 100 ≈ 0.09, so the slider's middle is quiet, while 0
		// and 1000 map to exactly 0 and 1.
		AudioListener.volume = Mathf.Clamp01((Mathf.Pow(101, thePosition * 0.001f) - 1) / 100);
	}
	
	public virtual void Main()
	{
	}
}
