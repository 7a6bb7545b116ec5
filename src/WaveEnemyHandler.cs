/*
 * When this object's EnemyAI has no health left, sets the given enemy's dio flag, has the wave
 * manager count one defeat, and disables this component.
 */
using UnityEngine;

public class WaveEnemyHandler : MonoBehaviour
{
    EnemyAI main;
    public WaveModeGameManager manager;
    void Start()
    {
        main = GetComponent<EnemyAI>();
        manager = FindObjectOfType<WaveModeGameManager>();
    }
    public void QuitarEnem(EnemyAI a)
    {
        if(main.Vida <= 0)
        {
            a.dio = true;
            manager.RestarEnemigo();
            this.enabled = false;
        }
    }
}
