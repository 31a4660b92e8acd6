// Stand-in for NGUI: only what houseadnew calls. Nothing is drawn.
using UnityEngine;

public class UIButtonColor : MonoBehaviour { }

public class UIButton : UIButtonColor { }

public class EventDelegate { }

public class UITexture : MonoBehaviour {
	public Texture mainTexture;
	public int depth;

	public void Update () { }
}
