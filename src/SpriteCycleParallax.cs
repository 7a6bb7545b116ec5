/*
 * Scrolls the SpriteCycle on this object from the target's x position and sets this object's local
 * y from the target's y, each scaled by factor. Layers with different factors therefore move at
 * different speeds.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteCycle))]
public class SpriteCycleParallax : MonoBehaviour
{
    public Transform    target;
    public Vector2      factor;
    private SpriteCycle spriteCicle;

    void Awake()
    {
        this.spriteCicle = this.GetComponent<SpriteCycle>();
    }
    
	// Use this for initialization
	void Start () 
    {
	    // Falls back to the main camera when no target is set.
	    if(!this.target && Camera.main)
            this.target = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (this.target && this.spriteCicle)
        {
            this.spriteCicle.position = this.target.position.x * this.factor.x;
            var position = this.transform.localPosition;
            position.y = this.target.position.y * this.factor.y;
            this.transform.localPosition = position;
        }
	}
}
