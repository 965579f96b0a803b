using UnityEngine;

/// <summary>
/// Moves this object along a Catmull-Rom curve through the children of splineRoot (sorted by
/// name) in duration seconds. Node positions are taken when FollowSpline starts, so the path
/// object may be moved for the next shot. Holds while paused; at the end of a ONCE path the
/// rigidbody is left to physics.
/// </summary>
public class SplineController : MonoBehaviour {
	public GameObject splineRoot;
	public float duration = 10;
	public eOrientationMode orientationMode = eOrientationMode.NODE;
	public eWrapMode wrapMode = eWrapMode.ONCE;
	public eEndPointsMode endPointsMode = eEndPointsMode.AUTO;
	
	private Transform[] mTransforms;
	private Vector3[] mPoints;
	private Quaternion[] mRotations;
	private float mTime;
	private bool mFollowing = false;
	
	/// <summary>
	/// Only finds the nodes, so the engine's own later call leaves a follow under way alone.
	/// </summary>
	public void Start(){
		mTransforms = UtilChildren.GetTransforms(splineRoot);
	}
	
	public void FollowSpline(){
		if(mTransforms == null || mTransforms.Length < 2){
			Debug.LogError("SplineController: splineRoot needs at least two children.");
			return;
		}
		
		mPoints = new Vector3[mTransforms.Length];
		mRotations = new Quaternion[mTransforms.Length];
		for(int i = 0; i < mTransforms.Length; i++){
			mPoints[i] = mTransforms[i].position;
			mRotations[i] = mTransforms[i].rotation;
		}
		
		mTime = 0;
		mFollowing = true;
		MoveTo(0);
	}
	
	void Update(){
		if(!mFollowing || PauseControl.isPaused){
			return;
		}
		
		mTime += Time.deltaTime;
		if(mTime < duration){
			MoveTo(mTime / duration);
		}else if(wrapMode == eWrapMode.LOOP && duration > 0){
			mTime = mTime % duration;
			MoveTo(mTime / duration);
		}else{
			MoveTo(1);
			mFollowing = false;
			if(rigidbody != null){
				rigidbody.isKinematic = false;
				rigidbody.useGravity = true;
			}
		}
	}
	
	private void MoveTo(float t){
		// AUTO runs through every node, AUTOCLOSED also returns to the first, EXPLICIT uses the
		// first and last nodes only to shape the ends.
		int n = mPoints.Length;
		int first = (endPointsMode == eEndPointsMode.EXPLICIT && n >= 4) ? 1 : 0;
		int segments = (endPointsMode == eEndPointsMode.AUTOCLOSED) ? n : n - 1 - 2 * first;
		
		float f = t * segments;
		int i = Mathf.Min((int)f, segments - 1);
		f -= i;
		i += first;
		
		Vector3 p0 = mPoints[Index(i - 1)];
		Vector3 p1 = mPoints[Index(i)];
		Vector3 p2 = mPoints[Index(i + 1)];
		Vector3 p3 = mPoints[Index(i + 2)];
		Vector3 pos = (p1 * 2 + (p2 - p0) * f + (p0 * 2 - p1 * 5 + p2 * 4 - p3) * (f * f) + (p1 * 3 - p0 - p2 * 3 + p3) * (f * f * f)) * 0.5f;
		
		if(orientationMode == eOrientationMode.TANGENT){
			if(pos != transform.position){
				transform.rotation = Quaternion.LookRotation(pos - transform.position);
			}
		}else{
			transform.rotation = Quaternion.Slerp(mRotations[Index(i)], mRotations[Index(i + 1)], f);
		}
		transform.position = pos;
	}
	
	private int Index(int i){
		int n = mPoints.Length;
		if(endPointsMode == eEndPointsMode.AUTOCLOSED){
			return (i % n + n) % n;
		}
		return i < 0 ? 0 : Mathf.Min(i, n - 1);
	}
}
