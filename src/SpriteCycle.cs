/*
 * Lays the listed sprites side by side and scrolls them as a looping strip. Setting position lays
 * them out again from zero, shifts each one by the position modulo the total width, wraps any that
 * leave the strip and then subtracts offset times the width. Awake and every inspector change
 * reset the position to zero.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SpriteCycle : MonoBehaviour
{
    public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
    [Range(0.0f, 1.0f)]
    public float                offset;
    
    public float position
    {
        get
        {
            return mPosition;
        }
        set
        {
            var scale = this.transform.localScale.x;

            mPosition = value;

            // Dividing by the local x scale turns the distance into local units; a zero or
            // negative scale skips the division.
            if (scale > 0.0f)
            {
                mPosition /= scale;
            }

            var currentPos = Vector3.zero;

            totalWidth = 0.0f;

            for (int i = 0; i < this.spriteRenderers.Count; i++ )
            {
                var spriteRenderer = this.spriteRenderers[i];

                if (!spriteRenderer || !spriteRenderer.sprite)
                    continue;

                spriteRenderer.transform.localPosition = currentPos;
                currentPos.x += spriteRenderer.sprite.bounds.size.x;
                this.totalWidth += spriteRenderer.sprite.bounds.size.x;
            }

            // For example, widths 2 and 3 give a totalWidth of 5, so position 12 gives a shift of
            // 2; C# % keeps the sign, so -12 gives -2.
            var offsetInPixels = mPosition % this.totalWidth;

            for (int i = 0; i < this.spriteRenderers.Count; i++)
            {
                var spriteRenderer = this.spriteRenderers[i];

                if (!spriteRenderer || !spriteRenderer.sprite)
                    continue;

                var pos = spriteRenderer.transform.localPosition +
                          Vector3.right * offsetInPixels;

                // A sprite fully past the left edge moves to the right end, and one at or past the
                // right end moves back by one width.
                if (pos.x <= -spriteRenderer.sprite.bounds.size.x)
                {
                    pos.x += this.totalWidth;
                }
                else if (pos.x >= this.totalWidth)
                {
                    pos.x -= this.totalWidth;
                }

                // offset is a fraction of the strip, so 0.5 with a width of 5 moves every sprite
                // 2.5 to the left.
                pos.x -= this.offset * this.totalWidth;
    
                spriteRenderer.transform.localPosition = pos;
            }
        }
    }

    private float mPosition;
    private float totalWidth = 1.0f;

    void Awake()
    {
        this.position = 0.0f;
    }
    
    void OnValidate()
    {
        this.position = 0.0f;
    }    
}
