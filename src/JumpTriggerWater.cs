/*
 * Models a water zone that holds the player for a limited breath. Entering stops the player and
 * starts a MaxTimeDentro countdown shown on an oxygen bar. While time remains, Up sets the
 * player's velocity to Potencia; when it runs out, the player reference is dropped and the bar
 * fades. Leaving launches the player upward, and an enemy entering ends a grab on it.
 */
using UnityEngine;
using UnityEngine.UI;
public class JumpTriggerWater : MonoBehaviour
{
    public CanvasGroup OxigenBar;
    public Image O2Bar;
    float CurrentMaxTime;
    public bool EnTrigger;
    public float MaxTimeDentro = 0.7f;
    public JugadorMov plr;
    public Vector2 Potencia;
    Rigidbody2D rb;
    private void Awake()
    {
        // Both UI objects are found by name, so the scene needs objects called OxigenBar and
        // RellenoOXIGEN.
        OxigenBar = GameObject.Find("OxigenBar").GetComponent<CanvasGroup>();
        O2Bar = GameObject.Find("RellenoOXIGEN").GetComponent<Image>();
    }
    private void Update()
    {
        EnTrigger = plr != null;
        if (CurrentMaxTime > 0 && EnTrigger)
        {
            // Fill is remaining time over the maximum: after 0.35 of 0.7 seconds the bar is half
            // full.
            O2Bar.fillAmount = CurrentMaxTime/MaxTimeDentro;
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                plr.GetComponent<Rigidbody2D>().velocity = Potencia;
            }
            CurrentMaxTime -= Time.deltaTime;
        }
        if (CurrentMaxTime < 0)
        {
            plr = null;
            OxigenBar.alpha = Mathf.Lerp(OxigenBar.alpha, 0, 5 * Time.deltaTime);
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals("Player"))
        {
            plr= col.GetComponent<JugadorMov>();
            CurrentMaxTime = MaxTimeDentro;
            rb = plr.GetComponent<Rigidbody2D>();
            rb.velocity = Vector2.zero;
            OxigenBar.alpha = 1;
        }
        if (col.tag.Equals("Enemy"))
        {
            EnemyAI AIENEMY = col.GetComponent<EnemyAI>();
            // Ends the grab only if the skill panel is active and holds this same enemy.
            HittSkill H = AIENEMY.HitPanelSkill.GetComponent<HittSkill>();
            if (H.gameObject.activeSelf&& H.AI == AIENEMY)
                {
                H.TerminarAgarre();
            }
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        Debug.Log("volo");
        if (!col.tag.Equals("Player"))
        {
            return;
        }
        if (rb != null)
        {
            // The player leaving the trigger is launched upwards at 30, then the state is
            // cleared.
            rb.velocity = new Vector2(rb.velocity.x,30);
        }
        rb = null;
        plr = null;
        OxigenBar.alpha = 0;
    }
}
