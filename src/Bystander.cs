/*
 * Makes the attached object's animations loop from the start.
 */
using UnityEngine;

public class Bystander : MonoBehaviour 
{
	void Start() 
	{
		animation.wrapMode = WrapMode.Loop;
	}
	
}
