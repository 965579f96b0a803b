/*
 * Scrolls the object's material texture diagonally, adding scrollSpeed per second to both offset
 * axes.
 */
using UnityEngine;

public class TextureMover : MonoBehaviour
{
    public float scrollSpeed = 0.25f;
    Material mat;
    Vector2 offset = Vector2.zero;
    void Start()
    {
        mat = renderer.material;
    }

    void Update()
    {
        offset.x += Time.deltaTime * scrollSpeed;
        offset.y += Time.deltaTime * scrollSpeed;
        mat.mainTextureOffset = offset;
    }
}
