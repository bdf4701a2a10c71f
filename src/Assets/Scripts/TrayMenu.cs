/*
 * Drives a slide-out tray that moves along a straight line between a closed and an open local
 * position, using taps, swipes and the Android back key. Update reads the shared input state each
 * frame: taps on named colliders either toggle the tray or open links, a swipe drags the tray, and
 * releasing a swipe decides whether it settles open or closed. OpenTrayMenu and CloseTrayMenu set
 * GoalPos and turn on isSnap, and Snap eases toward that goal on later frames. StartTrayMenu has
 * to run before any of this, because it looks up the animator, the main script and the ad
 * components that the open and close paths use.
 */
using UnityEngine;

public class TrayMenu : MonoBehaviour
{
	Vector3 GoalPos;
	[HideInInspector] public bool isOpen;
	bool isSnap;
	bool isSwipe;
	/// <summary>
	/// Built from Vector2 values, so z starts at 0 until StartTrayMenu copies the tray's own z into
	/// it.
	/// </summary>
	Vector3 ClosePos = new Vector2(-1.487023f, -2.001842f);
	Vector3 OpenPos = new Vector2(-0.1328733f, -0.4985324f);

	Animator ButtonAnim;
	
	main scrMain;
	GMAdStir AdStirTop;
	GMAdStir AdStirForYou;

	/// <summary>
	/// Steps run in a fixed order each frame (taps, then drag or release, then snap) and end with a
	/// clamp.
	/// </summary>
	void Update()
	{
		if (main.isDialog) {
			return;
		}

		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown (KeyCode.Escape) && isOpen) {
			CloseTrayMenu();
		}

		if (input.isTap && input.FirstHit) {
			switch (input.FirstHit.collider.name) {
			case "TrayButton":
				if (!isOpen) {
					OpenTrayMenu ();
				} else {
					CloseTrayMenu ();
				}
				break;
			case "Achieve":
				transform.root.FindChild ("Menu/Achieve").GetComponent<Achieve> ().StartAchieve ();
				break;
			case "Twitter":
				OpenTwitter (input.FirstHit.collider.gameObject);
				break;
			case "Facebook":
				OpenFacebook (input.FirstHit.collider.gameObject);
				break;
			case "Line":
				OpenLineApp (input.FirstHit.collider.gameObject);
				break;
			case "WebSite":
				OpenWebsite (input.FirstHit.collider.gameObject);
				break;
			}
		}

		if (input.isSwipe && input.FirstHit && input.FirstHit.collider.tag == "TrayMenu") {
			isSnap = false;
			Swipe ();
		} else if (isSwipe) {
			// Distance is about (1.354, 1.503). So a closed tray opens on release only once x
			// passes -1.487 + 0.271, which is about -1.216. Otherwise it falls back closed. An
			// open tray works the same way in reverse.
			Vector2 Distance = OpenPos - ClosePos;
			Vector3 lPos = transform.localPosition;
			
			if (!isOpen) {
				if (lPos.x > ClosePos.x + Distance.x * 0.2f) {
					OpenTrayMenu ();
				} else {
					CloseTrayMenu ();
				}
			} else {
				if (lPos.x < OpenPos.x - Distance.x * 0.2f) {
					CloseTrayMenu ();
				} else {
					OpenTrayMenu ();
				}
			}
			// Cleared here so the release decision runs only on the first frame after the drag
			// ends.
			isSwipe = false;
		}

		if (isSnap) {
			Snap ();
		}

		// OpenPos is greater than ClosePos on both axes, so this clamp keeps the tray inside the
		// box between them during drags and snaps.
		Vector3 Pos = transform.localPosition;
		if (Pos.x < ClosePos.x) Pos.x = ClosePos.x;
		if (Pos.x > OpenPos.x)  Pos.x = OpenPos.x;
		if (Pos.y < ClosePos.y) Pos.y = ClosePos.y;
		if (Pos.y > OpenPos.y)  Pos.y = OpenPos.y;
		transform.localPosition = Pos;
	}

	public void WriteTwitter(GameObject tappedObj) {
		tappedObj.GetComponent<Animation>().Play ();

		string Text;
		string Hashtag;
		if (scrMain.Japanese) {
			Text = "このゲームはあなたの笑顔がある限り無料で遊べちまうんだ！" + 
					"https://play.google.com/store/apps/details?id=com.BravaFen.PuzzleJourney";
			Hashtag = "#パズルジャーニー";
		} else {
			Text = "Retro & Cute simple puzzle from VelroNix "+
					"->https://play.google.com/store/apps/details?id=com.BravaFen.PuzzleJourney";
			Hashtag = "#PuzzleJourney";
		}

		// The message and hashtag are joined by a newline and escaped as a whole into the
		// tweet-intent text parameter.
		Application.OpenURL("http://twitter.com/intent/tweet?text=" + 
		                    WWW.EscapeURL(Text + "\n" + 
		              		Hashtag));
	}
	void OpenTwitter(GameObject tappedObj) {
		tappedObj.GetComponent<Animation>().Play ();
		if (scrMain.Japanese) {
			Application.OpenURL ("https://twitter.com/BravaFen");
		} else {
			Application.OpenURL ("https://twitter.com/BravaFenE");
		}
	}
	void OpenFacebook(GameObject tappedObj) {
		tappedObj.GetComponent<Animation>().Play ();
		if (scrMain.Japanese) {
			Application.OpenURL ("https://www.facebook.com/BravaFen");
		} else {
			Application.OpenURL ("https://www.facebook.com/pages/BravaFen/100000000000001");
		}
	}

	void OpenLineApp(GameObject tappedObj) {
		tappedObj.GetComponent<Animation>().Play ();

		string Text;
		if (scrMain.Japanese) {
			Text = "このゲームはあなたの笑顔がある限り無料で遊べちまうんだ！" + 
					"https://play.google.com/store/apps/details?id=com.BravaFen.PuzzleJourney";
		} else {
			Text = "Retro & Cute simple puzzle from VelroNix "+
					"->https://play.google.com/store/apps/details?id=com.BravaFen.PuzzleJourney";
		}
		
		// The text is escaped explicitly as UTF-8 so the Japanese variant survives in the query
		// string.
		Application.OpenURL("http://line.naver.jp/R/msg/text/?" + 
		                    WWW.EscapeURL(Text, System.Text.Encoding.UTF8));
	}

	void OpenWebsite(GameObject tappedObj) {
		tappedObj.GetComponent<Animation>().Play();

		string URL;
		if (scrMain.Japanese) {
			URL = "http://www.bravafen.example/";
		} else {
			URL = "http://www.bravafen.example/";
		}

		Application.OpenURL(URL);
	}

	void Snap()
	{
		Vector3 Pos = transform.localPosition;
		// Each frame closes 10% of the remaining gap. A gap of 1.354 becomes 1.219, then 1.097,
		// and so on, so the approach is exponential.
		Pos += (GoalPos - Pos) * 0.1f;
		transform.localPosition = Pos;
		// Only x and y are compared. StartTrayMenu has already made z equal.
		if (Vector2.Distance(Pos, GoalPos) < 0.001f) {
			transform.localPosition = GoalPos;
			isSnap = false;
		}
	}

	void Swipe()
	{
		isSwipe = true;

		Vector3 Pos = transform.localPosition;
		float Ratio;

		// The dominant swipe axis gives a fraction of the full travel. The tray then moves along
		// the whole open–close diagonal, so a pure horizontal drag of 0.677 moves the tray halfway
		// on both axes.
		if (Mathf.Abs(input.SwipeDelta.x) > Mathf.Abs(input.SwipeDelta.y)) {
			Ratio = input.SwipeDelta.x / (OpenPos.x - ClosePos.x);
		} else {
			Ratio = input.SwipeDelta.y / (OpenPos.y - ClosePos.y);
		}

		Pos += Ratio * (OpenPos - ClosePos);

		transform.localPosition = Pos;
	}

	public void OpenTrayMenu()
	{
		isOpen = true;
		GoalPos = OpenPos;
		ButtonAnim.SetBool ("Close", true);
		AdStirForYou.HideIcon();
		isSnap = true;
	}

	public void CloseTrayMenu()
	{
		isOpen = false;
		GoalPos = ClosePos;
		ButtonAnim.SetBool ("Close", false);
		// The other ad icon reappears only when the gift stock is zero or below.
		if (scrMain.GiftStock <= 0) {
			AdStirForYou.ShowIcon ();
		}
		if (main.ReserveSave) {
			transform.root.GetComponent<save>().SaveData();
		}
		isSnap = true;
	}

	public void StartTrayMenu()
	{
		if (!ButtonAnim) { //最初だけ
			ButtonAnim = transform.FindChild ("TrayButton").GetComponent<Animator> ();
		}

		if (!scrMain) {//最初だけ
			scrMain = transform.root.GetComponent<main>();
		}

		if (!AdStirTop) {//最初だけ
			AdStirTop = transform.root.FindChild ("UICameraPos/AdStir").GetComponent<GMAdStir>();
		}

		if (!AdStirForYou) {//最初だけ
			AdStirForYou = transform.root.FindChild ("UICameraPos/AdStirForYou").GetComponent<GMAdStir>();
		}

		ButtonAnim.SetBool ("Close", false);

		Vector3 localPos = transform.localPosition;
		// Copies the current z into all three targets, so Snap and the clamp never change the
		// tray's depth.
		ClosePos.z = localPos.z;
		OpenPos.z = localPos.z;
		GoalPos.z = localPos.z;

		localPos = ClosePos;
		transform.localPosition = localPos;
		isOpen = false;
		isSnap = false;
		transform.FindChild ("Language/Language").GetComponent<Language> ().Redraw (true);
	}
	
}
