/*
 * A pickup that gives the player its configured grenade type when collected.
 */
using UnityEngine;

public class GrenadeDropItem : DropItem
{
    public GrenadeType whichGrenade;

    protected override void OnPicked(Player p)
    {
        p.PickUpGrenade(whichGrenade);
    }
}
