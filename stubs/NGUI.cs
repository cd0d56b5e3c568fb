// Stand-in for NGUI's widgets, which no registry serves: the members that the game's scripts call.
// Nothing is drawn; PlaySound prints the clip's name in place of the speaker.
using System;
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color = new Color(1, 1, 1, 1);
	public float fillAmount = 1f;
}

public class UILabel : MonoBehaviour
{
	string mText = "";

	// Empty, never null, as a label shows it.
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UISpriteAnimation : MonoBehaviour
{
	// Rewinds the frames to the first; nothing is drawn here, so there are none to rewind.
	public void Reset()
	{
	}
}

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static void PlaySound(AudioClip clip)
	{
		if (clip && soundVolume > 0.01f) Console.WriteLine("sound: " + clip.name);
	}
}
