/*
 * Leaderboard button. It signs in through the base wait when needed. When already signed in, or
 * after sign-in, it opens the leaderboard UI on InitialOpenBoard.
 */
using UnityEngine;

public class GoogleLeaderBoard : GoogleButton {

    /// <summary>
    /// Left empty, this opens the list of all boards; otherwise it is passed to GooglePGS as a
    /// single board id.
    /// </summary>
    public string InitialOpenBoard = string.Empty;

    protected override void ButtonProcess()
    {
        if (!scrPGS.isSignedIn())
        {

            Debug.Log("- GoogleButton sign in started.");
            StartCoroutine(WaitForSignInProcess());
        }
        else
        {
            scrPGS.GoogleShowLeaderboard(InitialOpenBoard);
        }
    }

    protected override void ProcessAfterSignedIn()
    {
        Debug.Log("- Google Leader Board Button : send local score to Google leader board.");
        // show list of google
        scrPGS.GoogleShowLeaderboard(InitialOpenBoard);

    }

}
