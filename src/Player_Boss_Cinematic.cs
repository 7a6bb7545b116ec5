/*
 * Plays a scripted player character in a boss cutscene. Update first walks it to StartPos with
 * animation slot 4, then plays slot 0 once x matches. After Move is set, it walks on to FinalPos
 * and plays slot 3 on arrival. Llamar_Funcion takes a value from 0 to 6. It plays an animation,
 * starts the walk, or swaps in the real player object at this position.
 */
using UnityEngine;

public class Player_Boss_Cinematic : MonoBehaviour
{

    /// <summary>
    /// Indexes 0 to 4 are played, so this needs at least five names.
    /// </summary>
    public string[] anims; 
    public Animator anim;

    public bool Move;
    public float Vel;

    public Transform StartPos;
    public Transform FinalPos;

    public GameObject PlayerGO;

    private bool StopStartPos;
    // Start is called before the first frame update
    void Start()
    {

    

        
    }

    // Update is called once per frame
    void Update()
    {
        // MoveTowards lands exactly on its target, so this exact x comparison ends the walk and
        // StopStartPos then latches.
        if(transform.position.x != StartPos.position.x && !StopStartPos)
        {
         anim.Play(anims[4]);  

         transform.position = Vector2.MoveTowards(transform.position, StartPos.position, Vel * Time.deltaTime);
         if(transform.position.x > StartPos.position.x)
         {
         // Turns to face left with a 180° y rotation when the start point lies to the left.
         transform.localRotation = Quaternion.Euler(0,180,0);
         }

        }
        else if(!StopStartPos)
        { 
            anim.Play(anims[0]);
            StopStartPos = true;
        }
        
        // Requires x at or past StartPos, so the second walk waits until the first one is done.
        if(Move && transform.position.x >= StartPos.position.x)
        {
          if(transform.position.x < FinalPos.position.x) 
          {
           transform.position = Vector2.MoveTowards(transform.position, FinalPos.position, Vel * Time.deltaTime);       
          }    
          else if(transform.position.x >= FinalPos.position.x)
          {
            anim.Play(anims[3]);
            Move = false;
          }
        }

       
    }


    public void Llamar_Funcion(int Valor)
    {
        // Every call first resets the rotation to face right, whatever the value.
        transform.localRotation = Quaternion.Euler(0,0,0);
        if(Valor == 0)
        {
            anim.Play(anims[0]);
        }

        if(Valor == 1)
        {
            anim.Play(anims[1]);
        }
            
        if(Valor == 2)
        {
            anim.Play(anims[2]);
        }

        if(Valor == 3)
        {
            anim.Play(anims[3]);
        }

        if(Valor == 4)
        {
            anim.Play(anims[4]);
        }

        if(Valor == 5)
        {
            Move = true;
        }
        
        // Value 6 ends the cutscene: the real player appears here in Idle and this object
        // deactivates.
        if(Valor == 6)
        {
            PlayerGO.transform.position = transform.position;
            PlayerGO.SetActive(true);
            PlayerGO.GetComponent<JugadorMov>().anim.Play("Idle");
            this.gameObject.SetActive(false);
        }
    }





}
