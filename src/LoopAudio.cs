/*
 * Plays this GameObject's AudioSource with fades, driven by a phase: 0 stopped, 1 fading in, 2 at
 * full volume, 3 fading out. PlayAudio and StopAudio only change the phase and the fade speed. A
 * single PlaySequence coroutine applies them each frame and stops the source when the fade-out
 * reaches zero.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class LoopAudio : MonoBehaviour
{
	private AudioSource itsAudioSource;
	private float itsBaseVolume;
	private float itsVolumeRate;
	private float itsVolumeSpeed;
	private int itsPhase;
	private bool isActive;
	
	public virtual void Start()
	{
		itsAudioSource = audio;
		itsBaseVolume = itsAudioSource.volume;
		itsPhase = 0;
	}
	
	public virtual void PlayAudio(float theDelay)
	{
		if (itsPhase == 0)
		{
			if (0 < theDelay)
			{
				itsPhase = 1;
				itsVolumeRate = 0;
				// A delay of 0.1 seconds gives a speed of 10, so the volume rate goes from 0 to 1
				// in about 0.1 seconds.
				itsVolumeSpeed = 1 / theDelay;
			}
			else
			{
				itsPhase = 2;
				itsVolumeRate = 1;
			}
			itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
			StartCoroutine(PlaySequence());
		}
		else
		{
			// Calling during a fade-out reverses it from the current rate instead of restarting
			// the clip. In phases 1 and 2 the call does nothing.
			if (itsPhase == 3)
			{
				if (0 < theDelay)
				{
					itsPhase = 1;
					itsVolumeSpeed = 1 / theDelay;
				}
				else
				{
					itsPhase = 2;
					itsVolumeRate = 1;
					itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
				}
			}
		}
	}
	
	public virtual void StopAudio(float theDelay)
	{
		if (itsPhase == 2 || itsPhase == 1)
		{
			itsPhase = 3;
			if (0 < theDelay)
			{
				itsVolumeSpeed = 1 / theDelay;
			}
			else
			{
				itsVolumeRate = 0;
				// With no delay the rate is already 0, so the coroutine's next step ends playback
				// and returns to phase 0.
				itsVolumeSpeed = 1;
			}
		}
	}
	
	private IEnumerator PlaySequence()
	{
		itsAudioSource.Play();
		isActive = true;
		while (isActive)
		{
			switch (itsPhase)
			{
			case 1:
				itsVolumeRate += (itsVolumeSpeed * Time.deltaTime);
				if (1 < itsVolumeRate)
				{
					itsVolumeRate = 1;
					itsPhase = 2;
				}
				itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
				break;
			case 3:
				itsVolumeRate -= (itsVolumeSpeed * Time.deltaTime);
				if (itsVolumeRate < 0)
				{
					itsVolumeRate = 0;
					isActive = false;
				}
				itsAudioSource.volume = itsBaseVolume * itsVolumeRate;
				break;
			}
			if (isActive)
			{
				yield return null;
			}
		}
		itsAudioSource.Stop();
		itsPhase = 0;
	}
	
	public virtual void Main()
	{
	}
}
