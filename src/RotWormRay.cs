/*
 * Snaps the object to transparent and fades it in over 0.5 s while its scale punches in a loop. It
 * then destroys itself after 2.1 s of smoothed frame time.
 */
using UnityEngine;

public class RotWormRay : MonoBehaviour {
	private float timer = 2.1f;
	// Use this for initialization
	void Start () {
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "time", 0));
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 1, "time", 0.5, "easetype", iTween.EaseType.easeInOutQuint));
		iTween.PunchScale (gameObject, iTween.Hash("amount", new Vector3(1f, 1f,0f), "time", 0.4, "looptype", "loop" ,"easetype", iTween.EaseType.easeInOutExpo));
	}
	
	// Update is called once per frame
	void Update () {
		timer -= Time.smoothDeltaTime;
		if (timer <= 0) {
			Destroy(gameObject);
		}
	}
}
