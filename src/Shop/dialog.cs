/*
 * Shows a two-button dialog and reports the choice through stat. StartDialog activates it with
 * stat at RUN. A tap whose first hit is a collider directly under this object, named OK or Cancel,
 * runs the overridable EndDialog, which by default sets stat and hides the object.
 */
using UnityEngine;
using System.Collections;

public enum DIALOG_STATUS : int {
	RUN,
	OK,
	CANCEL,
	WAITING_INPUT
}

// OK / Cancel dialog: stat is RUN until one of its buttons is tapped
public class dialog : MonoBehaviour {
	[HideInInspector] public DIALOG_STATUS stat;
	bool isEnding;

	public void StartDialog() {
		gameObject.SetActive(true);
		stat = DIALOG_STATUS.RUN;
		isEnding = false;
	}

	void Update() {
		if(isEnding || (stat != DIALOG_STATUS.RUN && stat != DIALOG_STATUS.WAITING_INPUT)) return;
		if(input.isTap && input.FirstHit && input.FirstHit.collider.transform.parent == transform) {
			switch(input.FirstHit.collider.name) {
			case "OK":
				StartCoroutine(Ending(DIALOG_STATUS.OK));
				break;
			case "Cancel":
				StartCoroutine(Ending(DIALOG_STATUS.CANCEL));
				break;
			}
		}
	}

	IEnumerator Ending(DIALOG_STATUS s) {
		isEnding = true;
		// stat stays RUN during the ending, so anything polling for OK or CANCEL waits until
		// EndDialog sets it.
		stat = DIALOG_STATUS.RUN;
		yield return StartCoroutine(EndDialog(s));
		isEnding = false;
	}

	protected virtual IEnumerator EndDialog(DIALOG_STATUS s) {
		stat = s;
		gameObject.SetActive(false);
		yield break;
	}
}
