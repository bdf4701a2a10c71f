/*
 * Drives a tappable button that mirrors Google Play Games sign-in state and lets subclasses act on
 * taps through ButtonProcess. WaitForSignInProcess signs in, polls until the outcome is known,
 * then loads cloud data through WaitForLoadCloud before calling ProcessAfterSignedIn.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;

public class GoogleButton : MonoBehaviour
{
	protected GooglePGS				scrPGS;
	protected Animator				Anim;

	private void Awake()
	{
		scrPGS							= transform.root.FindChild( "System" ).GetComponent<GooglePGS>();
		Anim							= GetComponent<Animator>();
	}

	private void Update()
	{
		// Each block acts only when the animator flag disagrees with the sign-in state, so the
		// SignIn child toggles once per change rather than every frame.
		if( scrPGS.isSignedIn() && !Anim.GetBool( "isSignedIn" ) ) {
			Anim.SetBool( "isSignedIn", true );
		transform.FindChild( "SignIn" ).gameObject.SetActive( false );
		}
		if( !scrPGS.isSignedIn() && Anim.GetBool( "isSignedIn" ) ) {
			Anim.SetBool( "isSignedIn", false );
		transform.FindChild( "SignIn" ).gameObject.SetActive( true );
		}
		// Taps are ignored while main.isDialog is set, though the sign-in display above still
		// updates.
		if( main.isDialog ) return;
		// A tap counts only when the first hit collider is this object's own Collider2D.
		if( input.isTap && input.FirstHit && input.FirstHit.collider.GetInstanceID() == GetComponent<Collider2D>().GetInstanceID() ) {
			Anim.SetTrigger( "PushButton" );
			ButtonProcess();
		}
	}

	protected virtual void ButtonProcess()
	{
	}

	protected virtual void ProcessAfterSignedIn()
	{
	}

	//サインインして、完了までを待機するコルーチン
	protected IEnumerator WaitForSignInProcess()
	{
		GooglePGS scrPGS		= transform.root.FindChild( "System" ).GetComponent<GooglePGS>();
		scrPGS.GoogleSignIn();

		// Polls once per frame; a pending state just yields again.
		while( true ) {
			if( scrPGS.SignInState == SIGN_IN_STATE.SIGN_IN_SUCCESS ) {
				Debug.Log( "- GoogleButton : sign in success!" );
				Debug.Log( "- SignInProcess : wait for load cloud process..." );
				yield return StartCoroutine( WaitForLoadCloud() );
				Debug.Log( "- SignInProcess : wait for load cloud process...DONE." );
				ProcessAfterSignedIn();
				break;
			} else if( scrPGS.SignInState == SIGN_IN_STATE.SIGN_IN_FAILURE ) {
				Debug.Log( "- GoogleButton : sign in failure. abort." );
				yield break;
			}
			yield return null;
		}
	}

	private IEnumerator WaitForLoadCloud()
	{
		save scrSave			= transform.root.GetComponent<save>();
		scrSave.LoadData( STRAGE_ACCESS_TYPE.CLOUD_ONLY );
		while( scrSave.isLoadingStrage ) yield return null;
		// Runs only after isLoadingStrage clears.
		scrSave.useGoogle		= true;
		main.ReserveSave		= true;
		Debug.Log( "- SignInProcess : useGoogle TRUE / reserve save" );
	}
}
