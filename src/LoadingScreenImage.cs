/*
 * Holds a loading image, its finished-loading variant and a message area.
 */
using UnityEngine;

public class LoadingScreenImage : MonoBehaviour {
	public Texture2D image;
	public Texture2D imageFinishedLoading;
	public Rect messageRect;
}
