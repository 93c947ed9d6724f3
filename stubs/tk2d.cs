// Stand-in for 2D Toolkit (tk2d), which can't be had here: its sprites, text and animator keep
// what the game sets on them, so that the start can show it. Nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = new Color(1f, 1f, 1f, 1f);
	public string spriteName;

	public void SetSprite(string newName)
	{
		spriteName = newName;
	}
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public string defaultClip;
	public string playing;

	public void Play()
	{
		Play(defaultClip);
	}

	public void Play(string name)
	{
		playing = name;
	}

	public void Stop()
	{
		playing = null;
	}
}
