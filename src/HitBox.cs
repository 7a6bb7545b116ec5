/*
 * Resolves a melee or projectile hit against whatever collider carries the tag in Objetivo. Every
 * physics step, FixedUpdate picks a mirrored or unmirrored knockback from the parent's facing. On
 * trigger entry the code spawns a hit effect, shakes the camera, pushes the target and applies
 * damage and blood. The damage and blood come from whichever of the boss, enemy or player health
 * components the target has. When the hit comes from a held item in the combo system, that item
 * also loses durability and breaks once it reaches zero.
 */
using DitzeGames.Effects;
using System;
using UnityEngine;

public class HitBox : MonoBehaviour
{
    /// <summary>
    /// When set, hit effects and blood spawn at the struck collider; otherwise they spawn at this
    /// hitbox.
    /// </summary>
    public bool InstanciarEnCol;

    /// <summary>
    /// Chooses which of the target's three blood prefabs GenerarSangre spawns.
    /// </summary>
    public enum Tipo { Normal, Volatil, Uppercut }
    GameManager manager;

    public Transform Parent;
    public string Objetivo;
    public float daño;

    public Tipo TipoDaño;
    public GameObject EfectoGolpe;

    public Vector2 Fuerza;

    /// <summary>
    /// Both are overwritten in Start from Fuerza, so inspector values here are ignored; for
    /// example, Fuerza (5, 3) gives NormFuerza (5, 3) and NegFuerza (-5, 3).
    /// </summary>
    public Vector2 NormFuerza, NegFuerza;
    public float TiempoAturdir;

    public string NombreAnimacion;
    public bool Enemigo;

    public string[] CustomDeath;

    [Header("Items OBJ")]
    public float DañoMin, DañoMax;
    public SistemaCombo combo;

    private ItemHitbox temporalItem;

    public bool ShootHtx;

    // Use this for initialization
    void Start()
    {
        NormFuerza = Fuerza;
        NegFuerza = Fuerza;
        NegFuerza.x = -NegFuerza.x;

        manager = FindObjectOfType<GameManager>();
    }

    void FixedUpdate()
    {
        // The comparisons are exact, so a parent angle other than exactly 0 or 180 leaves Fuerza
        // as it was. Enemigo swaps the mapping, so a parent at 0 pushes toward negative x for
        // enemy hitboxes and toward positive x otherwise.
        if (!Enemigo)
        {
            if (Parent.localRotation.eulerAngles.y == 180)
            {
                Fuerza = NegFuerza;
            }
            if (Parent.localRotation.eulerAngles.y == 0)
            {
                Fuerza = NormFuerza;
            }
        } else
        {
            if (Parent.localRotation.eulerAngles.y == 180)
            {
                Fuerza = NormFuerza;
            }
            if (Parent.localRotation.eulerAngles.y == 0)
            {
                Fuerza = NegFuerza;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == Objetivo)
        {
            // Instantiated copies are named with a "(Clone)" suffix, so this finds a live effect
            // from an earlier hit. Because each copy is destroyed after 1.2 seconds, at most one
            // such effect exists at a time.
            GameObject obj = GameObject.Find(EfectoGolpe.name + "(Clone)");
            Rigidbody2D rb = col.GetComponent<Rigidbody2D>();
            if (obj == null)
            {
                if (InstanciarEnCol)
                {
                    Destroy(Instantiate(EfectoGolpe, col.transform.position, col.transform.rotation), 1.2f);
                }
                else
                {
                    Destroy(Instantiate(EfectoGolpe, transform.position, transform.rotation), 1.2f);
                }
            }
            // The shake strength scales with damage; for example, daño 10 with PotenciaCamara 1
            // gives a magnitude of 10 for 0.4 seconds.
            CameraEffects.ShakeOnce(0.4f, daño * PotenciaCamara);
            // This reads the target's Rigidbody2D without a check, so every tagged target is
            // expected to have one.
            rb.velocity = Fuerza;
            // This test is independent of the enemy and player branches below, so a collider
            // carrying both a boss handler and EnemyAI takes damage from both.
            if (col.GetComponent<BossHurtBoxHandler>() != null)
            {
                BossHurtBoxHandler enemy = col.GetComponent<BossHurtBoxHandler>();
                enemy.DAR_DAÑO(daño);
                if (TipoDaño == Tipo.Normal)
                {
                    GenerarSangre(enemy.BloodNormal, col.transform);
                }
                if (TipoDaño == Tipo.Volatil)
                {
                    GenerarSangre(enemy.BloodMasiva, col.transform);
                }
                if (TipoDaño == Tipo.Uppercut)
                {
                    GenerarSangre(enemy.BloodUppercut, col.transform);
                }
            }
            if (col.GetComponent<EnemyAI>() != null)
            {
                EnemyAI enemy = col.GetComponent<EnemyAI>();
                // A held item finishes weakened enemies: at 5 health or less, GORE_KILL runs
                // before the regular damage call.
                if (combo != null)
                {
                    if (enemy.Vida <= 5)
                    {
                        if (combo.ObjetoItem != null)
                        {
                            enemy.GORE_KILL();
                        }
                    }
                }

                enemy.DarDaño(daño, TiempoAturdir, NombreAnimacion);
                if (TipoDaño == Tipo.Normal)
                {
                    GenerarSangre(enemy.BloodNormal, col.transform);
                }
                if (TipoDaño == Tipo.Volatil)
                {
                    GenerarSangre(enemy.BloodMasiva, col.transform);
                }
                if (TipoDaño == Tipo.Uppercut)
                {
                    GenerarSangre(enemy.BloodUppercut, col.transform);
                }
                if (ShootHtx)
                {
                    // The integer overload of Random.Range excludes its maximum, so 5, 6 or 7
                    // blood marks are added in the enemy's colours.
                    FindObjectOfType<BloodOverlay>().Añadir_Sangre_Overlay(UnityEngine.Random.Range(5, 8), enemy.ColorSangre, enemy.ColorSangreOUTLINE);
                }

                // Traps and obstacles keep their rotation; other enemies are turned to face the
                // same way as the attacker's parent.
                if (!enemy.EsUnaTrampa && !enemy.EsUnObstaculo)
                {
                    if (Parent.localRotation.eulerAngles.y == 180)
                    {
                        col.transform.localRotation = Quaternion.Euler(0, 180, 0);
                    }
                    else
                    {
                        col.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    }
                }

                if (combo != null)
                {
                    if (combo.ObjetoItem != null)
                    {
                        // The reference is kept so the broken item can still be reset after
                        // Soltar_Item, whatever the drop does to combo.ObjetoItem.
                        temporalItem = combo.ObjetoItem;
                        // This local shadows the damage field, so the wear roll never changes the
                        // damage already dealt to the enemy.
                        float daño = UnityEngine.Random.Range(DañoMin, DañoMax);
                        combo.ObjetoItem.VidaObjeto -= daño;
                        combo.VidaObj.fillRect.GetComponent<UnityEngine.UI.Image>().color = Color.blue;

                        if (combo.ObjetoItem.VidaObjeto <= 0)
                        {
                            manager.ArmasDeManoRotas++;
                            combo.Soltar_Item();
                            if (temporalItem.Rotura != null)
                            {
                                Instantiate(temporalItem.Rotura, combo.ItemEnManoPegable.transform.position, Quaternion.Euler(0, 0, 0));
                                temporalItem.REnder.color = temporalItem.NoColor;
                            }
                            temporalItem.Usos = 0;
                            temporalItem.Control.SetActive(false);
                            temporalItem.Lanzado = true;
                            temporalItem.WaitFor = true;
                        }
                    }
                }
            }
            else if (col.GetComponent<SaludJugador>() != null)
            {
                SaludJugador enemy = col.GetComponent<SaludJugador>();
                enemy.DarDaño(daño, TiempoAturdir, NombreAnimacion);
                if (TipoDaño == Tipo.Normal)
                {
                    GenerarSangre(enemy.BloodNormal, col.transform);
                }
                if (TipoDaño == Tipo.Volatil)
                {
                    GenerarSangre(enemy.BloodMasiva, col.transform);
                }
                if (TipoDaño == Tipo.Uppercut)
                {
                    GenerarSangre(enemy.BloodUppercut, col.transform);
                }

                // With any custom death names set, one of them is picked at random as the player's
                // death animation.
                if (CustomDeath.Length > 0)
                {
                    enemy.DeadAnim = CustomDeath[UnityEngine.Random.Range(0, CustomDeath.Length)];
                }
                // Being hit by the player resets the combo, clearing the pending input and
                // blocking further combos.
                FindObjectOfType<SistemaCombo>().NuevoCombo = "";
                FindObjectOfType<SistemaCombo>().ParaMasCombos = false;
            }
            else
            {
                // Colliders that are neither enemy nor player are kept at the knockback velocity.
                if (rb.velocity != Fuerza * (UnityEngine.Random.Range(1, 2)))
                {
                    rb.velocity = Fuerza * (UnityEngine.Random.Range(1, 2));
                }
            }
        }
    }

    public float PotenciaCamara = 1;
    public void GenerarSangre(GameObject obj, Transform pos)
    {
        // This follows the same placement rule as the hit effect, but the blood is always upright
        // and is removed after 1.2 seconds.
        if (InstanciarEnCol)
        {
            Destroy(Instantiate(obj, pos.transform.position, Quaternion.identity), 1.2f);
        }
        else
        {
            Destroy(Instantiate(obj, transform.position, Quaternion.identity), 1.2f);
        }
    }
}
