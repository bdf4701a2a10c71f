/*
 * Fades a renderer's material colour linearly from one colour to another over a set time, one step
 * per Update. StartFade resets the clock and draws at once, and the target colour and FADE_TYPE
 * tag can be read back.
 */
using UnityEngine;

public enum FADE_TYPE : int {
	FOREGROUND,
	PUZZLE_FG,
	SHOP_BG,
	DIALOG_BG,
	MENU_BG
}

public class fade : MonoBehaviour {
	Color FromColor;
	Color ToColor;
	Color NowColor;
	float FadeTime;
	float Elapsed;
	FADE_TYPE FadeType;

	// fade from the colour now shown
	public void StartFade(Color to, float time, FADE_TYPE type) {
		// Before any fade has drawn, NowColor is transparent black, so a first fade through this
		// overload starts from there.
		StartFade(NowColor, to, time, type);
	}

	public void StartFade(Color from, Color to, float time, FADE_TYPE type) {
		FromColor = from;
		ToColor = to;
		FadeTime = time;
		Elapsed = 0f;
		FadeType = type;
		DrawFade();
	}

	void Update() {
		if(Elapsed < FadeTime) {
			Elapsed += Time.deltaTime;
			DrawFade();
		}
	}

	void DrawFade() {
		// Zero or negative time, or time run out, gives t = 1; for example, 0.25 s into a 1 s fade
		// gives a quarter of the way.
		float t = (FadeTime <= 0f || Elapsed >= FadeTime) ? 1f : Elapsed / FadeTime;
		NowColor = new Color(FromColor.r + (ToColor.r - FromColor.r) * t, FromColor.g + (ToColor.g - FromColor.g) * t,
		                     FromColor.b + (ToColor.b - FromColor.b) * t, FromColor.a + (ToColor.a - FromColor.a) * t);
		GetComponent<Renderer>().material.color = NowColor;
	}

	// the colour it fades to
	public Color GetFadeColor() {
		return ToColor;
	}

	public FADE_TYPE GetFadeType() {
		return FadeType;
	}
}
