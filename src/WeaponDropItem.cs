/*
 * A pickup that gives the player its configured weapon type when collected.
 */
using UnityEngine;

public class WeaponDropItem : DropItem
{
    public WeaponType whichWeapon;

    protected override void OnPicked(Player p)
    {
        p.PickUpWeapon(whichWeapon);
    }
}
