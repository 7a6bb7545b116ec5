/*
 * Forwards damage to the JefeAI found in the scene and adds the same amount to
 * GameManager.DañoTotalHecho. Start replaces any inspector references with scene lookups, so
 * DAR_DAÑO needs Start to have run first.
 */
using UnityEngine;

public class BossHurtBoxHandler : MonoBehaviour
{
    public Color ColorSangre = Color.white;
    public Color ColorSangreBack = Color.white;
    public Color ColorSangreOUTLINE = Color.white;
    public GameManager man;
    public JefeAI VidaBoss;

    [Space(24)]
    public GameObject BloodNormal;
    public GameObject BloodMasiva;
    public GameObject BloodUppercut;

    private void Start()
    {
        man = FindObjectOfType<GameManager>();
        VidaBoss = FindObjectOfType<JefeAI>();
    }

    private void Update()
    {

    }

    public void DAR_DAÑO(float dam)
    {
        man.DañoTotalHecho += dam;
        VidaBoss.Dar_Daño(dam);
    }
}
