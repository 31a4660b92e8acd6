// Stand-in for iTween: MoveFrom only, a straight move back over the time given.
using System.Collections;
using UnityEngine;

public class iTween {
	public static void MoveFrom (GameObject target, Vector3 position, float time) {
		Engine.Run(Move(target.transform, position, target.transform.localPosition, time));
	}

	static IEnumerator Move (Transform t, Vector3 from, Vector3 to, float time) {
		for (float k = 0; k < 1; k += Time.deltaTime / time) {
			t.localPosition = new Vector3(from.x + (to.x - from.x) * k, from.y + (to.y - from.y) * k, from.z + (to.z - from.z) * k);
			yield return null;
		}
		t.localPosition = to;
	}
}
