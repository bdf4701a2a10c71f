/*
 * Boosts a player command when all three listed skill IDs are equipped: BaseDamage is scaled by
 * PowerUp percent (150 turns 80 into 120) and the CALORI status is set.
 */
using UnityEngine;

public class CmdCalori : CmdContinuous
{
    private bool isStrong;
    public int PowerUp=150;
    
    public override void SetupForMyChar(GameObject callItem)
    {
        base.SetupForMyChar(callItem);
        CheckEquipCalori();
        if(isStrong){
            BaseDamage=BaseDamage*PowerUp/100;
            transform.root.FindChild("Game/Battle/Status").GetComponent<Status>().SetStatus(STATUS_TYPE.CALORI, true);
        }
    }
    
    private void CheckEquipCalori()
    {
        string[] CaloriPartsStr=new string[]{"0056","0057","0058"};
        if(!scrMain){scrMain=transform.root.GetComponent<main>();}
        // Starts true and is cleared at the first listed ID that is missing from EquipSkill.
        isStrong=true;
        foreach(string s in CaloriPartsStr){
            bool check=false;
            foreach(string sk in scrMain.EquipSkill){
                if(s==sk){
                    check=true;
                }
            }
            if(!check){
                isStrong=false;
                break;
            }
        }
    }
}
