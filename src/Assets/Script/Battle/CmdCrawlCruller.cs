/*
 * Grows this command's damage each time it finishes. EndCommand sets CRULLER_UP and rescales from
 * the setup damage by 25% per CrullerStep, so step 2 gives 150%.
 */
using UnityEngine;

public class CmdCrawlCruller : CmdContinuous
{
    
    private int InitialDamage;
    
    public override void SetupForMyChar(GameObject callItem)
    {
        base.SetupForMyChar(callItem);
        InitialDamage=BaseDamage;
    }
    
    public override void EndCommand()
    {
        scrStat.SetStatus(STATUS_TYPE.CRULLER_UP, true);
        BaseDamage=InitialDamage*(100+scrStat.CrullerStep*25)/100;
        Debug.Log("CrawlerCruller next step:" + scrStat.CrullerStep + " damage:" + BaseDamage);
    }
    
}
