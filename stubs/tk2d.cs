// Stand-in for 2D Toolkit (tk2d): only what the scripts call.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour {
	public event Action OnClick;

	// A click the host fires; a disabled item takes none
	public void Click () {
		if (enabled)
			OnClick?.Invoke();
	}
}

public class tk2dSprite : MonoBehaviour {
	public int spriteId;
	public string[] spriteNames; // the sprite collection's names, set by the scene

	public int GetSpriteIdByName (string name) => Array.IndexOf(spriteNames, name);
}

public class tk2dSpriteAnimator : MonoBehaviour {
	public string playing;

	public void Play (string clip) { playing = clip; }
}
