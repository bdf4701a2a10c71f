/*
 * Sign-in toggle button. When signed out it starts the base sign-in wait and afterwards shows the
 * user name on its Text child. When signed in it signs out, shows the resulting name, clears
 * useGoogle on the root save component and sets main.ReserveSave.
 */
using UnityEngine;

public class GoogleSignIn : GoogleButton {

    protected override void ButtonProcess()
    {
        if (!scrPGS.isSignedIn())
        {

            Debug.Log("- GoogleButton sign in started.");
            StartCoroutine(WaitForSignInProcess());
        }
        else
        {
            // sign out process
            scrPGS.GoogleSignOut();
            transform.FindChild("Text").GetComponent<TextMesh>().text = scrPGS.GoogleUserName;
            Debug.Log("- GoogleButton sign out. text:" + scrPGS.GoogleUserName);

            transform.root.GetComponent<save>().useGoogle = false;
            main.ReserveSave = true;
            Debug.Log("- SignInProcess : useGoogle FALSE");
        }
    }

    protected override void ProcessAfterSignedIn()
    {
        RefreshSignInUserName();
    }
    public void RefreshSignInUserName()
    {
        // The label is not updated while the button is inactive, so a name change made then shows
        // only at the next refresh.
        if (gameObject.activeInHierarchy == true)
        {
            transform.FindChild("Text").GetComponent<TextMesh>().text = scrPGS.GoogleUserName;
            Debug.Log("- GoogleButton sign in. text: " + scrPGS.GoogleUserName);
        }

    }

}
