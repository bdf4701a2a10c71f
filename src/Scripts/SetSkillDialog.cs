/*
 * Runs a modal slot picker for a bought skill item. The DialogProcess coroutine opens the dialog
 * through StartDialog, which hides the purchase UI and redraws the slot icons. It then polls taps
 * once per frame until slot "0", "1" or "2" or the back button is tapped, or Escape is pressed on
 * Android. EndDialog re-enables the hidden UI and deactivates the dialog.
 */
using UnityEngine;
using System.Collections;

public class SetSkillDialog : MonoBehaviour
{
    main scrMain;
    Utility scrUtil;

    public IEnumerator DialogProcess( GameObject PurchasedItem)
    {
        // StartDialog must run first because it caches scrMain and scrUtil, which the loop reads.
        StartDialog(PurchasedItem);
        while (true)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    break;
                }
            }

            if (input.isTap)
            {

                if (input.FirstHit)
                {
                    string tapName = input.FirstHit.collider.gameObject.name;
                    // Only these three object names count as slots, so TryParse always succeeds
                    // and gives an index from 0 to 2.
                    if (tapName == "0" || tapName == "1" || tapName == "2")
                    {
                        int no;
                        int.TryParse(tapName, out no);
                        // A non-empty entry means the slot is taken, so the skill item under ITEM
                        // with that name is detached before the new one is equipped.
                        if (scrMain.EquipSkill[no] != string.Empty)
                        {
                            transform.root.FindChild("ITEM/" + scrMain.EquipSkill[no]).GetComponent<SkillItem>().DetachSkill(no);
                            yield return null;
                        }
                        PurchasedItem.GetComponent<SkillItem>().EquipSkill(no);
                        scrUtil.SetSkillIcon(transform, no);
                        // The dialog stays open one second after the icon is redrawn.
                        yield return new WaitForSeconds(1.0f);
                        break;
                    }
                    else if (input.FirstHit.collider.gameObject.name == "Back(SkillDialog)")
                    {
                        break;
                    }
                }
            }

            // Waiting one frame per pass keeps the endless polling loop from blocking the game.
            yield return null;
        }

        EndDialog();
    }

    void StartDialog(GameObject PurchasedItem)
    {
        gameObject.SetActive(true);
        // UI OFF
        transform.parent.FindChild("Exit").gameObject.SetActive(false);
        transform.parent.FindChild("PurchaseDialog/Notice").gameObject.SetActive(false);
        transform.parent.FindChild("PurchaseDialog/OK").gameObject.SetActive(false);
        transform.parent.FindChild("PurchaseDialog/Cancel").gameObject.SetActive(false);
        transform.root.FindChild("UICameraPos/UI/PurchasePos").gameObject.SetActive(false);

        if (!scrMain)
        {
            scrMain = transform.root.GetComponent<main>();
        }

        if (!scrUtil)
        {
            scrUtil = transform.root.GetComponent<Utility>();
        }

        // Every slot icon is redrawn so the dialog shows the current equipment.
        for (int i = 0; i < scrMain.EquipSkill.Length; i++)
        {
            scrUtil.SetSkillIcon(transform, i);
        }

        if (scrMain.Japanese)
        {
            transform.FindChild("HowTo/Message").GetComponent<TextMesh>().text = "装備枠を選んでね";
        }
        else
        {
            transform.FindChild("HowTo/Message").GetComponent<TextMesh>().text = "Select a skill slot";
        }

    }

    void EndDialog()
    {
        // UI ON
        transform.parent.FindChild("PurchaseDialog/Notice").gameObject.SetActive(true);
        transform.parent.FindChild("PurchaseDialog/OK").gameObject.SetActive(true);
        transform.parent.FindChild("PurchaseDialog/Cancel").gameObject.SetActive(true);        
        transform.root.FindChild("UICameraPos/UI/PurchasePos").gameObject.SetActive(true);
        transform.parent.FindChild("Exit").gameObject.SetActive(true);
        gameObject.SetActive(false);
    }


}
