/*
 * Builds a weighted table of pickup types and draws a random pickup prefab from it. Each enabled
 * type adds as many entries as its rarity value, so larger values make that type more likely.
 * Several types are added only in the full version, and the medikit weight is scaled by the stored
 * Difficulty. Init must run before PickDropItemToSpawn, which loads the chosen prefab from
 * Resources.
 */
using UnityEngine;
using System.Collections.Generic;

public class DropItems : MonoBehaviour 
{
    public bool spawnRevolver = true;

    /// <summary>
    /// Number of table entries this type gets; 0 leaves the type out even when spawnRevolver is
    /// true.
    /// </summary>
    public int revolverRarity = 1;

    public bool spawnPumpShotgun = true;

    public int pumpShotgunRarity = 1;

    public bool spawnMP5SubmachineGun = true;

    public int mP5SubmachineGunRarity = 1;

    public bool spawnM4AssaultRifle = true;

    public int m4AssaultRifleRarity = 1;

    public bool spawnAK47AssaultRifle = true;

    public int aK47AssaultRifleRarity = 1;

    public bool spawnFrag = true;

    public int fragRarity = 1;

    public bool spawnMolotov = true;

    public int molotovRarity = 1;

    public bool spawnLandmine = true;

    public int landmineRarity = 1;

    public bool spawnMedikit = true;

    public int medikitRarity = 1;
    /// <summary>
    /// Medikit weight actually used after the difficulty adjustment in InitializeDropItemTable.
    /// </summary>
    int usedMedikitRarity = 1;

    /// <summary>
    /// Holds one entry per unit of weight, so a type with rarity 3 appears three times.
    /// </summary>
    List<DropItemType> dropItemTable = new List<DropItemType>();

	// Use this for initialization
	
    void InitializeDropItemTable()
    {
        // Clearing first lets Init run again without stacking the old entries.
        dropItemTable.Clear();


        int difficulty = PlayerPrefs.GetInt("Difficulty", 1);

        usedMedikitRarity = medikitRarity;
        // For example, medikitRarity 3 gives 6 entries at difficulty 0, 3 at difficulty 1, and 3 /
        // 2 = 1 at difficulty 2 by integer division.
        if (difficulty == 0)
        {
            usedMedikitRarity = medikitRarity * 2;
        }
        else if (difficulty == 2)
        {
            usedMedikitRarity = medikitRarity / 2;
            // The floor of 1 keeps at least one medikit entry at difficulty 2 whenever medikits
            // are added, even when medikitRarity is 1 or 0.
            if (usedMedikitRarity < 1)
            {
                usedMedikitRarity = 1;
            }
        }

        if (spawnRevolver)
        {
            for (int i = 0; i < revolverRarity; i++)
            {
                dropItemTable.Add(DropItemType.Revolver);
            }
        }

        if (spawnPumpShotgun)
        {
            for (int i = 0; i < pumpShotgunRarity; i++)
            {
                dropItemTable.Add(DropItemType.PumpShotgun);
            }
        }

        // The MP5, M4, molotov, landmine and medikit are added only when Game.IsFullVersion()
        // holds.
        if (spawnMP5SubmachineGun && Game.IsFullVersion())
        {
            for (int i = 0; i < mP5SubmachineGunRarity; i++)
            {
                dropItemTable.Add(DropItemType.MP5SubmachineGun);
            }
        }

        if (spawnM4AssaultRifle && Game.IsFullVersion())
        {
            for (int i = 0; i < m4AssaultRifleRarity; i++)
            {
                dropItemTable.Add(DropItemType.M4AssaultRifle);
            }
        }

        if (spawnAK47AssaultRifle)
        {
            for (int i = 0; i < aK47AssaultRifleRarity; i++)
            {
                dropItemTable.Add(DropItemType.Ak47AssaultRifle);
            }
        }

        if (spawnFrag)
        {
            for (int i = 0; i < fragRarity; i++)
            {
                dropItemTable.Add(DropItemType.Frag);
            }
        }

        if (spawnMolotov && Game.IsFullVersion())
        {
            for (int i = 0; i < molotovRarity; i++)
            {
                dropItemTable.Add(DropItemType.Molotov);
            }
        }

        if (spawnLandmine && Game.IsFullVersion())
        {
            for (int i = 0; i < landmineRarity; i++)
            {
                dropItemTable.Add(DropItemType.Landmine);
            }
        }

        if (spawnMedikit && Game.IsFullVersion())
        {
            for (int i = 0; i < usedMedikitRarity; i++)
            {
                dropItemTable.Add(DropItemType.Medikit);
            }
        }

        // Shuffling changes only the order of entries, not the odds, since the pick below draws a
        // uniform random index.
        UtilShuffle.Do(dropItemTable);
        UtilShuffle.Do(dropItemTable);
        UtilShuffle.Do(dropItemTable);
        UtilShuffle.Do(dropItemTable);
    }

    public void Init()
    {
        InitializeDropItemTable();
    }

    public Transform PickDropItemToSpawn()
    {
        // Random.Range with int arguments excludes the upper bound, so idx can be any entry. The
        // table must not be empty: Init must have run, and at least one type must have a positive
        // weight.
        int idx = Random.Range(0, dropItemTable.Count);

        DropItemType whichOne = dropItemTable[idx];

        // Each type maps to a prefab path under Resources; the result is null if that prefab is
        // missing or has no Transform.
        if (whichOne == DropItemType.Revolver)
        {
            const string revolverDropPath = "DropItems/RevolverDropItem";

            return Resources.Load(revolverDropPath, typeof(Transform)) as Transform;
        }
        else if (whichOne == DropItemType.PumpShotgun)
        {
            const string shotgunDropPath = "DropItems/PumpShotgunDropItem";

            return Resources.Load(shotgunDropPath, typeof(Transform)) as Transform;
        }
        else if (whichOne == DropItemType.MP5SubmachineGun)
        {
            const string mp5DropPath = "DropItems/MP5SMGDropItem";

            return Resources.Load(mp5DropPath, typeof(Transform)) as Transform;
        }
        else if (whichOne == DropItemType.M4AssaultRifle)
        {
            const string m4DropPath = "DropItems/M4AssaultRifleDropItem";

            return Resources.Load(m4DropPath, typeof(Transform)) as Transform;
        }
        else if (whichOne == DropItemType.Ak47AssaultRifle)
        {
            const string ak47DropPath = "DropItems/Ak47AssaultRifleDropItem";

            return Resources.Load(ak47DropPath, typeof(Transform)) as Transform;
        }
        else if (whichOne == DropItemType.Frag)
        {
            const string fragDropPath = "DropItems/FragGrenadeDropItem";

            return Resources.Load(fragDropPath, typeof(Transform)) as Transform;
        }
        else if (whichOne == DropItemType.Molotov)
        {
            const string molotovDropPath = "DropItems/MolotovDropItem";

            return Resources.Load(molotovDropPath, typeof(Transform)) as Transform;
        }
        else if (whichOne == DropItemType.Landmine)
        {
            const string landmineDropPath = "DropItems/LandmineDropItem";

            return Resources.Load(landmineDropPath, typeof(Transform)) as Transform;
        }
        else if (whichOne == DropItemType.Medikit)
        {
            const string medikitDropPath = "DropItems/MedikitDropItem";

            return Resources.Load(medikitDropPath, typeof(Transform)) as Transform;
        }

        // Reached only for a type that none of the branches above handle.
        Debug.LogError("Unknown DropItem type to spawn. idx: " + idx);

        return null;
    }
}
