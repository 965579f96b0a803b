/*
 * Holds the settings for one throwable type; Awake loads its icon for the current resolution from
 * Resources, using iconName.
 */
using UnityEngine;

public class ProjectileInfo : MonoBehaviour 
{
	[System.NonSerialized]
	public Texture2D icon;
    public string iconName;
    public Rigidbody prefab;
    public Transform mesh = null;
    public string grenadeName = string.Empty;
    public int amountPerPickUp = 1;
    public float throwingDelay = 0.5f;
    public int damageToZombie = 10;
    /// <summary>
    /// Filled in by MapInitializer from damageToPlayer scaled by difficulty. Being non-serialized,
    /// it is not stored with the object and starts at 0 on every run.
    /// </summary>
    [System.NonSerialized]
    public int usedDamageToPlayer = 0;
    public int damageToPlayer = 5;
    public float lifetime = 1;
    public float damageDelay = 1;
    public AudioClip explodeSound;
    public AudioClip pickUpSound;
    public bool continousDamage = false;

    void Awake()
    {
        Game.Init();

        Debug.Log("Loading: " + "Gui/" + Game.GetResolutionUsed() + "/Weapons/" + iconName);
        icon = Resources.Load("Gui/" + Game.GetResolutionUsed() + "/Weapons/" + iconName, typeof(Texture2D)) as Texture2D;
    }
}
