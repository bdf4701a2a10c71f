using UnityEngine;

public class GMGameFeat : MonoBehaviour
{
	AndroidJavaClass  unityPlayer;
	AndroidJavaObject activity;
	AndroidJavaClass  plugin;
	bool isExitPopup;

	void Start ()
	{
		InitGameFeat ();
	}

	public void InitGameFeat() {
#if UNITY_ANDROID
		Debug.Log ("- InitGameFeat begin.  ");
		unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
        
		activity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
        
		plugin = new AndroidJavaClass ("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		plugin.CallStatic("activateGF", activity, true, true, true);

		Debug.Log ("- InitGameFeat begin.  ...done.");
#endif
	}

	public void Popup() {
		isExitPopup = false;
#if UNITY_ANDROID
		AndroidJavaClass plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		plugin.CallStatic("setPopupProbability",1);
        //同期メソッドの呼び出し
		plugin.CallStatic("loadPopupAd", activity, gameObject.name);
#endif
	}

	public void ExitPopup() {
		isExitPopup = true;
#if UNITY_ANDROID
		// いかなる状況でもポップアップが必ず表示される。
		AndroidJavaClass plugin = new AndroidJavaClass("jp.basicinc.gamefeat.android.unity.GameFeatUnityPlugin");
		AndroidJavaClass  unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        //同期メソッドの呼び出し
		plugin.CallStatic("loadExitPopupAd", activity, gameObject.name);
#endif
	}

	// ポップアップが出たときに呼ばれるイベント。
	void didShowGameFeatPopup(string msg){
	}

	// 解放された後によばれるイベント。
	void didCloseGameFeatPopup(string msg){
	}

    // 終了ポップアップで解放をえらんだ場合。
	void didFinishGameFeatPopup(string msg){
		Application.Quit();
	}

	void failGameFeatPopupData(string msg){
		if(isExitPopup)
			Application.Quit();
	}
}
