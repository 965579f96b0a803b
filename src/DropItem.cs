/*
 * Base for pickups. An item expires after lifetime seconds unless it is picked up or
 * infiniteLifetime is set, and its timer halts while the game is paused. On a player's touch it
 * notifies the player and calls the OnPicked hook that subclasses fill in. It then reparents
 * itself under a new anchor 2.8 units above the player, which shrinks to nothing over grabDuration
 * and is then destroyed along with the item.
 */
using UnityEngine;

public class DropItem : MonoBehaviour 
{
    public float lifetime = 10;
    private float currentLifetime = 0;
    public bool infiniteLifetime = false;

    private bool got = false;

    private Transform anchor;
    public static float grabDuration = .4f;
    private float t;


    void OnTriggerEnter(Collider collision)
    {
        if(!got && collision.tag == "Player")
        {
            got = true;
            Player p = Player.GetPlayerScript(collision.gameObject);
            p.OnPickUpItem();
            OnPicked(p);

            anchor = new GameObject("anchor").transform;
            Transform playerTransform = collision.gameObject.transform;
            anchor.position = playerTransform.position + new Vector3(0, 2.8f, 0);
            anchor.parent = playerTransform;
            transform.parent = anchor;
        }
    }

    protected virtual void OnPicked(Player p)
    {
        
    }

    void Update()
    {
        if (!got)
        {
            if (PauseControl.isPaused)
                return;


            if (!infiniteLifetime)
            {
                currentLifetime += Time.deltaTime;
                if (currentLifetime >= lifetime)
                {
                    Destroy(gameObject);
                }
            }
        }
        else
        {
            // With grabDuration 0.4 and a time scale of 1, t reaches 1 after 0.4 seconds.
            t += Time.deltaTime * (Time.timeScale / grabDuration);
            anchor.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, Fade.Ease(t, Fade.EaseType.In));

            if (t >= 1f)
                Destroy(anchor.gameObject);
        }
    }
}
