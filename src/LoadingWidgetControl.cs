/*
 * Plays the "Dot" animation and scrolls the snow object right at 2 units per second. Once x passes
 * 1.7, it jumps back to -1.7, which loops it across the screen.
 */
using UnityEngine;

public class LoadingWidgetControl : MonoBehaviour {

	public tk2dSpriteAnimator animation1;
	
	public GameObject snow;
	
	// Use this for initialization
	void Start () {
		
		
		animation1.Play("Dot");
	}
	
	// Update is called once per frame
	void Update () {
		if (snow.transform.localPosition.x > 1.7f) {
			snow.transform.localPosition = new Vector3(-1.7f, snow.transform.localPosition.y, snow.transform.localPosition.z);
		} else {
			snow.transform.localPosition = new Vector3(snow.transform.localPosition.x + 2.0f * Time.deltaTime, snow.transform.localPosition.y, snow.transform.localPosition.z);
		}
		
	}
}
