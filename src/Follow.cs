using UnityEngine;

[ExecuteInEditMode]
public class Follow : MonoBehaviour
{
    public Transform   target;
    public Vector3     offset;
   
	// Update is called once per frame
	void LateUpdate () 
    {
        if(this.target)
           this.transform.position = this.target.position + this.offset;
	}
}
