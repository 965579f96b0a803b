/*
 * Drops an object with growing speed until a downward ray hits the Ground layer, then sets it 0.3
 * units above the hit point and stops moving it.
 */
using UnityEngine;

public class SimpleGravity : MonoBehaviour 
{
    float yVel;
    public float gravitySpeed = 0.5f;

    bool touchedGround = false;

    int raycastMask = 0;
	// Use this for initialization
	void Start () 
    {
        raycastMask = 1 << LayerMask.NameToLayer("Ground");
        yVel = gravitySpeed;
	}

    // Update is called once per frame
    void Update()
    {
        if (!touchedGround)
        {
            RaycastHit hit;
            // Checking twice this frame's fall distance finds the ground before the object can
            // pass through it.
            float dist = yVel * Time.deltaTime * 2;
            Debug.DrawRay(transform.position, -Vector3.up * dist, Color.red);
            if (Physics.Raycast(transform.position, -Vector3.up, out hit, dist, raycastMask))
            {
                touchedGround = true;
                transform.position = hit.point + new Vector3(0, 0.3f, 0);
            }
            else
            {
                // Speed grows by gravitySpeed each frame, not each second, so the fall rate
                // depends on the frame rate.
                yVel += gravitySpeed;
                transform.Translate(0, -yVel * Time.deltaTime, 0);
                // Below y = -50 the object is lifted 55 units and its speed is reset, so it falls
                // again.
                if (transform.position.y < -50)
                {
                    Debug.LogWarning("Fell through the ground");
                    yVel = 0;
                    transform.Translate(0, 55, 0);
                }
            }
        }
    }
}
