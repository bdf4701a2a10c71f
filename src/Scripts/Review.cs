/*
 * A tap on its own collider, while no dialog is open, shows a review prompt. It plays its
 * animation, hides the top icon on the title scene, and opens the ReviewInfo panel with a
 * language-specific message over a light blue fade. It then waits for a fresh tap: OK opens url,
 * and any other collider plays the Cancel animation. Every outcome then restores the fade and the
 * title icon, clears the tap and main.isDialog, and destroys the panel.
 */
using UnityEngine;
using System.Collections;

public class Review : MonoBehaviour {

    string url = "https://play.google.com/store/apps/details?id=com.BravaFen.PuzzleJourney";

    /// <summary>
    /// レビュー
    /// このスクリプトは Total で使用しているので、シーンチェックなどは必要なし
    /// </summary>
    private void Update () {
        if (main.isDialog)
        {
            return;
        }
        if (input.isTap)
        {
            if (input.FirstHit)
            {
                if (input.FirstHit.collider.GetInstanceID() == GetComponent<Collider2D>().GetInstanceID() )
                {
                    // An existing ReviewInfo panel stops a second tap from stacking another
                    // prompt.
                    if (transform.root.FindChild("UICameraPos/UI/ReviewInfo"))
                    {
                        Debug.Log("ReviewInfo already created. abort.");
                        return;
                    }
                    StartCoroutine(OpenReviewInfo());
                }
            }
        }
	}

    public IEnumerator OpenReviewInfo()
    {
        GetComponent<Animation>().Play();
        // The flag is set before the half-second wait, so handlers that check isDialog ignore taps
        // during the button animation.
        main.isDialog = true;
        yield return new WaitForSeconds(0.5f);

        GMAdStir AdStirTop = transform.root.FindChild("UICameraPos/AdStir").GetComponent<GMAdStir>();
        if (main.Scene == SCENE_ID.TITLE)
        {
            AdStirTop.HideIcon();
        }

        GameObject g = (GameObject)Instantiate(Resources.Load("System/ReviewInfo"));
        g.name = "ReviewInfo";
        Vector3 pos = g.transform.localPosition;
        g.transform.parent = transform.root.FindChild("UICameraPos/UI");
        g.transform.localPosition = pos;
        if (transform.root.GetComponent<main>().Japanese)
        {
            g.transform.FindChild("Text").GetComponent<TextMesh>().text = "遊んでくれてありがとう！\nよろしければレビューもぜひ！\n劇団員の生きるちからになります。\n\n不具合や要望などは\nサポート係までご一報ください。";
        }
        else
        {
            g.transform.FindChild("Text").GetComponent<TextMesh>().text = "Thank you for playing!\nWill you review this app?\nYour review brings us up.\n\nIf you have a trouble or demand,\nplease send to support via e-mail.";
        }

        fade scrFade = transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>();
        // The current fade colour and type are kept for the closing step.
        Color fadeCol = scrFade.GetFadeColor();
        FADE_TYPE fadeType = scrFade.GetFadeType();
        scrFade.StartFade(new Color(0.8f, 0.9f, 1f, 0.8f), 0.2f, FADE_TYPE.DIALOG_BG);


        // Waits for the held tap to end and then for a new one, so the answer is a separate tap.
        while (input.isTap)
        {
            yield return null;
        }
        while (!input.isTap)
        {
            yield return null;
        }

        if (input.FirstHit)
        {
            if (input.FirstHit.collider.name == "OK" )
            {
                g.transform.FindChild("OK").GetComponent<Animation>().Play();
                yield return new WaitForSeconds(0.5f);
                // After the URL is opened, the dialog is still closed by the steps below.
                Application.OpenURL(url);
            }
            else
            {
                g.transform.FindChild("Cancel").GetComponent<Animation>().Play();
                yield return new WaitForSeconds(0.5f);
            }
        }

        scrFade.StartFade(fadeCol, 0.2f, fadeType);
        // The icon is shown again only on the title scene, matching the hide step above.
        if (main.Scene == SCENE_ID.TITLE)
        {
            AdStirTop.ShowIcon();
        }
        input.isTap = false;
        main.isDialog = false;
        Destroy(g);
    }
}
