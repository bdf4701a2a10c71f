/*
 * Wraps the Play Games platform behind Unity's Social API. Awake activates it as Social.Active,
 * and the other methods sign in and out, open the achievements and leaderboard screens, and report
 * achievements and scores. Sign-in is asynchronous: SignInState becomes SIGN_IN_PROCESSING at once
 * and moves to success or failure in the callback. That callback also sets GoogleUserName and
 * refreshes the name on Menu/Title. Report results are only logged.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GooglePGS : MonoBehaviour {

    [HideInInspector]
    public SIGN_IN_STATE SignInState;
    [HideInInspector]
    public string GoogleUserName;

    void Awake()
    {
        // Activating in Awake, before any Start runs, makes Social.Active the Play Games platform
        // that the casts below rely on.
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    public void GoogleSignIn()
    {
        // Returning early leaves SignInState and GoogleUserName at whatever values they already
        // had.
        if (isSignedIn())
        {
            Debug.Log("- Google sign is already signed in user:" + Social.localUser.userName);
            return;
        }
        SignInState = SIGN_IN_STATE.SIGN_IN_PROCESSING;
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                GoogleUserName = Social.localUser.userName;
                SignInState = SIGN_IN_STATE.SIGN_IN_SUCCESS;
                Debug.Log("- Google sign in success. user:" + Social.localUser.userName);
            }
            else
            {
                SignInState = SIGN_IN_STATE.SIGN_IN_FAILURE;
                GoogleUserName = "Not signed in";
                Debug.Log("- Google sign in failure. user:" + GoogleUserName);
            }
            transform.root.FindChild("Menu/Title").GetComponent<Title>().RefreshGoogleUserName();
        });
    }

    public void GoogleSignOut()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
        // State and name change only if the platform reports the user as no longer authenticated;
        // otherwise SignInState keeps its previous value.
        if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated())
        {
            SignInState = SIGN_IN_STATE.SIGN_OUT;
            Debug.Log("- Google signed out. user:" + Social.localUser.userName);
            GoogleUserName = "Not signed in";
        }
        else
        {
            Debug.Log("- Google is NOT signed out. user:" + Social.localUser.userName);
        }
    }



    public bool isSignedIn()
    {
        if (Social.localUser.authenticated)
        {
            return true;
        }
        return false;
    }

	public void GoogleShowAchieveList()
	{
        Debug.Log("- Google show achieve : " + Social.localUser.userName);
		Social.ShowAchievementsUI();
    }
    public void GoogleSendAchieve(string id)
    {
        // Achievement reports are skipped when signed out. Reporting 100 percent progress marks
        // the achievement complete.
        if (!isSignedIn())
        {
            return;
        }
        Debug.Log("- Google SendAchieve : send achieve begin. id: " + id);
        Social.ReportProgress(id, 100.0f, (bool success) => {
            if (success)
            {
                Debug.Log(" -> Google SendAchieve : success. " + id);
            }
            else
            {
                Debug.Log(" -> Google SendAchieve : failure. " + id);
            }
        });
    }

    public void GoogleShowLeaderboard()
    {
        GoogleShowLeaderboard(string.Empty);
    }

    public void GoogleShowLeaderboard(string id)
    {
        // An empty id opens the screen listing every board. Any other value opens one board, an
        // overload found only on PlayGamesPlatform, hence the cast.
        if (id == string.Empty)
        {
            Debug.Log("- Google Show Leaderboard : ALL LIST: " + Social.localUser.userName);
            Social.ShowLeaderboardUI();
        }
        else
        {
            Debug.Log("- Google Show Leaderboard : show specified board : " + id);
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(id);
        }

    }

    public void GoogleUploadLeaderBoard(int score, string id)
    {

        Debug.Log("- Google UploadLeaderBoard : " + score + " -> id:" + id);
        Social.ReportScore(score, id, (bool success) =>
        {

            if (success)
            {
                Debug.Log(" -> Google UploadLeaderBoard : success upload score :" + score + " id:" + id);
            }
            else
            {
                Debug.Log(" -> Google UploadLeaderBoard : failure upload score :" + score + " id:" + id);
            }
        });
    }

}

/// <summary>
/// SIGN_OUT is the zero value, so a SignInState never assigned reads as signed out.
/// </summary>
public enum SIGN_IN_STATE : int {
	SIGN_OUT,
	SIGN_IN_PROCESSING,
	SIGN_IN_SUCCESS,
	SIGN_IN_FAILURE
}
