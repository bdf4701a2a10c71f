/*
 * Achievements button. When signed out it starts the base sign-in wait, and ProcessAfterSignedIn
 * then pushes local achievements from Menu/Achieve to the service before showing the achievements
 * list. When already signed in it only shows the list.
 */
using UnityEngine;

public class GoogleAchieve : GoogleButton {

    protected override void ButtonProcess()
    {
        if (!scrPGS.isSignedIn())
        {

            Debug.Log("- GoogleButton sign in started.");
            StartCoroutine(WaitForSignInProcess());
        }
        else
        {
            // show list of google
            scrPGS.GoogleShowAchieveList();
        }
    }

    protected override void ProcessAfterSignedIn()
    {
        transform.root.FindChild("Menu/Achieve").GetComponent<Achieve>().SendAchieveToGoogle();
        Debug.Log("- Google Achieve Button : send local achieve to Google achieve.");
        // show list of google
        scrPGS.GoogleShowAchieveList();
    }
}
