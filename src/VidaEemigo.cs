/*
 * Handles this enemy's contact with the player: sounds, movement, damage, death and conversion.
 * Start caches the player's SaludJugador, the AudioSource, the GameManager and the HittSkill on
 * AI.HitPanelSkill, and the other methods rely on those references. A fatal result locks pausing,
 * arms the reset key and, when a wave manager is registered, starts Game_Over. The last two
 * methods set flags on every other active EnemyAI.
 */
using UnityEngine;
public class VidaEemigo : MonoBehaviour
{
    SaludJugador hp;
    public EnemyAI AI;
    public AudioClip[] Sonidos;
    AudioSource src;
    GameManager manager;
    public string TransfurNombreOtro;
    HittSkill h;
    void Start()
    {
        hp = AI.Player.GetComponent<SaludJugador>();
        src = GetComponent<AudioSource>();
        manager = FindObjectOfType<GameManager>();
        h = AI.HitPanelSkill.GetComponent<HittSkill>();
    }
    public void DarSonido(int ID)
    {
        src.PlayOneShot(Sonidos[ID]);
    }
    public void Moverse(int Valor)
    {
        // Only 0 and 1 change AI.Moverse; any other value leaves it as it is.
        if(Valor == 0)
        {
            AI.Moverse = false;
        }
        if(Valor == 1)
        {
            AI.Moverse = true;
        }
    }
    public void DañarJugadorLatex(int Daño)
    {
        // Resets the battle timer to 5 and adds the unscaled damage to the total, even when the
        // hit is then ignored.
        manager.TiempoEnBatalla = 5;
        manager.DañoTotalRecibido += Daño;
        // Uses health from before this hit: with MaximaSalud 100, the low-health UI shows only if
        // Actual was already under 25.
        hp.HPBajaUI.SetActive(hp.Actual < hp.MaximaSalud / 4f);
        if (h.AI == AI)
        {
            if (!manager.ModoHardcore)
            {
                hp.Actual -= Daño;
            }
            else
            {
                // Hardcore doubles the hit, so a Daño of 10 removes 20.
                hp.Actual -= Daño * 2;
            }
            h.gameObject.SetActive(true);
            hp.BarraVida.fillAmount = hp.Actual / hp.MaximaSalud;
            if (hp.Actual <= 0)
            {
                manager.ResetearElJuegoTecla = true;
                manager.PausarJuegoEntero = false;
                manager.PuedePausar = false;
                // m is the wave-mode manager. When it is null, death only plays the animation.
                if (manager.m)
                {
                    manager.Hacer_Slow_motion(true);
                    manager.m.StartCoroutine(manager.m.Game_Over());
                }
                manager.ResetearElJuegoTecla = true;
                AI.anim.Play("GrabbedDeath");
            }
        }
        else
        {
            // Another enemy owns the hit panel, so this one lets go and returns to Idle.
            AI.anim.SetBool("Agarre", false);
            AI.anim.Play("Idle");
        }
    }
    public void Transfurmar()
    {
        // Acts only when TransfurNombreOtro is empty. Health is forced to zero, so the bar empties
        // and GrabbedDeath plays.
        if (TransfurNombreOtro == "")
        {
            manager.ResetearElJuegoTecla = true;
            manager.PausarJuegoEntero = false;
            manager.PuedePausar = false;
            hp.Actual = 0;
            hp.BarraVida.fillAmount = hp.Actual / hp.MaximaSalud;
            if (hp.Actual <= 0)
            {
                AI.anim.Play("GrabbedDeath");
            }
        }
    }
    public void ResetearJuego()
    {
        FindObjectOfType<GameManager>().Cubrir = true;
    }
    public void TRANSFURMAR_NOMBRE()
    {
        manager.PausarJuegoEntero = false;
        manager.PuedePausar = false;
        if (manager.m)
        {
            manager.Hacer_Slow_motion(true);
            manager.m.StartCoroutine(manager.m.Game_Over());
        }
        // The camera switches to follow this enemy. The player's health and bar are then zeroed,
        // and the animation named by TransfurNombreOtro plays.
        FindObjectOfType<CameraFollow>().player = AI.gameObject;
        AI.Player.GetComponent<SaludJugador>().Actual = 0;
        AI.Player.GetComponent<SaludJugador>().BarraVida.fillAmount = AI.Player.GetComponent<SaludJugador>().Actual / AI.Player.GetComponent<SaludJugador>().MaximaSalud;
        if (AI.Player.GetComponent<SaludJugador>().Actual <= 0)
        {
            AI.anim.Play(TransfurNombreOtro);
            manager.ResetearElJuegoTecla = true;
        }
    }
    public void PLAYER_FUE_CONVERTIDO()
    {
        foreach(EnemyAI enem in FindObjectsOfType<EnemyAI>())
        {
            // Skips this enemy's own AI. FindObjectsOfType returns only active objects.
            if( enem != AI)
            {
                enem.PLAYERCONVERTIDO = true;
            }
        }
    }
    public void SHOCKEAR_A_TODOS()
    {
        foreach (EnemyAI enem in FindObjectsOfType<EnemyAI>())
        {
            if (enem != AI)
            {
                enem.Shockear = true;
            }
        }
    }
}
