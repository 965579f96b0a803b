/*
 * Returns a GameObject's direct children sorted by name, or null for a null parent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UtilChildren:MonoBehaviour{
	public static Transform[] GetTransforms(GameObject parent){
		if(parent!=null){	
			SortedList sl=new SortedList(); 
			foreach(Transform t in parent.transform){
				// SortedList.Add throws on a duplicate key, so two same-named children make this
				// throw.
				sl.Add(t.name,t);
			}
			
			sl.Remove(parent.transform.name);
			
			Transform[] transforms=new Transform[sl.Count];
			
			for(int i=0;i<sl.Count;i++){
				transforms[i]=(Transform)sl.GetByIndex(i);
			}
			
			return transforms;
		}
	
		return null;
	}
}
