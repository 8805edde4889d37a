/*
 * Grows the attached object to 110% in x and y while it is pressed and eases it back to the size
 * captured in Start otherwise. Releasing the press hides level select, sets the menu screen to
 * "MENU" and asks the menu controller to update.
 */
using UnityEngine;

public class BackButtonMenu : MonoBehaviour {

	private bool mouseDown;
	private Vector3 scaleSize;
	private Vector3 normalScale;

	// Use this for initialization
	void Start () {
		scaleSize = new Vector3(transform.localScale.x*1.1f, transform.localScale.y*1.1f, transform.localScale.z);
		normalScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
	}
	
	// Update is called once per frame
	void Update () {
		if (mouseDown) {
			// The lerp factor of 6 times the smoothed frame time closes about a tenth of the
			// remaining gap per frame at 60 fps, since 6/60 = 0.1.
			transform.localScale = Vector3.Lerp(transform.localScale, scaleSize, 6*Time.smoothDeltaTime);
		} else if (mouseDown == false) {
			transform.localScale = Vector3.Lerp(transform.localScale, normalScale, 6*Time.smoothDeltaTime);
		}
	}

	void OnMouseDown(){
		mouseDown = true;
	}

	void OnMouseUp(){
		mouseDown = false;
        LevelSelect.instance.isVisible = false;
        MainMenuController.At_Screen = "MENU";
        MainMenuController.instance.UpdateScreen();
	}

}
