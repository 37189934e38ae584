/*
 * Clicking deactivates the object named LimitDialog, found by name.
 */
using UnityEngine;

public class LimitedDialog : MonoBehaviour {

	void OnMouseDown () {

		GameObject.Find ("LimitDialog").gameObject.SetActive (false);
	
	}

}
