/*
 * Turns the object to face the direction of horizontal input and feeds the input's absolute size
 * to the Animator's Forward value.
 */
using UnityEngine;

public class CharacterMotion : MonoBehaviour 
{
    private Animator animator;

	// Use this for initialization
	void Start () 
    {
        this.animator = this.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () 
    {
        var axis  = Input.GetAxis("Horizontal");
        var angle = this.transform.localEulerAngles;

        // With an axis of exactly 0 neither branch runs, so the last facing is kept.
        if (axis < 0)
        {
            angle.y = 180;
        } 
        
        if (axis > 0)
        {
            angle.y = 0;
        }

        this.transform.localRotation = Quaternion.Euler(angle);

        this.animator.SetFloat("Forward", Mathf.Abs(axis));
	}
}
