/*
 * Runs the map scene: it builds the current world if needed, places the player's character, shop
 * and camera, and then turns taps into actions. Update sends UI hits (menu, focus buttons) and
 * game-world hits (field, character, mission paths) to flag placement, camera snaps or mission
 * dialogs. The isDialog flag, set by StopInputOthers and cleared by AllowInputOthers, is shared
 * with the camera and shop so that all of them ignore input while a menu, tutorial or dialog runs.
 * StartMap must run first, because scrMyChar is only assigned in StartMapProcess.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Map : MonoBehaviour
{
		[HideInInspector]
		public string NextMissionFocus;

		bool isDialog;
		MapMyChar scrMyChar;

		void Update ()
		{
				// While isDialog is true every tap and the Android back key are ignored.
				if (isDialog)
						return;

				if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape))
						OpenMyCharMenu ();

				// UI hits are checked first, and game-world hits are only looked at when no UI
				// collider was hit.
				if (input.isTap && input.FirstHit) {
						switch (input.FirstHit.collider.name) {
						case "MyCharMenu":
								OpenMyCharMenu ();
								break;
						case "MyCharFocus":
								transform.root.FindChild ("GameCameraPos").GetComponent<GameCameraMap> ().StartSnapMyChar ();
								break;
						case "NextMissionFocus":
				
								string name = "World/" + main.CurrentWorld.ToString () + "/" + NextMissionFocus;
								Debug.Log ("nextName : " + name);
								Vector3 pos = transform.FindChild (name).position;
								transform.root.FindChild ("GameCameraPos").GetComponent<GameCameraMap> ().StartSnap (pos);
								break;

						}
		
				} else if (input.isTap && input.FirstHitGame) {
						switch (input.FirstHitGame.collider.name) {
						case "Field":
								PutFlag ();
								break;

						case "MyChar":
						//アライバルならダイアログ出す
								if (scrMyChar.IsArrived () && scrMyChar.ArrivedTarget && scrMyChar.ArrivedTarget.tag == "Mission") {
										if (scrMyChar.ArrivedTarget.GetComponent<MapPath> ().canEnterMission ())
												scrMyChar.PrepareDialog (scrMyChar.ArrivedTarget);

								} else {
										transform.root.FindChild ("GameCameraPos").GetComponent<GameCameraMap> ().StartSnapMyChar ();
								}
								break;
						}

						//マップパスだった時の処理
						if (input.FirstHitGame.collider.tag == "Mission") {

										// This check runs after the switch for any Mission-tagged
										// collider; tapping the mission the character stands on
										// opens its dialog, and any other mission becomes the new
										// destination.
										if (input.FirstHitGame.collider.gameObject == scrMyChar.ArrivedTarget) {//アライバルかつ同じならダイアログ出す
												if (scrMyChar.ArrivedTarget.GetComponent<MapPath> ().canEnterMission ())
														scrMyChar.PrepareDialog (scrMyChar.ArrivedTarget);
										} else {//アライバルだけど違うところ押したら
												PutFlag (input.FirstHitGame.collider.gameObject);
										}

								}
						}
				}

		void OpenMyCharMenu ()
		{
				// Input is blocked before the menu starts, and the coroutine unblocks it once the
				// menu reports it has finished.
				StopInputOthers ();
				transform.root.FindChild ("UICameraPos/UI/Map/MenuList").GetComponent<MyCharMenu> ().StartMyCharMenu ();
				StartCoroutine (WaitForMyCharMenuFinish ());
		}

		public int GetMissionNum ()
		{
				int missionNum = transform.FindChild ("World/" + main.CurrentWorld.ToString ()).GetComponent<WorldBase> ().MissionNum;
				// For example, a world whose MissionNum is 7 yields 5 playable missions once start
				// and goal are removed.
				return missionNum - 2; //start/goal分引く
		}

		public void SetNextFocusMission ()
		{
				int missionNum = GetMissionNum ();
				NextMissionFocus = "Goal";
				// Only the newest unlocked world can have an uncleared mission to focus; older
				// worlds always focus "Goal". For example, ClearMission {true, true, false} gives
				// "3".
				if (main.CurrentWorld == main.UnlockedWorld) {
						for (int num = 0; num < missionNum; num++) {
								if (!main.ClearMission [num]) {
										NextMissionFocus = (num + 1).ToString ();
										break;
								}
						}
				}
				Debug.Log ("next focus : [" + NextMissionFocus + "] missionNum:" + missionNum);
		}

		//未クリアな最初の、一個前。
		public int ClearMissionNum ()
		{
				int missionNum = GetMissionNum ();
				for (int i = 0; i < missionNum; i++) {
						// If mission 0 is uncleared this returns -1; if all five of five missions
						// are cleared it returns 4.
						if (!main.ClearMission [i])
								return i - 1;
				}
		
				//ここまできたら完全クリア
				return missionNum - 1;
		}

		public void StopInputOthers ()
		{
				isDialog = true;
				// This also stops the character, but AllowInputOthers does not restart it.
				scrMyChar.StopMoving ();
				transform.root.FindChild ("GameCameraPos").GetComponent<GameCameraMap> ().isDialog = true;
				transform.FindChild ("Shop").GetComponent<Shop> ().isDialog = true;
				transform.root.FindChild ("UICameraPos/UI/Map/Zoom").gameObject.SetActive (false); 

		}

		public void AllowInputOthers ()
		{
				isDialog = false;
				transform.root.FindChild ("GameCameraPos").GetComponent<GameCameraMap> ().isDialog = false;
				transform.FindChild ("Shop").GetComponent<Shop> ().isDialog = false;
				transform.root.FindChild ("UICameraPos/UI/Map/Zoom").gameObject.SetActive (true); 
		}

		IEnumerator WaitForMyCharMenuFinish ()
		{
				MyCharMenu menu = transform.root.FindChild ("UICameraPos/UI/Map/MenuList").GetComponent<MyCharMenu> ();
				// Polls once per frame until the menu clears its processing flag.
				while (menu.isMyCharMenuProcessing)
						yield return null;
		
				transform.root.FindChild ("UICameraPos/UI/Map/Menu/MyCharMenu").GetComponent<Animator> ().SetBool ("Open", false);
				AllowInputOthers ();
				// Any Welcome panel is destroyed the first time the menu closes.
				if (transform.root.FindChild ("UICameraPos/UI/Map/Welcome")) {
						Destroy (transform.root.FindChild ("UICameraPos/UI/Map/Welcome").gameObject);
				}
		}

		void PutFlag ()
		{
				PutFlag (transform.root.FindChild ("GameCameraPos/GameCamera").camera.ScreenToWorldPoint (input.CurrentPos));
				// DestTarget is cleared after the Vector3 overload runs, so a flag on open field
				// has no target object.
				scrMyChar.DestTarget = null;
		}

		public void PutFlag (GameObject g)
		{
				// The target is stored before the flag moves, so a later tap on this mission can
				// match ArrivedTarget.
				scrMyChar.DestTarget = g;
				float height = g.transform.FindChild ("Icon").GetComponent<SpriteRenderer> ().sprite.rect.height;
				// Pixels are converted to units at 0.01 each and halved to reach the sprite's
				// bottom edge. For example, a 64 px icon at scale 1 puts the flag 0.32 units below
				// the origin.
				height *= 0.01f / 2; //0.01=1unit 1unit 1/2が下なので。

				height *= g.transform.localScale.y;
				Vector3 missionPos = g.transform.position; //原点取る
				missionPos.y -= height;
				PutFlag (missionPos);

		}

		void PutFlag (Vector3 missionPos)
		{
				Transform fPos = transform.FindChild ("Flag");
				fPos.gameObject.SetActive (true);
				// Keeps the flag's own depth so that only x and y follow the tap or mission.
				missionPos.z = fPos.position.z; //z
				fPos.position = missionPos; //target
				scrMyChar.SetDestination (fPos.position);
		}

		public void StartMap ()
		{
				StartMap (MYCHAR_START_POS.STAY, false);
		}

		public void StartMap (MYCHAR_START_POS StartPos, bool withoutWorldGenerating)
		{
				main.Scene = SCENE_ID.MAP;

				gameObject.SetActive (true);
				transform.root.FindChild ("ITEM").gameObject.SetActive (false);
				transform.root.FindChild ("Game").gameObject.SetActive (true);
				// Map and Event are passed as the child names for the Game object.
				transform.root.GetComponent<Utility> ().SetActiveInChildren (transform.root.FindChild ("Game"), new string[] {"Map", "Event"});

				StartCoroutine (StartMapProcess (StartPos, withoutWorldGenerating));
		}

		IEnumerator StartMapProcess (MYCHAR_START_POS StartPos, bool withoutWorldGenerating)
		{
				//広告消す
				transform.root.FindChild ("UICameraPos/AdStir").GetComponent<GMAdStir> ().HideIcon ();
				//メニュー消す
				transform.root.FindChild ("Menu").gameObject.SetActive (false);
				transform.root.FindChild ("UICameraPos/UI/Tray").gameObject.SetActive (false);

				//Map生成
				if (!withoutWorldGenerating) {
						GameObject Generator = transform.root.FindChild ("UICameraPos/UI/WorldMap").gameObject;
						Generator.SetActive (true);
						Generator.GetComponent<WorldMap> ().GenerateWorldMapPageByWorld (main.CurrentWorld);
						GenerateWorldMap scrGenerator = Generator.GetComponent<GenerateWorldMap> ();
						scrGenerator.unuseFade = true;
						// Waits each frame for the world-map generator to finish; only its climate
						// is then used to build the world.
						while (scrGenerator.isGenerating)
								yield return null;
						Generator.SetActive (false);
						yield return StartCoroutine (GenerateWorld (main.CurrentWorld.ToString (), scrGenerator.CurrentClimate));
				}

				Debug.Log ("map StartMapProcess  world: " + main.CurrentWorld);
				RefreshMissionLockIcon ();

				//マイキャラ
				transform.FindChild ("MyChar").gameObject.SetActive (true);
				// scrMyChar is looked up here once and reused on every later start.
				if (!scrMyChar)
						scrMyChar = transform.FindChild ("MyChar").GetComponent<MapMyChar> ();
				scrMyChar.StartMapMyChar (StartPos);
				//ショップ
				transform.FindChild ("Shop").GetComponent<Shop> ().StartMapShop ();

				//カメラ
				transform.root.FindChild ("GameCameraPos").GetComponent<GameCameraMap> ().StartGameCameraMap ();


				if (!transform.root.GetComponent<main> ().isTutorialDone) {
						StopInputOthers ();
						MapTutorial scrTuto = GetComponent<MapTutorial> ();
						// The tutorial is awaited, but the extra message is started without
						// waiting, so input is allowed again during its 6-second delay.
						yield return StartCoroutine (scrTuto.TutorialProcess ());
						StartCoroutine (TutorialAdditionalMessage ());
				}
				AllowInputOthers ();
				//残りミッション数分実績確認
				transform.root.FindChild ("Menu/Achieve").GetComponent<Achieve> ().CheckAchieveUnlockWorld ();
				//FocusNextEvent
				SetNextFocusMission ();

				// Fades the foreground to transparent over one second to reveal the map.
				transform.root.FindChild ("UICameraPos/Fade").GetComponent<fade> ().StartFade (new Color (0, 0, 0, 0), 1f, FADE_TYPE.FOREGROUND);

				//マップイベントが必要か判断する
				transform.root.FindChild ("Game/Event").GetComponent<MapEvent> ().CheckMapEvent ();
		}

		IEnumerator TutorialAdditionalMessage ()
		{
				// After 6 seconds input is blocked again while the extra tutorial message plays.
				yield return new WaitForSeconds (6);
				StopInputOthers ();
				MapTutorial scrTuto = GetComponent<MapTutorial> ();
				yield return StartCoroutine (scrTuto.AdditionalMessage ());
				AllowInputOthers ();
		}

		public IEnumerator GenerateWorld (string worldNum, CLIMATE_TYPE clm)
		{
				// worldNum is passed in the name list to DestroyFolder for the World folder.
				transform.root.GetComponent<Utility> ().DestroyFolder (transform.root.FindChild ("Game/Map/World"), new string[] {worldNum});

				//衝突する可能性はここ。まだ自分生まれてるのに再度生成しようとしてしまう。
				//指定のでちゃんと生成されたかチェック

				if (!transform.root.FindChild ("Game/Map/World/" + worldNum)) {
						Debug.Log ("world new : " + worldNum);
						GameObject g = (GameObject)Instantiate (Resources.Load ("Game/Map/World/WorldTemplate"));
						g.name = worldNum;
						// Parenting under World gives the new object the path the wait loop below
						// searches for.
						g.transform.parent = transform.FindChild ("World"); //!!消さないように
						g.GetComponent<World> ().StartWorld (g.transform.FindChild ("MapObj"), clm);//生成処理
			
						//本当にできるまで次いけねぇずんだん。
						while (!transform.root.FindChild ("Game/Map/World/" + worldNum)) {
								Debug.Log ("wait for generate world : " + worldNum);
								// Checks again every frame-length interval until the world can be
								// found by its path.
								yield return new WaitForSeconds (Time.deltaTime);
						}

				}
		}

		public void RefreshMissionLockIcon ()
		{
				GameObject[] Mission = transform.root.FindChild ("Game/Map/World/" + main.CurrentWorld.ToString ()).GetComponent<WorldBase> ().MissionObj;
				for (int i = 0; i < Mission.Length; i++) {
						// Empty slots in MissionObj are skipped.
						if (Mission [i])
								Mission [i].GetComponent<MapPath> ().CheckLockIcon ();
				}
		}

		public void MapEnd ()
		{
				// isDialog is cleared here, so the next StartMap begins with input not blocked.
				isDialog = false;
				transform.root.FindChild ("UICameraPos/UI/Map/MenuList").gameObject.SetActive (false);
				scrMyChar.StopMoving ();
		}

}
