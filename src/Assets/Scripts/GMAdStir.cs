using UnityEngine;

public class GMAdStir : MonoBehaviour
{
#if UNITY_ANDROID
	AndroidJavaObject view;
#endif

	public string MediaID = "MEDIA-xxxxxxxx";

	public int IconSpotID = 1;
	public int ShowInterval = 30;
	public int IconNum = 4;
	public int IconSize = 70;
	public int IconFontSize = 10;

	public bool isSuccessShowIconAd()
	{
#if UNITY_ANDROID
		if (view == null) {
			return false;
		}
		return view.Call<bool>("isSccessShowIconAd");
#else
		return false;
#endif
	}

	public void ShowIcon() {
		Camera current = GameObject.Find("UICameraPos/UICamera").camera;

		// シーン上の絶対位置を基準に指定する
		// 初期値ではUnityがGLSurfaceViewを中心に配置するが、ここはもっと大雑把な位置指定で十分
		int yp = Mathf.RoundToInt(current.WorldToScreenPoint(transform.position).y);
		int length = IconSize + IconFontSize;
		int y = Screen.height - yp - length / 2;
		ShowIcon(0, y, Screen.width, length);
	}

	void ShowIcon(int x, int y, int w, int h) {
#if UNITY_ANDROID
		if (view != null) {
			return;
		}
		
		bool useImage = false;
		bool loop = true;
		int id = 1;
		
		// プラグインのコールバックリスナ登録用のオブジェクトを生成
		view = new AndroidJavaObject("com.bravafen.adstirplugin.AdstirPlugin", useImage, MediaID, id);
		
		view.Call("showIcon", MediaID, IconSpotID, x, y, w, h, IconNum, ShowInterval, loop);
#endif
	}
		
	public void HideIcon() {
#if UNITY_ANDROID
		if (view == null) {
			return;
		}
		// 自分を消す
		view.Call("hide");
		view = null;
#endif
	}
}
