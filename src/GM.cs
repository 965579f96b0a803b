/*
 * Static one-line wrappers over Unity's type-based lookups that cast the results to the requested
 * type.
 */
using UnityEngine;

public class GM{
	/*
	Class for calling common code shortcuts on one line.
	*/
	
	///// GameObject Methods /////

	public static T[] FindObjectsOfType<T>() {
		T[] objects = Object.FindObjectsOfType(typeof(T)) as T[];
		return objects;
	}
	
	///// Component Methods /////
	
	public static T GetComponent<T>(Component caller) where T : Component {
		T component = caller.GetComponent(typeof(T)) as T;
		return component;
	}

	public static T GetComponent<T>(GameObject caller) where T : Component {
		// Returns null for a null GameObject, so a GameObject.Find result can be passed straight
		// in.
		if(caller == null){
			return null;
		}
		
		T component = caller.GetComponent(typeof(T)) as T;
		return component;
	}
	
	public static T AddComponent<T>(GameObject parent) where T : Component {
		T component = parent.AddComponent(typeof(T)) as T;
		return component;
	}
	
	public static T[] GetComponentsInChildren<T>(Component parent) where T : Component {
		Component[] comps = parent.GetComponentsInChildren(typeof(T));
		// ConvertAll with an as-cast turns the untyped Component array into a T array. The
		// elements are already of type T because the lookup filtered by T.
		T[] ts = System.Array.ConvertAll(comps, ConvertTo<T>);
		return ts;
	}

	public static T[] GetComponentsInChildren<T>(GameObject parent) where T : Component {
		Component[] comps = parent.GetComponentsInChildren(typeof(T));
		T[] ts = System.Array.ConvertAll(comps, ConvertTo<T>);
		return ts;
	}

	private static T ConvertTo<T>(Component component) where T : Component{
		return component as T;
	}
}
