/*
 * Bends a four-point spline (origin, two control points, target) into a projectile arc that
 * stretches with target distance. Start caches the child transforms plus the authored
 * origin-to-target length and control heights, so it must run before the other calls; UpdateOrigin
 * should precede UpdateTarget, which measures from point 0.
 */
using UnityEngine;

// Helper mover for P1 script
public class SplinePathMover : MonoBehaviour {

	public GameObject SplineParent;
	public bool followMouse;
	
	private Transform[] mTransforms;
	private float initialLength;
	private float currentLength;
	private float traj1InitialY;
	private float traj2InitialY;
	private static int projectileLayerMask = 1 << 8;
	
	public float GetNormalizedLength()
	{
		// Ratio of the current to the authored span, e.g. 10 / 5 = 2; it stays 0 until
		// UpdateTarget runs.
		return currentLength / initialLength;
	}
	
	// Use this for initialization
	public void Start () {	
		mTransforms = UtilChildren.GetTransforms(SplineParent);
		initialLength = Vector3.Distance(mTransforms[3].position, mTransforms[0].position);
		
		traj1InitialY = mTransforms[1].position.y;
		traj2InitialY = mTransforms[2].position.y;
	}

	public void UpdateOrigin(Vector3 newPos) {
		mTransforms[0].position = newPos;
	}

	void UpdateTarget() {
		Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(mouseRay, out hit, Mathf.Infinity, projectileLayerMask)) {
			UpdateTarget(hit.point);
		}
	}

	public void UpdateTarget(Vector3 newTarget)
	{			
		// update trajectories
		Vector3 diff = newTarget - mTransforms[0].transform.position;
		currentLength = diff.magnitude;
		
		Vector3 tmp = mTransforms[1].position;
		// The first control point sits 32% of the way along, the second 60%.
		tmp.x = mTransforms[0].position.x + diff.x * 0.32f;
		tmp.z = mTransforms[0].position.z + diff.z * 0.32f;
		// Height scales with the span ratio; e.g. 4 * 0.5 = 2, below an origin at y 3, so it
		// becomes 3 * 0.84 = 2.52.
		tmp.y = traj1InitialY * (currentLength / initialLength);
		if (tmp.y < mTransforms[0].position.y)
		{
			tmp.y = mTransforms[0].position.y * 0.84f;
		}
		mTransforms[1].position = tmp;
		
		tmp = mTransforms[2].position;
		tmp.x = mTransforms[0].position.x + diff.x * .6f;
		tmp.z = mTransforms[0].position.z + diff.z * .6f;
		tmp.y = traj2InitialY * (currentLength / initialLength);
		if (tmp.y < mTransforms[0].position.y)
		{
			tmp.y = mTransforms[0].position.y * 0.54f;
		}
		mTransforms[2].position = tmp;
		
		mTransforms[3].position = newTarget;
	}
	
	// Update is called once per frame
	public void Update () {	
		if (followMouse) {
			// A raycast that misses layer 8 leaves the target where it was.
			UpdateTarget();
		}
	}
}
