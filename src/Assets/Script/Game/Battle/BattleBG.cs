/*
 * Scrolls a tiled battle background with a faster foreground layer after a win, then moves on to
 * the next battle or to the area-clear sequence. SetupBG must run first: it creates the six tiles
 * and the foreground and caches the Battle and player Animator that the later steps use.
 * StartScroll runs ScrollProcess, which either scrolls and hands off to the next battle scene or,
 * once the boss area is cleared, goes through Clear and CheckJijoEvent. CheckBattleEvent must be
 * called before that point to reserve the world's event prefab, and CheckJijoEvent plays it and
 * waits on waitingBattleEvent before showing the result.
 */
using UnityEngine;
using System.Collections;

public class BattleBG : MonoBehaviour {

	/// <summary>
	/// Six tiles spaced 0.25 apart span 1.5 units, the same as the wrap jump from -0.75 to 0.75 in
	/// ScrollProcess, so a wrapped tile lands back at the end of the row.
	/// </summary>
	GameObject[] BG = new GameObject[6];
	GameObject FG;
	/// <summary>
	/// Background movement per frame in local units; the foreground moves 1.8 times this. Scrolling
	/// is counted in frames, so its duration depends on frame rate.
	/// </summary>
	float Speed = 0.004f;
	Animator MyAnim;
	Battle scrBtl;		// 外部参照 BattleController
	[HideInInspector] public bool waitingBattleEvent;		// チュートリアル証等からイベントをコールフラグ

	GameObject ReserveBattleEvent;

	public void SetupBG(string bgName){
		if( !scrBtl )
			scrBtl = transform.root.FindChild("Game/Battle").GetComponent<Battle>();
		MyAnim = transform.parent.FindChild("MyChar/1").GetComponent<Animator>();

		// 背景の生成
		for( int i = 0; i < BG.Length; i++ ){
			BG[i] = (GameObject)Instantiate(Resources.Load("Game/Battle/BG/" + bgName));
			BG[i].name = bgName + i.ToString();
			BG[i].transform.parent = transform;
			// Starting x values run -0.5, -0.25, 0, 0.25, 0.5 and 0.75.
			BG[i].transform.localPosition = new Vector3( i * 0.25f - 0.5f, 0, 0 );
		}

		// 全面の生成
		string fgName = "F" + bgName.Substring(1);
		FG = (GameObject)Instantiate(Resources.Load("Game/Battle/BG/" + fgName));
		FG.name = fgName;
		// The local position is read before reparenting and written back after it, because setting
		// the parent keeps the world position; this keeps the prefab's own y and z as offsets
		// here, and only x is forced to 1.35.
		Vector3 pos = FG.transform.localPosition;
		FG.transform.parent = transform;
		pos.x = 1.35f;
		FG.transform.localPosition = pos;

	}

	public void StartScroll(){
		StartCoroutine(ScrollProcess());
	}

	IEnumerator ScrollProcess(){
		Game scrGame = transform.root.FindChild("Game").GetComponent<Game>();
		fade Fade = transform.root.FindChild("PuzzleCameraPos/Fade").GetComponent<fade>();

		// フェードアウト
		Fade.StartFade( new Color(0,0,0,0), new Color(0,0,0,0.8f), 0.5f, FADE_TYPE.PUZZLE_FG );

		//  リザルト　予約
		GameObject ResultObj = (GameObject)Instantiate(Resources.Load("Game/Puzzle/PuzzleResult"));
		ResultObj.name = "PuzzleResult";
		ResultObj.transform.parent = transform.root.FindChild("UICameraPos/UI/Game");

		// 全クリア以外の進行判定
		if( !scrBtl.isBossAreaClear ){
			ResultObj.GetComponent<PuzzleResult>().StartPuzzleResult(false);

			// WARNING　警告表示
			if( scrBtl.isBossAreaBegin ){
				GameObject warning = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/Warning"));
				warning.name = "Warning";
				warning.transform.parent = transform.root.FindChild("UICameraPos/UI/Game/Effect");
				Vector3 pos = warning.transform.localPosition;
				pos.z = 0;
				warning.transform.localPosition = pos;

				// A red warning only when this is the final mission and a boss exists; every other
				// boss-area start gets yellow.
				if( scrBtl.isFinalMission() && scrGame.isExistBoss() ){
					warning.transform.FindChild("1").GetComponent<SpriteRenderer>().material.color = Color.red;
				}
				else {
					// 本編ボス戦以外のボス出現はMsg枠出現時と同じ色
					warning.transform.FindChild("1").GetComponent<SpriteRenderer>().material.color = Color.yellow;
				}
			}

			// ボス戦区切りより一つ前の冒険区切りが進行の大きい方
			transform.root.FindChild("UICameraPos/UI/Game/Progress").GetComponent<AreaProgress>().MoveNextProgress(scrBtl.BattleArea + 1);

			// 前景リセット
			Vector3 localPos = FG.transform.localPosition;
			FG.transform.parent = transform;
			localPos.x = 1.35f;
			FG.transform.localPosition = localPos;
			// スクロール
			int returnNum = 0;
			while( returnNum < 5 ){
				for( int i = 0; i < BG.Length; i++ ){
					localPos = BG[i].transform.localPosition;
					localPos.x -= Speed;
					if( localPos.x <= -0.75f ){
						localPos.x = 0.75f;
						returnNum++;
					}
					BG[i].transform.localPosition = localPos;
				}
				// 前景
				localPos = FG.transform.localPosition;
				localPos.x -= Speed * 1.8f;
				// Starting at 1.35 and moving 0.0072 per frame, the foreground needs about 375
				// frames to pass -1.35, longer than the roughly 313-frame scroll.
				if( localPos.x < -1.35f ){
					localPos.x = 1.35f;
				}
				FG.transform.localPosition = localPos;

				yield return null;
			}

			MyAnim.SetInteger("Win", 0);
			MyAnim.SetTrigger("Appear");

			ResultObj.GetComponent<PuzzleResult>().EndPuzzleResult();
			Fade.StartFade( new Color(0,0,0,0), 0.5f, FADE_TYPE.PUZZLE_FG );
			transform.parent.GetComponent<Battle>().StartNextBattleScene();
		}
		else {
			Clear(ResultObj);

		}


	}
	/// <summary>
	/// Runs when the boss area is cleared: hides the life gauge if it exists, disables the
	/// colliders of the three skill gauges, and then passes the result object to CheckJijoEvent.
	/// </summary>
	void Clear( GameObject ResultObj ){
		// Clear:ライフゲージ
		if( transform.parent.FindChild("MyChar/LifeGauge") ){
			transform.parent.FindChild("MyChar/LifeGauge").gameObject.SetActive(false);
		}
		// Clear:自動変換ゲージ
		for( int i = 0; i < 3; i++ ){
			Transform t = transform.root.FindChild("UICameraPos/UI/Game/GaugeSkill/Gauge" + i.ToString());
			// Each of Gauge0 to Gauge2 must exist with a BoxCollider2D, since GetComponent is used
			// without a null check.
			if( t.GetComponent<BoxCollider2D>().enabled ){
				t.GetComponent<BoxCollider2D>().enabled = false;
			}
		}


		StartCoroutine(CheckJijoEvent(ResultObj));

	}

	IEnumerator CheckJijoEvent(GameObject ResultObj){


		bool isJijo = false;
		if( ReserveBattleEvent != null ){
			transform.parent.FindChild("MyChar/1").GetComponent<Animator>().SetInteger("Win", 0);
			Debug.Log("Start jijo Event : " + ReserveBattleEvent.name);
			isJijo = true;
			// The event's parent is activated and a frame-length wait passes before StartEvent is
			// sent.
			ReserveBattleEvent.transform.parent.gameObject.SetActive(true);
			yield return new WaitForSeconds( Time.deltaTime );

			ReserveBattleEvent.SendMessage("StartEvent");

			waitingBattleEvent = true;
			// Polls each frame until other code sets waitingBattleEvent back to false; nothing in
			// this class clears it.
			while( waitingBattleEvent ){
				yield return null;
			}


		}
		// 自動移動リザルト表示
		ResultObj.GetComponent<PuzzleResult>().StartPuzzleResult(true);


		// BattleEvent以外
		if( !isJijo ){
			StartCoroutine(MyCharMoveToLimitRight());
		}

	}
	/// <summary>
	/// Replaces any earlier reservation with the prefab for the current world, if one is found,
	/// parented under Game/Event; when none is found ReserveBattleEvent stays null, and
	/// CheckJijoEvent shows the result and starts the walking loop.
	/// </summary>
	public void CheckBattleEvent(){
		ReserveBattleEvent = null;
		string checkName = "jijo" + main.CurrentWorld;

		GameObject enableEvent = (GameObject)Resources.Load("Game/Event/" + checkName);
		Debug.Log("check battle event:" + checkName);
		if( enableEvent ){
			ReserveBattleEvent = (GameObject)Instantiate(enableEvent);
			ReserveBattleEvent.transform.parent = transform.root.FindChild("Game/Event");
			ReserveBattleEvent.name = checkName;
			Debug.Log("Reserve jijo Event : " + checkName);
		}

	}

	/// <summary>
	/// Walks MyChar in world space by 0.006 per frame and reverses when x passes 3.5 or -3.5,
	/// setting RunReverse while it moves left. The loop never exits, so it runs until the coroutine
	/// is stopped or this object is disabled or destroyed.
	/// </summary>
	IEnumerator MyCharMoveToLimitRight(){
		Transform myPos = transform.parent.FindChild("MyChar");
		float LimitR = 3.5f;
		float LimitL = -LimitR;
		float spd = 0.006f;
		while( true ){
			Vector3 myPosAxis = myPos.position;
			myPosAxis.x += spd;
			myPos.position = myPosAxis;
			if( myPos.position.x > LimitR || myPos.position.x < LimitL ){
				spd = -spd;
				if( spd < 0 ){
					MyAnim.SetBool("RunReverse", true);
				}
				else {
					MyAnim.SetBool("RunReverse", false);
				}
			}
			yield return null;
		}
	}

}
