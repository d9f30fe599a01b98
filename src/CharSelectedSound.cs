/*
 * Plays the names in soundNames in turn, each prefixed with "ef_role_". This happens on each
 * CButton click, and once at startup when charId is 1. The static lastSound is shared across
 * instances, so any new sound, or any instance being destroyed, stops the sound last started.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharSelectedSound : MonoBehaviour
{
	/// <summary>
	/// 按顺序播放主角音效：id
	/// </summary>
	public List<string> soundNames;
	public int charId = 1;
	private int soundId = 0;
	static string lastSound;

    void Awake()
	{
		Scheduler.Call(
		    delegate()
		    {
				if (charId == 1) {
					PlaySound();
				}
				CButton button = gameObject.GetComponent<CButton>();
				if (button != null) {
					button.ClickHandler += HandleBtnObClickHandler;
				}
			}
		);         
    }
	
	void HandleBtnObClickHandler (GameObject sender)
	{
		// Clicks are ignored while GrayCtr reports the parent as gray.
		if (GrayCtr.IsGray(transform.parent.gameObject))
		{
			return;
		}
		PlaySound();
	}

	void OnDestroy()
    {
		Scheduler.Call(
		    delegate()
		    {
				if( !String.IsNullOrEmpty(lastSound))
				{
					SoundPlay.Stop(lastSound, false);
				}
			}
		);         
    }

	void PlaySound()
	{
		// Wraps to the first name after the last. An empty name returns early without advancing
		// soundId.
		if (soundId >= soundNames.Count)
		{
			soundId = 0;
		}
		String name = soundNames[soundId];
		if (String.IsNullOrEmpty(name))
		{
			return;
		}
		name = "ef_role_" + name;
		
		if( !String.IsNullOrEmpty(lastSound))
		{
			SoundPlay.Stop(lastSound, false);
		}
		lastSound = name;
		SoundPlay.Play( name, false, false);

		soundId++;
	}
}
