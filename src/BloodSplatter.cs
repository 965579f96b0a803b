/*
 * Lets a splatter sit still for twenty seconds, then sinks it one unit per second; once destroy
 * has been set, it removes itself after dropping below y = 0.
 */
using UnityEngine;
using System.Collections;

public class BloodSplatter : MonoBehaviour 
{
	public bool destroy = false;
	
	bool move = false;
	
	void AutoDestroy()
	{
		destroy = true;
	}
	// Use this for initialization
	IEnumerator Start () 
	{	
		yield return new WaitForSeconds(20);
		move = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (move)
		{
			Vector3 pos = transform.position;
			pos.y -= 1 * Time.deltaTime;
			transform.position = pos;
			
			if (destroy)
			{
				if (transform.position.y < 0)
				{
					Destroy(gameObject);
				}
			}
		}
	}
}
