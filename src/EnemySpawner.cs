/*
 * Spawns a random enemy prefab at a random spawn point whenever a countdown runs out, then resets
 * the countdown to a random time between MinTemp and MaxTemp. TempActual starts at its inspector
 * value, so 0 means a spawn on the first frame.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public Transform[] SpawnPoints;
    public GameObject[] Enemigos;
    public float MinTemp=1;
    public float MaxTemp = 3;
    public float TempActual;
    public bool GlobalSpace;
    // Update is called once per frame
    void Update()
    {
        if(TempActual > 0)
        {
            TempActual -= Time.deltaTime;
        }
        if(TempActual <= 0)
        {
            int PuntoAleatorio = Random.Range(0, SpawnPoints.Length);
            // With GlobalSpace the point's localPosition is used as the world position, which
            // equals its real position only when the parent has no offset. Rotation is local in
            // both branches.
            if (GlobalSpace == true)
            {
                GameObject ObjetoCopia = Instantiate(Enemigos[Random.Range(0, Enemigos.Length)], SpawnPoints[PuntoAleatorio].localPosition, SpawnPoints[PuntoAleatorio].localRotation);
                ObjetoCopia.SetActive(true);
                TempActual = Random.Range(MinTemp, MaxTemp);
            }
            else
            {
                GameObject ObjetoCopia = Instantiate(Enemigos[Random.Range(0, Enemigos.Length)], SpawnPoints[PuntoAleatorio].position, SpawnPoints[PuntoAleatorio].localRotation);
                ObjetoCopia.SetActive(true);
                TempActual = Random.Range(MinTemp, MaxTemp);
            }
        }
    }
}
