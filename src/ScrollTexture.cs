/*
 * Scrolls the sprite's main texture horizontally, with the offset growing as Time.time times
 * scrollSpeed.
 */
using UnityEngine;

public class ScrollTexture : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    public float scrollSpeed = 0.5f;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        float offset = Time.time * scrollSpeed;
        // Sets the same main texture offset that mainTextureOffset would set.
        spriteRenderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
