/*
 * Runs a scripted tutorial battle. It sets a fixed player status and enemy packs, then guides the
 * player through dragging pieces, using a skill and targeting, with a talking guide character, a
 * pointing finger, target markers and Emphasis boxes. Progress is kept in Step, which
 * TutorialProcess reads to choose the next stage. Each stage shows its lines through DrawMessage,
 * which advances TextIdx, and raises Step once per line so that Step ends on the value the next
 * stage expects. StartStep locks piece movement, EndStep releases it, and CheckPiece and
 * ContinueTutorial are the public calls that clean up after a guided move or resume the sequence.
 * TutorialStep0 has to run first, because it looks up Fade and, through SetupTutorial, creates the
 * guide, the finger and the message objects that later stages use.
 */
using UnityEngine;
using System.Collections;

public class Tutorial : MonoBehaviour
{
	private GameObject Zukin;
	[HideInInspector]
	public Animator ZukinAnim;
	private main scrMain;
	private Puzzle scrPzl;
	[HideInInspector]
	public bool stopUseSkill;
	[HideInInspector]
	public bool TutorialEventDead;
	[HideInInspector]
	public int Step;
	private int TextIdx;
	private fade Fade;
	private TextMesh Message;
	private GameObject ColorMessage;
	private GameObject SpecialInfo;
	private int LangIdx;
	private GameObject Finger;
	private Animator FingerAnim;
	private Utility scrUtil;
	private Transform ParentPict;
	[HideInInspector]
	public Vector4[] PieceLimit = { new Vector4(-0.3f, -0.1f, 0.050000004f, 0.050000004f), new Vector4(-0.1f, -0.1f, -0.15f, -0.35f) };
	/// <summary>
	/// Each row is a [Japanese, English] pair, and LangIdx picks the column. Rows are read in order
	/// through TextIdx, so row n is the n-th line shown with idx -1. The full-width padding spaces
	/// leave room for the ColorMessage text and the pictures drawn over the same box.
	/// </summary>
	private string[][] TutorialMessage =
	{
		new string[]{ "\u3000\u3000\u3000\u3000\u3000、ちょっと！", "Hey!\u3000\u3000\u3000  Help me!" },
		new string[]{ "つかまっちゃったんだけど！", "I'm captured, as you can see." },
		new string[]{ "とりあえず・・・", "Now, you should do..." },
		new string[]{ "\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000つなぐのよ！", "Connect " },
		new string[]{ "\u3000こんなＬ字でもいいからね！", "\u3000You can also set L-shape." },
		new string[]{ "ヒューッ！やるぅ！", "Sweet!" },
		new string[]{ "\u3000\u3000か\u3000\u3000をたくさん消すと\u3000\u3000よ", "\u3000  or\u3000  is for an attack." },
		new string[]{ "それじゃあ次っ！", "Well, next!" },
		new string[]{ "ちょっと、あーちゃん！\u3000\u3000\u3000よ！", "Alice! It's an" },
		new string[]{ "技名を叫びながら\u3000\u3000\u3000\u3000\u3000\u3000のよ！", "\u3000\u3000\u3000\u3000\u3000  and shout!" },
		new string[]{ "イイヨ～\u3000イイヨ～", "Sweet, sweet Alice." },
		new string[]{ "\u3000\u3000をたくさん消すと\u3000\u3000\u3000よ", "\u3000\u3000 is for an" },
		new string[]{ "ってことで、さっさと助けるのです！", "OK, let's begin playing!" },
		new string[]{ "センキュー！", "Thank you! I love you!" },
		new string[]{ "\u3000\u3000\u3000\u3000でターゲット\u3000\u3000 の変更ね", "\u3000\u3000\u3000\u3000\u3000 & change target" },
		new string[]{ "あいつらから糖分が感じられないわ！", "They appear no weet," },
		new string[]{ "気をつけるのよ！", "Watch out for them!" }
	};
	/// <summary>
	/// Parallel to TutorialMessage and read with the same row index, so both arrays must keep the
	/// same row count (17). An empty entry hides the MessageRed object for that line.
	/// </summary>
	private string[][] TutorialColorMessage =
	{
		new string[]{ "あーちゃん", "\u3000 \u3000 Alice!" },
		new string[]{ string.Empty, string.Empty },
		new string[]{ string.Empty, string.Empty },
		new string[]{ "同じピースを３つ以上", "\u3000\u3000\u3000\u3000 the same piece 3+!" },
		new string[]{ string.Empty, string.Empty },
		new string[]{ string.Empty, string.Empty },
		new string[]{ "\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000攻撃", string.Empty },
		new string[]{ string.Empty, string.Empty },
		new string[]{ "\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000必殺技", "\u3000\u3000\u3000\u3000\u3000\u3000 Extra Skill!" },
		new string[]{ "\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000ボタンを押す", "Tap Button" },
		new string[]{ string.Empty, string.Empty },
		new string[]{ "\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000\u3000必殺技", "\u3000\u3000\u3000\u3000\u3000\u3000\u3000Extra skill." },
		new string[]{ string.Empty, string.Empty },
		new string[]{ string.Empty, string.Empty },
		new string[]{ "敵タップ", "Tap enemy" },
		new string[]{ string.Empty, string.Empty },
		new string[]{ string.Empty, string.Empty }
	};
	/// <summary>
	/// Lines chosen by an explicit idx in DrawMessage(displayTime, idx). Showing one does not
	/// advance TextIdx, so it does not shift the scripted sequence.
	/// </summary>
	private string[][] FixedMessage =
	{
		new string[]{ "あーちゃん、ちょっと！", "Alice! omg," },
		new string[]{ "チュートリアルで負けるなんて~", "losing in a tutorial..." },
		new string[]{ "特別に復活させてあげるから、", "I'll revive you, special service!" },
		new string[]{ "しっかりがんばるのよ！", "So, work smart & earn more!" },
		new string[]{ "あーちゃん！あーちゃーん！！", "Alice! Alice!!" },
		new string[]{ "しっかりするのよ！", "Stay with me!" },
		new string[]{ "この展開はきっとイベントよ！", "This must be an Event battle!" }
	};
	/// <summary>
	/// Same row count as FixedMessage; every entry is empty, so the colored line stays hidden for
	/// these lines.
	/// </summary>
	private string[][] FixedColorMessage =
	{
		new string[]{ string.Empty, string.Empty },
		new string[]{ string.Empty, string.Empty },
		new string[]{ string.Empty, string.Empty },
		new string[]{ string.Empty, string.Empty },
		new string[]{ string.Empty, string.Empty },
		new string[]{ string.Empty, string.Empty },
		new string[]{ string.Empty, string.Empty }
	};
	/// <summary>
	/// Enemy prefab names per battle area, indexed by CreateEnemyPack's battleArea. A row's length
	/// sets how many enemies spawn and which EnemyStand group they use. CreateEnemyPack's pack has
	/// four slots, so a row longer than four would overflow it.
	/// </summary>
	private string[][] TutorialEnemyTable =
	{
		new string[]{ "Laptec2", "Laptec0", "Fantasy2" },
		new string[]{ "Maruko1", "TutorialMeikyu0", "Castle0", "Nuts1" },
		new string[]{ "TutorialDragon" },
		new string[]{ "TutorialKurokishi", "TutorialKurokishi", "TutorialKurokishi", "TutorialKurokishi" }
	};

	/// <summary>
	/// Caches the root's main and Utility components, the Puzzle script, and the picture folder
	/// inside SpecialInfo that message pictures are placed in and cleared from.
	/// </summary>
	private void Awake()
	{
		scrMain = transform.root.GetComponent<main>();
		scrPzl = transform.root.FindChild("Game/Puzzle").GetComponent<Puzzle>();
		scrUtil = transform.root.GetComponent<Utility>();
		ParentPict = transform.root.FindChild("UICameraPos/SpecialInfo/Pict");
	}

	IEnumerator TutorialStep0()
	{
		// Locked at once so no piece can be dragged during the intro.
		scrPzl.lockPieceMove = true;
		Battle scrBtl = transform.root.FindChild("Game/Battle").GetComponent<Battle>();
		// Turns off each enemy's child "1" collider so taps cannot hit enemies during the
		// tutorial; empty enemy slots are skipped.
		for (int i = 0; i < scrBtl.Enemy.Length; i++)
		{
			if (scrBtl.Enemy[i])
			{
				scrBtl.Enemy[i].transform.FindChild("1").GetComponent<BoxCollider2D>().enabled = false;
			}
		}
		// Fade is looked up only here, and StartStep uses it, so this stage must come before any
		// other stage.
		if (!Fade)
		{
			Fade = transform.root.FindChild("PuzzleCameraPos/Fade").GetComponent<fade>();
		}
		yield return new WaitForSeconds(Time.deltaTime * 2f);
		// Dims the puzzle foreground to 60% black over a single frame's time, while the UI-layer
		// fade clears over one second.
		Fade.StartFade(new Color(0f, 0f, 0f, 0.6f), Time.deltaTime, FADE_TYPE.PUZZLE_FG);
		transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>().StartFade(new Color(0f, 0f, 0f, 0f), 1f, FADE_TYPE.FOREGROUND);
		yield return new WaitForSeconds(2f);
		// Must come before the first DrawMessage, which needs the Animator and message objects
		// assigned here.
		SetupTutorial();
		yield return new WaitForSeconds(4f);
		// Shows five lines (TextIdx 0 to 4), each raising Step, so Step goes from 0 to 5, the
		// value CheckPiece and TutorialProcess treat as the first guided move. The L-shape picture
		// goes with the fifth line and is cleared right after it.
		for (int j = 0; j < 5; j++)
		{
			if (j == 4)
			{
				GenerateCommentPict(ParentPict, "LShape", new Vector3(-0.076f, 0f, 0f));
			}
			yield return StartCoroutine(DrawMessage());
			Step++;
			scrUtil.DestroyFolder(ParentPict);
			yield return new WaitForSeconds(Time.deltaTime);
		}
		Finger.SetActive(true);
		// The finger swipes horizontally over the two marked cells. The Emphasis box is parented
		// two levels above the picture folder, which is UICameraPos, and renamed so CheckPiece can
		// find it by path.
		Finger.transform.localPosition = new Vector3(-0.3266593f, -0.2534425f, 1.8f);
		FingerAnim.SetBool("Horizontal", true);
		GenerateTargetMarker(new Vector3(-0.42f, -0.42f, -13f));
		GenerateTargetMarker(new Vector3(-0.14f, -0.42f, -13f));
		GameObject emphasis = GenerateCommentPict(ParentPict.parent.parent, "Emphasis", new Vector3(-0.2824439f, -0.4352636f, 2.3f));
		emphasis.name = "Emphasis";
		emphasis.transform.localScale = new Vector3(4.8f, 2.4f, 1f);
		// Pieces 13 and 14 are given to SetColliderInChildren with false, marked with tutorial
		// step 0 and set up again.
		scrPzl.isTutorialPieceLocked = true;
		string[] objs = { "Piece13", "Piece14" };
		scrUtil.SetColliderInChildren(transform.root.FindChild("Game/Puzzle/Pieces"), objs, false);
		transform.root.FindChild("Game/Puzzle/Pieces/Piece13").GetComponent<Piece>().isTutorialStep = 0;
		transform.root.FindChild("Game/Puzzle/Pieces/Piece13").GetComponent<Piece>().SetupPiece();
		transform.root.FindChild("Game/Puzzle/Pieces/Piece14").GetComponent<Piece>().isTutorialStep = 0;
		transform.root.FindChild("Game/Puzzle/Pieces/Piece14").GetComponent<Piece>().SetupPiece();
		yield return new WaitForSeconds(Time.deltaTime);
		// Releases the piece lock so the guided move can be made.
		yield return StartCoroutine(EndStep());
	}

	IEnumerator TutorialStep1()
	{
		yield return StartCoroutine(StartStep());
		for (int i = 0; i < 3; i++)
		{
			if (i == 1)
			{
				GenerateCommentPict(ParentPict, "RedPiece", new Vector3(0.006641984f, 0f, 0f));
				GenerateCommentPict(ParentPict, "GreenPiece", new Vector3(0.1522533f, 0f, 0f));
			}
			yield return StartCoroutine(DrawMessage());
			Step++;
			scrUtil.DestroyFolder(ParentPict);
			yield return new WaitForSeconds(Time.deltaTime);
		}
		Finger.SetActive(true);
		Finger.transform.localPosition = new Vector3(0.0395232f, -0.9314568f, 1.8f);
		// Switches the finger to a vertical swipe for the column of Piece2 and Piece8; the
		// Emphasis box is tall (2.4 by 4.8) to match.
		FingerAnim.SetBool("Horizontal", false);
		FingerAnim.SetBool("Vertical", true);
		GenerateTargetMarker(new Vector3(-0.14f, -0.72f, -13f));
		GenerateTargetMarker(new Vector3(-0.14f, -1f, -13f));
		GameObject emphasis = GenerateCommentPict(ParentPict.parent.parent, "Emphasis", new Vector3(-0.1425706f, -0.8447874f, 2.3f));
		emphasis.name = "Emphasis";
		emphasis.transform.localScale = new Vector3(2.4f, 4.8f, 1f);
		scrPzl.isTutorialPieceLocked = true;
		string[] objs = { "Piece2", "Piece8" };
		scrUtil.SetColliderInChildren(transform.root.FindChild("Game/Puzzle/Pieces"), objs, false);
		transform.root.FindChild("Game/Puzzle/Pieces/Piece2").GetComponent<Piece>().isTutorialStep = 1;
		transform.root.FindChild("Game/Puzzle/Pieces/Piece8").GetComponent<Piece>().isTutorialStep = 1;
		yield return StartCoroutine(EndStep());
	}

	IEnumerator TutorialStep2()
	{
		yield return StartCoroutine(StartStep());
		yield return new WaitForSeconds(1.5f);
		GenerateTargetMarker(new Vector3(-0.3f, 0.4127533f, -13f));
		for (int i = 0; i < 2; i++)
		{
			yield return StartCoroutine(DrawMessage());
			Step++;
			scrUtil.DestroyFolder(ParentPict);
			yield return new WaitForSeconds(Time.deltaTime);
		}
		Finger.SetActive(true);
		Finger.transform.localPosition = new Vector3(-0.123831f, 0.522423f, 1.8f);
		FingerAnim.SetBool("Vertical", false);
		FingerAnim.SetBool("Point", true);
		GameObject emphasis = GenerateCommentPict(ParentPict.parent.parent, "Emphasis", new Vector3(-0.2909416f, 0.4145049f, 2.3f));
		emphasis.name = "Emphasis";
		emphasis.transform.localScale = new Vector3(4.8f, 2.4f, 1f);
		// Skill use is allowed from here on, while pieces stay locked.
		stopUseSkill = false;
		scrPzl.lockPieceMove = true;
		// Polls once per frame until a tap whose first hit collider is named Gauge0; every other
		// tap is ignored.
		while (true)
		{
			if (input.isTap && input.FirstHit && input.FirstHit.collider.gameObject.name == "Gauge0")
			{
				break;
			}
			yield return null;
		}
		Finger.SetActive(false);
		Destroy(transform.root.FindChild("UICameraPos/Emphasis").gameObject);
		// The skill runs in its own coroutine, not awaited. Nothing in this stage clears
		// lockPieceMove, so the loop waits until something else does. ContinueTutorial then finds
		// Step at 10 and starts TutorialStep3.
		StartCoroutine(transform.root.FindChild("Game/Battle/MyChar").GetComponent<MyChar>().ExecuteOnlySkill());
		while (scrPzl.lockPieceMove)
		{
			yield return null;
		}
		ContinueTutorial();
	}

	IEnumerator TutorialStep3()
	{
		yield return StartCoroutine(StartStep());
		yield return new WaitForSeconds(1.5f);
		for (int i = 0; i < 3; i++)
		{
			if (i == 2)
			{
				yield return new WaitForSeconds(1.5f);
			}
			if (i == 1)
			{
				GenerateCommentPict(ParentPict, "BluePiece", new Vector3(0.006641984f, 0f, 0f));
			}
			yield return StartCoroutine(DrawMessage());
			Step++;
			scrUtil.DestroyFolder(ParentPict);
			yield return new WaitForSeconds(Time.deltaTime);
		}
		// Equips skills 0052 and 0051 into slots 1 and 2 at the player's level, marks their gauges
		// and fills them to 9500 and 8500 before EndStep frees the pieces.
		SetSkillLevel("0052", scrMain.Level, 1);
		SetSkillLevel("0051", scrMain.Level, 2);
		GenerateTargetMarker(new Vector3(0.16f, 0.4127533f, -13f));
		GenerateTargetMarker(new Vector3(0.64f, 0.4127533f, -13f));
		SkillGauge gauge = transform.root.FindChild("UICameraPos/UI/Game/GaugeSkill/Gauge1").GetComponent<SkillGauge>();
		gauge.Value = 9500;
		gauge.DrawGauge();
		gauge = transform.root.FindChild("UICameraPos/UI/Game/GaugeSkill/Gauge2").GetComponent<SkillGauge>();
		gauge.Value = 8500;
		gauge.DrawGauge();
		yield return StartCoroutine(EndStep());
	}

	public IEnumerator TutorialStep4()
	{
		// Raised on entry; when started from HelpZukin this takes Step from 14 to 15.
		Step++;
		yield return new WaitForSeconds(8f);
		// Reparented under MyChar at a fixed offset, so the walk-in starts beside the player
		// character.
		Zukin.transform.parent = transform.root.FindChild("Game/Battle/MyChar");
		Zukin.transform.localPosition = new Vector3(-0.5663505f, -0.2461191f, -1.2f);
		yield return StartCoroutine(ZukinWalkIn());
		// The marker picture's offset depends on the language, so it sits in the gap left in that
		// language's line.
		if (scrMain.Japanese)
		{
			GenerateCommentPict(ParentPict, "TargetMarker", new Vector3(0.4920861f, 0f, 0f));
		}
		else
		{
			GenerateCommentPict(ParentPict, "TargetMarker", new Vector3(0.7634844f, 0f, 0f));
		}
		// Held for 6 seconds instead of waiting for a tap.
		yield return StartCoroutine(DrawMessage(6f));
		scrUtil.DestroyFolder(ParentPict);
		yield return new WaitForSeconds(Time.deltaTime);
		yield return StartCoroutine(ZukinWalkOut());
	}

	public IEnumerator TutorialStep5()
	{
		Step++;
		// Follows the TutorialStep4 pattern after a 13-second wait and shows the next two
		// TutorialMessage rows for 4 seconds each.
		yield return new WaitForSeconds(13f);
		Zukin.transform.parent = transform.root.FindChild("Game/Battle/MyChar");
		Zukin.transform.localPosition = new Vector3(-0.5663505f, -0.2461191f, -1.2f);
		yield return StartCoroutine(ZukinWalkIn());
		yield return StartCoroutine(DrawMessage(4f));
		yield return StartCoroutine(DrawMessage(4f));
		scrUtil.DestroyFolder(ParentPict);
		yield return new WaitForSeconds(Time.deltaTime);
		yield return StartCoroutine(ZukinWalkOut());
	}

	/// <summary>
	/// Moves 0.008 per frame until 0.4 right of the start, about 50 frames. The speed therefore
	/// follows the frame rate. The walk ends in the Hint pose.
	/// </summary>
	public IEnumerator ZukinWalkIn()
	{
		ZukinAnim.SetBool("Left", false);
		ZukinAnim.SetBool("Right", true);
		Vector3 pos = Zukin.transform.localPosition;
		float goalPos = pos.x + 0.4f;
		while (pos.x < goalPos)
		{
			pos.x += 0.008f;
			Zukin.transform.localPosition = pos;
			yield return null;
		}
		ZukinAnim.SetBool("Right", false);
		ZukinAnim.SetBool("Hint", true);
		yield return null;
	}

	/// <summary>
	/// Mirrors the walk-in: it clears Hint and walks 0.4 to the left at the same per-frame rate.
	/// The Left flag is still set when it ends.
	/// </summary>
	public IEnumerator ZukinWalkOut()
	{
		Vector3 pos = Zukin.transform.localPosition;
		ZukinAnim.SetBool("Hint", false);
		ZukinAnim.SetBool("Left", true);
		float goalPos = pos.x - 0.4f;
		while (pos.x > goalPos)
		{
			pos.x -= 0.008f;
			Zukin.transform.localPosition = pos;
			yield return null;
		}
	}

	/// <summary>
	/// Loads a prefab from Resources under Game/Battle/Tutorial by name and places it at a local
	/// offset under pr. A wrong name makes Resources.Load return null, and Instantiate then throws.
	/// </summary>
	private GameObject GenerateCommentPict(Transform pr, string resName, Vector3 localpos)
	{
		GameObject g = (GameObject)Instantiate(Resources.Load("Game/Battle/Tutorial/" + resName));
		g.transform.parent = pr;
		g.transform.localPosition = localpos;
		return g;
	}

	public void CheckPiece()
	{
		// Acts only while Step is 5 or 8, the two guided-move stages; at any other value it does
		// nothing.
		switch (Step)
		{
		case 5:
		case 8:
			Debug.Log("pNum called CheckPiece.cs base");
			Finger.SetActive(false);
			// Calls SetColliderInChildren with null and true, resets all four tutorial pieces to
			// -1, and destroys the Emphasis box. That box must exist at UICameraPos/Emphasis, or
			// the lookup throws.
			scrUtil.SetColliderInChildren(transform.root.FindChild("Game/Puzzle/Pieces"), null, true);
			transform.root.FindChild("Game/Puzzle/Pieces/Piece13").GetComponent<Piece>().isTutorialStep = -1;
			transform.root.FindChild("Game/Puzzle/Pieces/Piece14").GetComponent<Piece>().isTutorialStep = -1;
			transform.root.FindChild("Game/Puzzle/Pieces/Piece2").GetComponent<Piece>().isTutorialStep = -1;
			transform.root.FindChild("Game/Puzzle/Pieces/Piece8").GetComponent<Piece>().isTutorialStep = -1;
			Destroy(transform.root.FindChild("UICameraPos/Emphasis").gameObject);
			break;
		}
	}

	public void ContinueTutorial()
	{
		// Starts TutorialProcess as a separate coroutine and returns without waiting.
		StartCoroutine(TutorialProcess());
	}

	IEnumerator TutorialProcess()
	{
		Debug.Log("Step : " + Step);
		// Steps 0, 5, 8 and 10 start stages 0 to 3. Any other value only runs EndStep, which
		// releases the piece lock. For example, Step 13 after stage 3 just unlocks the pieces.
		switch (Step)
		{
		case 0:
			yield return StartCoroutine(TutorialStep0());
			break;
		case 5:
			yield return StartCoroutine(TutorialStep1());
			break;
		case 8:
			yield return StartCoroutine(TutorialStep2());
			break;
		case 10:
			yield return StartCoroutine(TutorialStep3());
			break;
		default:
			yield return StartCoroutine(EndStep());
			break;
		}
	}

	private IEnumerator StartStep()
	{
		// Fade is null until TutorialStep0 assigns it. The 0.5-second wait matches the fade time.
		scrPzl.lockPieceMove = true;
		Fade.StartFade(new Color(0f, 0f, 0f, 0.6f), 0.5f, FADE_TYPE.PUZZLE_FG);
		yield return new WaitForSeconds(0.5f);
	}

	private IEnumerator EndStep()
	{
		// Releases the lock set by StartStep or TutorialStep0, then yields one frame.
		scrPzl.AllowPieceMove();
		Debug.Log("EndStep :" + scrPzl.lockPieceMove);
		yield return null;
	}

	public IEnumerator HelpZukin()
	{
		// Plays the Helped animation, waits 2 seconds and shows the next sequence line for 4
		// seconds. It then raises Step and starts TutorialStep4 without waiting, so this coroutine
		// ends while that stage runs.
		ZukinAnim.SetBool("Helped", true);
		yield return new WaitForSeconds(2f);
		yield return StartCoroutine(DrawMessage(4f));
		Step++;
		StartCoroutine(TutorialStep4());
	}

	/// <summary>
	/// Next sequence line, dismissed by a tap.
	/// </summary>
	private IEnumerator DrawMessage()
	{
		yield return StartCoroutine(DrawMessage(0f, -1));
	}

	/// <summary>
	/// Next sequence line, held for displayTime seconds.
	/// </summary>
	private IEnumerator DrawMessage(float displayTime)
	{
		yield return StartCoroutine(DrawMessage(displayTime, -1));
	}

	/// <summary>
	/// With idx -1, reads TutorialMessage and TutorialColorMessage at TextIdx, then advances
	/// TextIdx. With idx 0 or more, reads FixedMessage and FixedColorMessage at row idx and leaves
	/// TextIdx unchanged. A displayTime of 0 means the line stays until a tap.
	/// </summary>
	public IEnumerator DrawMessage(float displayTime, int idx)
	{
		SpecialInfo.transform.FindChild("Icon").gameObject.SetActive(false);
		int num;
		if (idx >= 0)
		{
			num = idx;
		}
		else
		{
			num = TextIdx;
		}
		// Waits for the current touch to end first, so the tap that closed the previous line does
		// not also close this one.
		if (displayTime == 0f)
		{
			while (input.isTap)
			{
				yield return null;
			}
		}
		ZukinAnim.SetTrigger("Talk");
		SpecialInfo.SetActive(true);
		if (idx == -1)
		{
			Message.text = TutorialMessage[num][LangIdx];
		}
		else
		{
			Message.text = FixedMessage[idx][LangIdx];
		}
		if (idx >= 0)
		{
			if (FixedColorMessage[idx][LangIdx] != string.Empty)
			{
				ColorMessage.SetActive(true);
				ColorMessage.GetComponent<TextMesh>().text = FixedColorMessage[idx][LangIdx];
			}
			else
			{
				ColorMessage.SetActive(false);
			}
		}
		else if (TutorialColorMessage[num][LangIdx] != string.Empty)
		{
			ColorMessage.SetActive(true);
			ColorMessage.GetComponent<TextMesh>().text = TutorialColorMessage[num][LangIdx];
		}
		else
		{
			ColorMessage.SetActive(false);
		}
		// A timed line stays the full displayTime, whatever the taps.
		if (displayTime == 0f)
		{
			while (!input.isTap)
			{
				yield return null;
			}
		}
		else
		{
			yield return new WaitForSeconds(displayTime);
		}
		if (idx == -1)
		{
			TextIdx++;
		}
		// Only the box is hidden; pictures stay until the caller runs DestroyFolder.
		SpecialInfo.SetActive(false);
	}

	private void SetupTutorial()
	{
		Zukin = (GameObject)Instantiate(Resources.Load("Game/Battle/MyChar/Zukin"));
		Zukin.name = "Zukin";
		// Assigning transform.parent keeps the world position, so the prefab's own local position
		// is restored afterwards as its offset under BGTown05. The finger below uses the same
		// pattern under UICameraPos.
		Vector3 pos = Zukin.transform.localPosition;
		Zukin.transform.parent = transform.root.FindChild("Game/Battle/BG/BGTown05");
		Zukin.transform.localPosition = pos;
		ZukinAnim = Zukin.transform.FindChild("1").GetComponent<Animator>();
		SpecialInfo = transform.root.FindChild("UICameraPos/SpecialInfo").gameObject;
		SpecialInfo.transform.FindChild("Icon").gameObject.SetActive(false);
		Message = SpecialInfo.transform.FindChild("Message").GetComponent<TextMesh>();
		ColorMessage = SpecialInfo.transform.FindChild("MessageRed").gameObject;
		ColorMessage.SetActive(false);
		// LangIdx 0 picks the Japanese column at font size 20, and 1 picks English at size 24. The
		// colored line copies the size.
		if (scrMain.Japanese)
		{
			LangIdx = 0;
			Message.fontSize = 20;
		}
		else
		{
			LangIdx = 1;
			Message.fontSize = 24;
		}
		ColorMessage.GetComponent<TextMesh>().fontSize = Message.fontSize;
		Finger = (GameObject)Instantiate(Resources.Load("Game/Battle/Tutorial/TutorialFinger"));
		pos = Finger.transform.localPosition;
		Finger.transform.parent = transform.root.FindChild("UICameraPos");
		Finger.transform.localPosition = pos;
		Finger.SetActive(false);
		FingerAnim = Finger.transform.FindChild("1").GetComponent<Animator>();
	}

	public IEnumerator SetupTutorialStatus()
	{
		// Fixed tutorial status: level 87, no experience and a set coin count, redrawn on the game
		// UI before the roughly one-frame wait.
		scrMain.Level = 87;
		scrMain.Exp = 0;
		scrMain.Coin = 7803065;
		scrMain.RedrawCoinCandyLevel(transform.root.FindChild("UICameraPos/UI/Game"));
		yield return new WaitForSeconds(Time.deltaTime);
		// These three calls all target slot 0, so a later skill-type item replaces an earlier one.
		// Slots 1 and 2 stay empty until TutorialStep3 fills them.
		SetSkillLevel("0000", 1);
		SetSkillLevel("0001", 1);
		SetSkillLevel("0050", scrMain.Level);
		SetSkillLevel(string.Empty, scrMain.Level, 1);
		SetSkillLevel(string.Empty, scrMain.Level, 2);
		SkillGauge gauge = transform.root.FindChild("UICameraPos/UI/Game/GaugeSkill/Gauge0").GetComponent<SkillGauge>();
		gauge.Value = 8000;
		gauge.DrawGauge();
	}

	private void SetSkillLevel(string itemName, int level)
	{
		// Slot 0 overload.
		SetSkillLevel(itemName, level, 0);
	}

	private void SetSkillLevel(string itemName, int level, int slot)
	{
		// An empty name clears the slot and refreshes MyChar's skill for it.
		if (itemName == string.Empty)
		{
			scrMain.EquipSkill[slot] = string.Empty;
			transform.root.FindChild("Game/Battle/MyChar").GetComponent<MyChar>().SetupSkill(slot);
			return;
		}
		// Any named item is activated and gets the level, but only a SKILL-type item is equipped
		// and set up on MyChar.
		GameObject g = transform.root.FindChild("ITEM/" + itemName).gameObject;
		g.SetActive(true);
		SkillItem skill = g.GetComponent<SkillItem>();
		skill.Level = level;
		if (skill.ItemType != ITEM_TYPE.SKILL)
		{
			return;
		}
		scrMain.EquipSkill[slot] = itemName;
		transform.root.FindChild("Game/Battle/MyChar").GetComponent<MyChar>().SetupSkill(slot);
	}

    public void StartBattleTutorial()
    {
        // Builds a mission object under this transform's Map/World, with background BGTown0 and
        // four battle areas. It sets CurrentWorld to 90 and starts the game.
        GameObject g = (GameObject)Instantiate(Resources.Load("Game/Map/World/Mission"));
        g.name = "TutorialBattle";
        g.transform.parent = transform.FindChild("Map/World");
        MapMission scrMission = g.GetComponent<MapMission>();
        scrMission.BattleBGName = "BGTown0";
        scrMission.BattleAreaNum = 4;
        main.CurrentWorld = 90;
        GetComponent<Game>().StartGame(g);
        // Set after StartGame, so skills stay blocked until TutorialStep2 clears the flag.
        stopUseSkill = true;
    }

    public GameObject[] CreateEnemyPack(int battleArea)
    {
        // The returned array always has four slots; slots past the row length stay null.
        int l = TutorialEnemyTable[battleArea].Length;
        GameObject[] pack = new GameObject[4];
        for (int i = 0; i < l; i++)
        {
            string enemyName = TutorialEnemyTable[battleArea][i];
            pack[i] = (GameObject) Instantiate(Resources.Load("Game/Battle/Enemy/" + enemyName));
            pack[i].name = enemyName;
            pack[i].transform.parent = transform.root.FindChild("Game/Battle/Enemy");
            // Enemy i stands at EnemyStand/<count>/<i>. For example, area 2's single dragon uses
            // EnemyStand/1/0, and area 3's four enemies use EnemyStand/4/0 to /3.
            pack[i].transform.position = transform.root.FindChild("Game/Battle/EnemyStand/" + l.ToString() + "/" + i.ToString()).position;
            EnemyBase enemyBase = pack[i].GetComponent<EnemyBase>();
            int lv = main.CurrentWorld;
            if (l == 1)
            {
                enemyBase.Level = (lv * 130) / 100;
            }
            else if (l == 2)
            {
                enemyBase.Level = lv;
            }
            else if (l == 3)
            {
                enemyBase.Level = (lv * 80) / 100;
            }
            else if (l == 4)
            {
                enemyBase.Level = (lv * 70) / 100;
            }
            // Random.Range with ints excludes the upper bound, so this adds 5, 6 or 7. At level 87
            // that gives 92 to 94. In area 3 the level is then scaled by 120/100 with integer
            // math, so 92 becomes 110.
            enemyBase.Level = scrMain.Level + UnityEngine.Random.Range(5, 8);
            if (battleArea == 3)
            {
                Debug.Log("CREATE boss area Enemy.");
                enemyBase.Level = (enemyBase.Level * 120) / 100;
            }
            // Each enemy's Turn starts at its BaseTurn.
            enemyBase.Turn = enemyBase.BaseTurn;

        }
        for (int j = 0; j < l; j++)
        {
            string item = pack[j].GetComponent<EnemyBase>().FixedDropItemName;
            if ((item != null) && (item != string.Empty))
            {
                GameObject itemObj = transform.root.FindChild("ITEM/" + item).gameObject;
                // A fixed drop is assigned when the item has no TreasureItem or has not been
                // purchased.
                if ((!itemObj.GetComponent<TreasureItem>() || !itemObj.GetComponent<TreasureItem>().Purchased) || !itemObj.GetComponent<TreasureItem>())
                {
                    pack[j].GetComponent<EnemyBase>().DropItem = itemObj;
                    Debug.Log("Drop item Fixed : " + itemObj.name);
                }
            }
        }
        // The array SetBeginningTurn returns replaces pack. Each enemy is then started with its
        // slot index.
        pack = transform.root.FindChild("Game/Battle").GetComponent<BattleUtil>().SetBeginningTurn(pack);
        for (int k = 0; k < l; k++)
        {
            pack[k].SendMessage("StartEnemy", k);
        }
        return pack;
    }

	private void GenerateTargetMarker(Vector3 pos)
	{
		// Places a marker at a world position under UICameraPos, gives its children "0" and "1"
		// that object's layer, and scales it to 1.5.
		Transform parent = transform.root.FindChild("UICameraPos");
		GameObject g = (GameObject)Instantiate(Resources.Load("Game/Battle/Effect/TargetMarker"));
		g.transform.parent = parent;
		g.transform.position = pos;
		g.transform.FindChild("0").gameObject.layer = parent.gameObject.layer;
		g.transform.FindChild("1").gameObject.layer = parent.gameObject.layer;
		g.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
	}
}
