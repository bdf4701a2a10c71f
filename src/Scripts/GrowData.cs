/*
 * Linear growth formulas, each mapping a level to a value: experience for the next player or skill
 * level, skill attack, player and enemy HP, enemy attack, and experience and coin rewards.
 */
using UnityEngine;

public class GrowData : MonoBehaviour {
    public int NextExp(int currentLevel)
    {
        // Level 1 needs 250 experience and level 2 needs 550.
        return currentLevel * 300 - 50;
    }
    public int SkillNextExp(int currentLevel)
    {

        return currentLevel * 120 + 30;
    }
    public int SkillNextExpFAST(int currentLevel)
    {

        return currentLevel * 60 + 40;
    }
    public int SkillNextExpLate(int currentLevel)
    {

        return currentLevel * 180 + 20;
    }
    public int SkillBaseAttack(int currentMyCharLevel)
    {

        return currentMyCharLevel * 20 + 100;   
    }
    public int SkillAttackRatio(int currentSkillLevel )
    {

        // Starts at 50 and rises by one every two skill levels, capped at 100 from level 100 on.
        // For example, level 7 gives 7 / 2 + 50 = 53.
        int temp = (currentSkillLevel / 2) + 50;
        if (temp > 100) { temp = 100; }
        return temp;
         
    }
    public int MaxHP(int currentLevel)
    {
        return currentLevel * 80 + 100;
    }
    public int EnemyMaxHP(int currentLevel)
    {
        return currentLevel * 80 + 100;
    }
    public int EnemyAttack(int currentLevel)
    {
        return currentLevel * 11 + 5;
    }
    public int DropExp(int currentLevel)
    {
        return currentLevel * 1 + 5;
    }
    public int PieceExp(int currentLevel)
    {
        // Rounds to the nearest whole number: level 10 gives 3 + 1 = 4.
        return Mathf.RoundToInt(currentLevel * 0.3f) + 1;
    }
    public int DropCoin(int currentLevel)
    {
        return currentLevel * 2 + 10;
    }
    public int PieceCoin(int currentLevel)
    {
        // Level 10 gives 4 + 2 = 6.
        return Mathf.RoundToInt(currentLevel * 0.4f) + 2;
    }

}
