/*
 * Shows the character menu and enables the world map and treasure entries only when more than one
 * world is unlocked. It then runs a coroutine that waits for input. A tap hides the menu, runs the
 * tapped entry's coroutine and waits for it to finish. The menu then ends, even if the tap hit
 * nothing. On Android the back key ends the menu directly. Ending clears isMyCharMenuProcessing,
 * restarts the map character in place, saves if a save was reserved, and hides this object.
 * ToTitle asks for confirmation through a dialog and, on OK, fades out to the title screen.
 */
using UnityEngine;
using System.Collections;

public class MyCharMenu : MonoBehaviour
{
	// public properties:

	[HideInInspector]
	public bool isMyCharMenuProcessing;

	// public functions:

	public void StartMyCharMenu()
	{
		//------------------------
		// init.
		//------------------------
		gameObject.SetActive(true);

		//------------------------
		// All activated.
		//------------------------
		transform.root.GetComponent<Utility>().SetActiveInChildren(transform, null, true);

		// Locked entries get their colliders disabled so taps cannot hit them, and their Hatena
		// child is shown.
		if(main.UnlockedWorld > 1) {
			transform.FindChild("WorldMap").GetComponent<BoxCollider2D>().enabled = true;
			transform.FindChild("WorldMap/Hatena").gameObject.SetActive(false);
			transform.FindChild("Treasure").GetComponent<BoxCollider2D>().enabled = true;
			transform.FindChild("Treasure/Hatena").gameObject.SetActive(false);
		} else {
			transform.FindChild("WorldMap").GetComponent<BoxCollider2D>().enabled = false;
			transform.FindChild("WorldMap/Hatena").gameObject.SetActive(true);
			transform.FindChild("Treasure").GetComponent<BoxCollider2D>().enabled = false;
			transform.FindChild("Treasure/Hatena").gameObject.SetActive(true);
		}

		transform.parent.FindChild("Menu/MyCharMenu").GetComponent<Animator>().SetBool("Open", true);
		isMyCharMenuProcessing = true;

		StartCoroutine(MyCharMenuProcess());
		transform.root.FindChild("Game/Map").GetComponent<Map>().StopInputOthers();
	}

	// private functions:

	IEnumerator MyCharMenuProcess()
	{
		// The do-while waits at least one frame and then until the opening tap is released, so
		// that tap cannot select an entry.
		do { yield return null; } while(input.isTap);

		while(true) {
			// back key (Android)
			if((Application.platform == RuntimePlatform.Android) && Input.GetKeyDown(KeyCode.Escape)) {
				break;

			} else if(input.isTap) {
				if(input.FirstHit) {
					MyCharMenuOff();
					switch(input.FirstHit.collider.name) {
					case "SkillSet":
						yield return StartCoroutine(transform.root.FindChild("UICameraPos/UI/SetSkill").GetComponent<SetSkill>().SetSkillProcess());
						break;
					case "AttackList":
						yield return StartCoroutine(transform.root.FindChild("UICameraPos/UI/AttackList").GetComponent<AttackList>().AttackListProcess());
						break;
					case "WorldMap":
						yield return StartCoroutine(transform.root.FindChild("UICameraPos/UI/WorldMap").GetComponent<WorldMap>().WorldMapProcess());
						break;
					case "Treasure":
						yield return StartCoroutine(transform.root.FindChild("UICameraPos/UI/Treasure").GetComponent<Treasure>().TreasureListProcess());
						break;
					case "Achieve":
						Achieve scrAchi = transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>();
						scrAchi.StartAchieve(false);
						while(scrAchi.isAchieveProcess) { yield return null; }
						break;
					case "ToTitle":
						yield return StartCoroutine(WaitForDialog());
						break;
					}
				}
				// The loop exits after any tap, even one that hit nothing, so the menu closes in
				// every tap case.
				break;
			}
			yield return null;
		}
		EndMyCharMenu();
	}

	IEnumerator WaitForDialog()
	{
		transform.FindChild("ToTitle").gameObject.SetActive(true);
		transform.FindChild("ToTitle/ToTitle").gameObject.SetActive(false);
		GameObject diag = transform.FindChild("ToTitle/Dialog").gameObject;
		diag.SetActive(true);
		dialog scrDiag = diag.GetComponent<dialog>();
		scrDiag.StartDialog();

		// dim up.
		transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0.4f, 0.7f, 1.0f, 0.8f), 0.2f, FADE_TYPE.DIALOG_BG);

		// The dialog status is polled each frame until it leaves RUN. OK then leads to the title,
		// and any other result returns to the menu's ending.
		while(scrDiag.stat == DIALOG_STATUS.RUN) { yield return null; }

		// dim out.
		transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0f, 0f, 0f, 0f), 0.2f, FADE_TYPE.DIALOG_BG);

		transform.FindChild("ToTitle/ToTitle").gameObject.SetActive(true);

		// With ReserveSave set, EndMyCharMenu writes the save before the one-second fade to black
		// finishes and the title starts.
		if(scrDiag.stat == DIALOG_STATUS.OK) {
			// Fin MyCharMenu
			// go Title.

			// save file.
			main.ReserveSave = true;

			transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0f, 0f, 0f, 1f), 1f, FADE_TYPE.FOREGROUND);
			yield return new WaitForSeconds(1f);
			EndMyCharMenu();
			transform.root.FindChild("Menu/Title").GetComponent<Title>().StartTitle();
		}
		// Waiting for the release keeps the confirming tap from reaching whatever runs next.
		while(input.isTap) { yield return null; }

	}

	public void MyCharMenuOff()
	{
		// This turns off this menu's children and the sibling Menu object together. MyCharMenuOn
		// turns the same two back on.
		transform.root.GetComponent<Utility>().SetActiveInChildren(transform, null, false);
		transform.parent.FindChild("Menu").gameObject.SetActive(false);
	}

	public void MyCharMenuOn()
	{
		transform.root.GetComponent<Utility>().SetActiveInChildren(transform, null, true);
		transform.parent.FindChild("Menu").gameObject.SetActive(true);
	}

	void EndMyCharMenu()
	{
		isMyCharMenuProcessing = false;
		// STAY restarts the map character at its current position.
		transform.root.FindChild("Game/Map/MyChar").GetComponent<MapMyChar>().StartMapMyChar(MYCHAR_START_POS.STAY);

		if(main.ReserveSave) {
			transform.root.GetComponent<save>().SaveData();
		}

		gameObject.SetActive(false);
	}
}
