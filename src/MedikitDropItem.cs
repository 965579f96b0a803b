/*
 * A pickup that heals the player by healAmount, 25 by default, when collected.
 */
using UnityEngine;


public class MedikitDropItem : DropItem
{
    public int healAmount = 25;

    protected override void OnPicked(Player p)
    {
        p.Heal(healAmount);
    }
}
