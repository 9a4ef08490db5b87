/*
 * Scrolls a sprite's material texture horizontally at a constant speed over game time.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public float speed = 0.5f;
    Vector2 offset = new Vector2(0, 0);

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {

        // Time.time is scaled, so scrolling stops while timeScale is zero.
        offset.x = Time.time * speed;

        spriteRenderer.material.mainTextureOffset = offset;
    }
}
