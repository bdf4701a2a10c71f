/*
 * A tap on its own collider, while no dialog is open, runs a reset dialog: a red background fade
 * and a warning panel whose OK button appears after three seconds, then a wait for a fresh tap.
 * Tapping OK wipes the save data, consumes the whole candy balance, restores the Google and
 * language settings, saves, and shows a completion message until OK is tapped again. A tap on
 * another collider plays the Cancel animation. Every outcome ends by restoring the earlier fade,
 * clearing the tap and main.isDialog, and destroying the panel.
 */
using UnityEngine;
using System.Collections;

public class ResetAllData : MonoBehaviour {

    /// <summary>
    /// Resets the all data.
    /// このスクリプトは Title で使用しているので、シーンチェックなどは必要なし
    /// </summary>
	private void Update () {
        // The shared main.isDialog flag blocks these taps while any dialog is open, including this
        // one once ResetAllProcess sets it.
        if (main.isDialog)
        {
            return;
        }
        if (input.isTap)
        {
            if (input.FirstHit) { 
                if (input.FirstHit.collider.GetInstanceID() == GetComponent<Collider2D>().GetInstanceID() )
                {
                    // An existing WarningReset panel under the UI stops a second tap from stacking
                    // another dialog.
                    if (transform.root.FindChild("UICameraPos/UI/WarningReset"))
                    {
                        Debug.Log("WarningReset already created. abort.");
                        return;
                    }
                    StartCoroutine(ResetAllProcess());
                }
            }
        }
	}

    IEnumerator ResetAllProcess()
    {
        main.isDialog = true;
        fade scrFade = transform.root.FindChild("UICameraPos/Fade").GetComponent<fade>();
        // The current fade colour and type are kept so the closing step can return the screen to
        // how it was.
        Color fadeCol = scrFade.GetFadeColor();
        FADE_TYPE fadeType = scrFade.GetFadeType();
        scrFade.StartFade(new Color(1f, 0f, 0f, 0.9f), 1f, FADE_TYPE.DIALOG_BG);

        GetComponent<Animation>().Play();
        yield return new WaitForSeconds(1f);

        GameObject g = (GameObject)Instantiate(Resources.Load("System/WarningReset"));
        g.name = "WarningReset";
        Vector3 pos = g.transform.localPosition;
        g.transform.parent = transform.root.FindChild("UICameraPos/UI");
        g.transform.localPosition = pos;
        if ( transform.root.GetComponent<main>().Japanese)
        {

            g.transform.FindChild("Text").GetComponent<TextMesh>().text = "・機器本体のセーブデータ\n・Googleのクラウドデータ\n・購入したアイテムデータ\n　　　がすべて初期化されます！\nほんとうに初期化していいですか？";
        }
        else
        {
            g.transform.FindChild("Text").GetComponent<TextMesh>().text = "This will DELETE\n- Saved data in your device\n- Saved data in Google cloud\n- Purchased items in this app\nOK to delete?";
        }
        yield return new WaitForSeconds(3f);
        g.transform.FindChild("OK").gameObject.SetActive(true);

        // Waiting for the held tap to end and then for a new one means the answer must be a
        // separate tap.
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
            if (input.FirstHit.collider.name == "OK" ){
                g.transform.FindChild("OK").GetComponent<Animation>().Play();
                yield return new WaitForSeconds(1f);
                // save and download all save data from server
                save scrSave = transform.root.GetComponent<save>();
                main scrMain = transform.root.GetComponent<main>();
                // useGoogle and Japanese are copied before NewAllData and written back after it,
                // so these two settings survive the reset.
                bool google = scrSave.useGoogle;
                bool japanese = scrMain.Japanese;
                // all data reset
                scrSave.NewAllData();

                // coin soomla reset
                SoomStoreMain scrSoom = transform.root.FindChild("System").GetComponent<SoomStoreMain>();
                int soom = scrSoom.GetCandyCurrency();
                // Consumes the whole balance read just before.
                scrSoom.ConsumeCandy(soom, true);

                //  init save variable except score
                scrSave.useGoogle = google;
                scrMain.Japanese = japanese;

                // save all data
                scrSave.SaveData();
                // The save is polled every frame through isSavingStrage, and the completion screen
                // waits until it is done.
                while (scrSave.isSavingStrage)
                {
                    yield return null;
                }
                yield return new WaitForSeconds(1f);
                g.transform.FindChild("Cancel").gameObject.SetActive(false);
                Transform childOK = g.transform.FindChild("OK");
                // With Cancel hidden, OK is moved to local x 0 as the only button.
                pos = childOK.localPosition;
                pos.x = 0f;
                childOK.localPosition = pos;
                g.transform.FindChild("charDone").gameObject.SetActive(true);

                if (transform.root.GetComponent<main>().Japanese)
                {
                    g.transform.FindChild("Text").GetComponent<TextMesh>().text = "セーブデータの\nリセットが完了しました";
                }
                else
                {
                    g.transform.FindChild("Text").GetComponent<TextMesh>().text = "Finished to reset\n all save data.";
                }

                // redraw soomla candy state
                transform.root.GetComponent<main>().RedrawCoinCandyLevel();
                // Only a tap on OK ends this loop; other taps are ignored, so the completion panel
                // stays open until OK is pressed.
                while (true)
                {
                    if (input.isTap)
                    {
                        if (input.FirstHit)
                        {
                            if (input.FirstHit.collider.name == "OK"){
                                break;
                            }
                        }
                    }
                    yield return null;
                }
            }
            else
            {
                g.transform.FindChild("Cancel").GetComponent<Animation>().Play();
                yield return new WaitForSeconds(0.5f);
            }
        }

        scrFade.StartFade(fadeCol, 0.2f, fadeType);
        // Clearing the tap keeps the closing tap from being handled again once isDialog turns
        // false.
        input.isTap = false;
        main.isDialog = false;
        Destroy(g);
    }
}
