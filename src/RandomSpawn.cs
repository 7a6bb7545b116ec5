using UnityEngine;

public class RandomSpawn : MonoBehaviour
{
    public bool ActivarOBJS;
    public int Cuenta = 1;
    public GameObject[] Calls;
    public bool PonerDentroDeNivel = true;
    public bool _Destroy;
    // Start is called before the first frame update
    void Awake()
    {
      // On wake it moves under the level root, so a NivelStartup must exist.
      if(PonerDentroDeNivel)
      this.transform.parent = FindObjectOfType<NivelStartup>().transform;  

      if(ActivarOBJS)
      {
      for(int i = 0; i < Cuenta; i ++)
      {
        // Picks are uniform and can repeat; Calls must not be empty. Unassigned entries are
        // skipped.
        int Val = Random.Range(0, Calls.Length);

        if(Calls[Val] != null)
        {
            // A picked object is always active right after this, so a second random one is also
            // turned on.
            Calls[Val].gameObject.SetActive(true);
            if(Calls[Val].gameObject.activeSelf)
            {
                int Val2 = Random.Range(0, Calls.Length);
             if(Calls[Val2] != null)
             Calls[Val2].gameObject.SetActive(true);
            }
        }
            

        // The cleanup runs on the last pass of the loop.
        if(i >= Cuenta - 1)
        { if(_Destroy){Destroy(this.gameObject);}else{this.enabled = false;} }
        
      }
      }
      else
      {
      for(int i = 0; i < Cuenta; i ++)
      {
        int Val = Random.Range(0, Calls.Length);

        if(Calls[Val] != null)
        {GameObject gi = Instantiate(Calls[Val].gameObject, this.transform.localPosition, Quaternion.Euler(0,0,0));
        gi.transform.localPosition = this.transform.localPosition;
        }
                 
        if(i >= Cuenta - 1)
        {  if(_Destroy){Destroy(this.gameObject);}else{this.enabled = false;} }
        
      }
      }
    }

   
}
