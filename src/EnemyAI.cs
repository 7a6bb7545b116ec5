/*
 * Drives one 2D enemy, trap or breakable obstacle. Update decides whether it is active and counts
 * down stun time, FixedUpdate moves it toward or away from the player and triggers attack
 * animations, and DarDaño applies hits, blood effects and the death sequence. Traps and obstacles
 * skip the movement and the level kill bookkeeping. State is shared through fields: DarDaño sets
 * TiempoAturdido, which Update counts down and which blocks FixedUpdate's chase while positive,
 * and a death may set GolpearConElMuro so OnCollisionEnter2D bounces the body once. Start must run
 * first, since it caches the player, health, audio and game manager references the other methods
 * use.
 */
using System;
using DitzeGames.Effects;
using UnityEngine;

public class EnemyAI : MonoBehaviour
{
	/// <summary>
	/// Caches references. Player is kept when set in the inspector; otherwise it becomes the
	/// transform of the JugadorMov object, whose SaludJugador becomes HP.
	/// </summary>
	private void Start()
	{
		if (base.GetComponent<WaveEnemyHandler>())
		{
			this.h = base.GetComponent<WaveEnemyHandler>();
		}
		bool flag = !this.Player;
		if (flag)
		{
			this.Player = UnityEngine.Object.FindObjectOfType<JugadorMov>().transform;
		}
		this.rb = base.GetComponent<Rigidbody2D>();
		// Keeps the inspector's attack delay so FixedUpdate can reset EsperaAntesPegar to it each
		// time the enemy has to chase again or attacks.
		this.ORAntesPegar = this.EsperaAntesPegar;
		// Without a wave handler the skill hit panel starts hidden; Update and FixedUpdate read
		// its activeSelf to decide whether to keep chasing.
		bool flag2 = !this.h;
		if (flag2)
		{
			this.HitPanelSkill.SetActive(false);
		}
		this.HP = this.Player.GetComponent<SaludJugador>();
		this.src = base.GetComponent<AudioSource>();
		this.manager = UnityEngine.Object.FindObjectOfType<GameManager>();
		this.interaccionSangre = this.manager.interaccion;
	}

	/// <summary>
	/// Handles two cases, which can both run on one contact: a body marked at death to bounce off
	/// walls, and a stunned enemy hitting something. Both reflect UltimaVelocidad about the first
	/// contact normal at max(speed / 1.7, 4). For example, 10 units/s comes back at about 5.9,
	/// while 5 units/s comes back at the floor of 4. UltimaVelocidad is only refreshed in Update
	/// while the enemy is stunned and alive.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D col)
	{
		bool flag = this.GolpearConElMuro && !this.EsUnaTrampa && !this.EsUnObstaculo;
		if (flag)
		{
			SpriteRenderer component = UnityEngine.Object.Instantiate<GameObject>(this.SangreInstc, base.transform.localPosition, Quaternion.Euler(0f, 0f, (float)UnityEngine.Random.Range(-180, 360))).GetComponent<SpriteRenderer>();
			component.sprite = this.SPRSangre[UnityEngine.Random.Range(0, this.SPRSangre.Length)];
			component.color = this.ColorSangreBack;
			component.maskInteraction = this.interaccionSangre;
			component.sortingOrder = -9;
			this.rb.AddTorque((float)UnityEngine.Random.Range(-180, 180));
			UnityEngine.Object.Destroy(component.gameObject, 7f);
			float magnitude = this.UltimaVelocidad.magnitude;
			Vector3 vector = Vector3.Reflect(this.UltimaVelocidad.normalized, col.contacts[0].normal);
			this.rb.velocity = vector * Mathf.Max(magnitude / 1.7f, 4f);
			// Turning the collider off means the corpse bounces only once and then passes through
			// everything.
			base.GetComponent<Collider2D>().enabled = false;
		}
		bool flag2 = this.TiempoAturdido > 0f && !this.EsUnaTrampa && !this.EsUnObstaculo;
		if (flag2)
		{
			float magnitude2 = this.UltimaVelocidad.magnitude;
			Vector3 vector2 = Vector3.Reflect(this.UltimaVelocidad.normalized, col.contacts[0].normal);
			this.rb.velocity = vector2 * Mathf.Max(magnitude2 / 1.7f, 4f);
			// Because of the 1.7 divisor, sound and blood need an incoming speed above 8.5.
			bool flag3 = this.rb.velocity.magnitude > 5f;
			if (flag3)
			{
				this.src.PlayOneShot(this.GolpeMuro[UnityEngine.Random.Range(0, this.GolpeMuro.Length)], 0.5f);
				this.src.PlayOneShot(this.GoreSnd[UnityEngine.Random.Range(0, this.GoreSnd.Length)], 0.3f);
			}
			bool flag4 = this.manager.TipoDeGore == Gore.BRUTAL;
			if (flag4)
			{
				bool flag5 = this.rb.velocity.magnitude > 5f;
				if (flag5)
				{
					SpriteRenderer component2 = UnityEngine.Object.Instantiate<GameObject>(this.SangreInstc, col.contacts[0].point, Quaternion.Euler(0f, 0f, (float)UnityEngine.Random.Range(-180, 360))).GetComponent<SpriteRenderer>();
					component2.sprite = this.SPRSangre[UnityEngine.Random.Range(0, this.SPRSangre.Length)];
					component2.color = this.ColorSangre;
					UnityEngine.Object.Destroy(component2.gameObject, 7f);
					UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate<GameObject>(this.BloodNormal, col.contacts[0].point, Quaternion.Euler(0f, 0f, 0f)), 5f);
				}
			}
			else
			{
				// Random.Range(0, 3) returns 0, 1 or 2, so outside brutal gore a stain appears on
				// only one fast hit in three.
				bool flag6 = this.rb.velocity.magnitude > 5f && UnityEngine.Random.Range(0, 3) >= 2;
				if (flag6)
				{
					SpriteRenderer component3 = UnityEngine.Object.Instantiate<GameObject>(this.SangreInstc, col.contacts[0].point, Quaternion.Euler(0f, 0f, (float)UnityEngine.Random.Range(-180, 360))).GetComponent<SpriteRenderer>();
					component3.sprite = this.SPRSangre[UnityEngine.Random.Range(0, this.SPRSangre.Length)];
					component3.color = this.ColorSangre;
					UnityEngine.Object.Destroy(component3.gameObject, 7f);
				}
			}
		}
	}

	/// <summary>
	/// Kills instantly without going through DarDaño, so no damage total, score or level counter
	/// changes. The 99-second stun keeps FixedUpdate's chase and attack branch, which needs
	/// TiempoAturdido not above zero, from running. With its collider off, the body is launched
	/// with x in -20..19 and y in 5..59 and removed after 5 seconds.
	/// </summary>
	public void MATAR_POR_JEFE()
	{
		this.Vida = 0f;
		this.TiempoAturdido = 99f;
		this.anim.Play("Hit3");
		this.anim.SetBool("Daño", true);
		Vector2 force = default(Vector2);
		force.x = (float)UnityEngine.Random.Range(-20, 20);
		force.y = (float)UnityEngine.Random.Range(5, 60);
		base.GetComponent<Collider2D>().enabled = false;
		this.rb.velocity = force;
		this.rb.AddTorque(10f * (float)UnityEngine.Random.Range(-180, 180));
		UnityEngine.Object.Destroy(base.gameObject, 5f);
	}

	/// <summary>
	/// Kills without damage: it updates the level list, shows the blood object, gives a score of 5
	/// and removes the object after 5 seconds. Unlike DarDaño's death path, it does not set Dead or
	/// change EnemigosDerrotados.
	/// </summary>
	public void MATAR()
	{
		this.Vida = 0f;
		NivelStartup nivelStartup = UnityEngine.Object.FindObjectOfType<NivelStartup>();
		bool flag = !this.EsUnObstaculo && !this.EsUnaTrampa;
		if (flag)
		{
			this.SangreDead.SetActive(true);
			// Removes every entry with this ID; the index steps back after each removal, so an
			// adjacent duplicate ID is checked too.
			for (int i = 0; i < nivelStartup.EnemigosDerrotar.Count; i++)
			{
				bool flag2 = nivelStartup.EnemigosDerrotar[i].ID == this.ID;
				if (flag2)
				{
					nivelStartup.EnemigosDerrotar.RemoveAt(i--);
				}
			}
			nivelStartup.MaximosDerrotar--;
		}
		UnityEngine.Object.FindObjectOfType<GameManager>().DarPuntaje(5);
		UnityEngine.Object.Destroy(base.gameObject, 5f);
	}

	/// <summary>
	/// Applies one hit, and is ignored entirely while RecibirDaño is false. Otherwise it lowers
	/// Vida and replaces, rather than adds to, the stun time. When Vida reaches zero or below it
	/// runs the death sequence once, guarded by Dead. TiempoAturdir feeds Update's countdown, and
	/// animacion names the hit state to play.
	/// </summary>
	public void DarDaño(float daño, float TiempoAturdir, string animacion)
	{
		bool flag = !this.RecibirDaño;
		if (!flag)
		{
			this.manager.DañoTotalHecho += daño;
			this.Vida -= daño;
			this.TiempoAturdido = TiempoAturdir;
			bool flag2 = !this.EsUnaTrampa && !this.EsUnObstaculo;
			if (flag2)
			{
				this.anim.Play(animacion);
				this.anim.SetBool("Daño", true);
			}
			bool flag3 = !this.manager;
			if (flag3)
			{
				this.manager = UnityEngine.Object.FindObjectOfType<GameManager>();
			}
			this.manager.PlayBatalla = true;
			bool flag4 = this.h;
			if (flag4)
			{
				this.h.manager.Dar_Puntaje(daño);
			}
			bool flag5 = !this.EsUnObstaculo;
			if (flag5)
			{
				// Brutal gore splashes the screen on two hits in three, with a random overlay
				// index from 0 to 2; other modes splash index 1 on one hit in five.
				bool flag6 = this.manager.TipoDeGore == Gore.BRUTAL;
				if (flag6)
				{
					bool flag7 = UnityEngine.Random.Range(0, 3) >= 1;
					if (flag7)
					{
						UnityEngine.Object.FindObjectOfType<BloodOverlay>().Añadir_Sangre_Overlay(UnityEngine.Random.Range(0, 3), this.ColorSangre, this.ColorSangreOUTLINE);
					}
				}
				else
				{
					bool flag8 = UnityEngine.Random.Range(0, 5) >= 4;
					if (flag8)
					{
						UnityEngine.Object.FindObjectOfType<BloodOverlay>().Añadir_Sangre_Overlay(1, this.ColorSangre, this.ColorSangreOUTLINE);
					}
				}
			}
			bool flag9 = this.Vida <= 0f && !this.Dead;
			if (flag9)
			{
				// The wave handler is told only once per enemy, and is skipped when dio is already
				// set.
				bool flag10 = base.GetComponent<WaveEnemyHandler>() && !this.dio;
				if (flag10)
				{
					base.GetComponent<WaveEnemyHandler>().QuitarEnem(this);
				}
				bool flag11 = base.gameObject.name.Contains("Camara");
				if (flag11)
				{
					this.manager.CamarasDestruidas++;
				}
				bool flag12 = this.EsUnObstaculo;
				// Destroy is deferred to the end of the frame, so the rest of the death sequence
				// still runs for obstacles.
				if (flag12)
				{
					UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate<GameObject>(this.ObjetoDestruido, base.transform.position, this.ObjetoDestruido.transform.rotation), 4f);
					UnityEngine.Object.Destroy(base.gameObject);
				}
				NivelStartup nivelStartup = UnityEngine.Object.FindObjectOfType<NivelStartup>();
				bool flag13 = !this.EsUnObstaculo && !this.EsUnaTrampa;
				if (flag13)
				{
					this.SangreDead.SetActive(true);
					// Same removal loop as MATAR, but here TotalCount drops once per removed entry
					// while MaximosDerrotar drops once per kill.
					for (int i = 0; i < nivelStartup.EnemigosDerrotar.Count; i++)
					{
						bool flag14 = nivelStartup.EnemigosDerrotar[i].ID == this.ID;
						if (flag14)
						{
							nivelStartup.EnemigosDerrotar.RemoveAt(i--);
							nivelStartup.TotalCount--;
						}
					}
					nivelStartup.MaximosDerrotar--;
				}
				this.rb.freezeRotation = false;
				this.rb.AddTorque(daño * (float)UnityEngine.Random.Range(-180, 180));
				// One random drop slot is chosen; an empty slot logs and spawns nothing, so null
				// entries act as a chance of no drop.
				bool flag15 = this.Drop.Length != 0;
				if (flag15)
				{
					int num = UnityEngine.Random.Range(0, this.Drop.Length);
					bool flag16 = this.Drop[num] == null;
					if (flag16)
					{
						Debug.Log("Nulo Obj instc");
					}
					bool flag17 = this.Drop[num] != null;
					if (flag17)
					{
						UnityEngine.Object.Instantiate<GameObject>(this.Drop[num].gameObject, base.transform.localPosition, Quaternion.Euler(0f, 0f, 0f));
					}
				}
				this.rb = base.GetComponent<Rigidbody2D>();
				this.rb.velocity = this.rb.velocity * 1.4f;
				// Random.Range(0, 4) >= 2 is a one-in-two chance: either the body bounces once off
				// the next wall through OnCollisionEnter2D, or its collider is turned off at once.
				bool flag18 = UnityEngine.Random.Range(0, 4) >= 2;
				if (flag18)
				{
					this.GolpearConElMuro = true;
				}
				else
				{
					base.GetComponent<Collider2D>().enabled = false;
				}
				// True only on a roll of 2 out of 0..2, one in three; it gates the custom death
				// prefab below.
				bool flag19 = UnityEngine.Random.Range(0, 3) > 1;
				// A gore kill, armed by GORE_KILL, swaps the body for a gore prefab, shakes the
				// camera, splashes the screen when the player is within 8 units, counts the kill
				// and marks it Dead, then ends the method early, so nothing below runs.
				bool flag20 = this.GoreKill && !this.EsUnaTrampa && !this.EsUnObstaculo && this.GORISTICKILL.Length != 0;
				if (flag20)
				{
					int num2 = UnityEngine.Random.Range(0, this.GORISTICKILL.Length);
					bool flag21 = this.GORISTICKILL[num2] != null;
					if (flag21)
					{
						UnityEngine.Object.Destroy(UnityEngine.Object.Instantiate<GameObject>(this.GORISTICKILL[num2], base.transform.localPosition, base.transform.localRotation), 10f);
					}
					CameraEffects.ShakeOnce(0.7f, 20f, null, null, true, null);
					bool flag22 = Vector2.Distance(base.transform.localPosition, this.Player.localPosition) < 8f;
					if (flag22)
					{
						UnityEngine.Object.FindObjectOfType<BloodOverlay>().Añadir_Sangre_Overlay(UnityEngine.Random.Range(2, 5), this.ColorSangre, this.ColorSangreOUTLINE);
					}
					UnityEngine.Object.Destroy(base.gameObject);
					this.manager.EnemigosDerrotados++;
					this.Dead = true;
					return;
				}
				bool flag23 = flag19 && this.MuertePersonalizada.Length != 0 && !this.EsUnaTrampa && !this.EsUnObstaculo;
				if (flag23)
				{
					int num3 = UnityEngine.Random.Range(0, this.MuertePersonalizada.Length);
					GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.MuertePersonalizada[num3], this.Canvas.transform.position, Quaternion.identity, this.Canvas);
					// The prefab is parented to Canvas, then placed at a random local point on the
					// diagonal, since x, y and z all get the same value from -600 to 499.
					gameObject.transform.localPosition = Vector3.one * (float)UnityEngine.Random.Range(-600, 500);
					UnityEngine.Object.Destroy(gameObject, 5f);
					UnityEngine.Object.Destroy(base.gameObject);
				}
				// Deaths that reach this point leave the body in front at sorting order 20 with
				// its shadow hidden, then remove it after 5 seconds.
				this.render.sortingOrder = 20;
				bool flag27 = base.GetComponent<EntityShadow>() != null;
				if (flag27)
				{
					base.GetComponent<EntityShadow>().enabled = false;
					base.GetComponent<EntityShadow>().ShadowRend.gameObject.SetActive(false);
				}
				bool flag28 = !this.EsUnObstaculo && !this.EsUnaTrampa;
				if (flag28)
				{
					this.manager.EnemigosDerrotados++;
				}
				UnityEngine.Object.Destroy(base.gameObject, 5f);
				this.Dead = true;
			}
			// Runs on every accepted hit, lethal or not. In brutal gore, two hits in three leave a
			// stain behind the enemy at sorting order -9, using the manager's mask interaction.
			bool flag29 = this.manager.TipoDeGore == Gore.BRUTAL && UnityEngine.Random.Range(0, 3) >= 1;
			if (flag29)
			{
				bool flag30 = this.SangreInstc != null && this.SPRSangre.Length != 0;
				if (flag30)
				{
					SpriteRenderer component = UnityEngine.Object.Instantiate<GameObject>(this.SangreInstc, base.transform.localPosition, Quaternion.Euler(0f, 0f, (float)UnityEngine.Random.Range(-180, 360))).GetComponent<SpriteRenderer>();
					component.sprite = this.SPRSangre[UnityEngine.Random.Range(0, this.SPRSangre.Length)];
					component.color = this.ColorSangreBack;
					component.maskInteraction = this.interaccionSangre;
					component.sortingOrder = -9;
					UnityEngine.Object.Destroy(component.gameObject, 7f);
				}
			}
			bool flag31 = !this.EsUnObstaculo && !this.EsUnaTrampa;
			if (flag31)
			{
				// Resets the manager's battle timer to 7 on each hit on a real enemy.
				UnityEngine.Object.FindObjectOfType<GameManager>().TiempoEnBatalla = 7f;
			}
			this.RecibirDaño = true;
		}
	}

	/// <summary>
	/// Activado follows camera visibility unless UpdateFraCam forces it on. A converted enemy keeps
	/// away from the player. Otherwise the method counts stun down, three times faster on the
	/// ground, and clears the damage state once the stun ends.
	/// </summary>
	private void Update()
	{
		bool updateFraCam = this.UpdateFraCam;
		if (updateFraCam)
		{
			this.Activado = true;
		}
		else
		{
			this.Activado = this.render.isVisible;
		}
		bool pLAYERCONVERTIDO = this.PLAYERCONVERTIDO;
		if (pLAYERCONVERTIDO)
		{
			// Huge attack delays keep FixedUpdate's countdown from practically ever reaching zero
			// for a converted enemy.
			this.ORAntesPegar = 9999f;
			this.EsperaAntesPegar = 99999f;
			bool flag = Vector2.Distance(base.transform.localPosition, this.Player.localPosition) < 5f;
			if (flag)
			{
				this.Velocidad = 7f;
				// Being right of the player gives a positive x velocity, so within 5 units the
				// enemy moves away from the player at speed 7.
				bool flag2 = base.transform.localPosition.x > this.Player.localPosition.x;
				if (flag2)
				{
					this.rb.velocity = Vector2.Lerp(this.rb.velocity, new Vector2(this.Velocidad, this.rb.velocity.y), 6f * Time.deltaTime);
				}
				else
				{
					this.rb.velocity = Vector2.Lerp(this.rb.velocity, new Vector2(-this.Velocidad, this.rb.velocity.y), 6f * Time.deltaTime);
				}
				this.anim.SetBool("Mover", true);
				this.anim.speed = 0.7f;
			}
			else
			{
				this.Velocidad = 0f;
				this.rb.velocity = Vector2.Lerp(this.rb.velocity, new Vector2(0f, this.rb.velocity.y), 3f * Time.deltaTime);
				bool shockear = this.Shockear;
				if (shockear)
				{
					this.anim.Play("SHOCK");
				}
				else
				{
					this.anim.SetBool("Mover", false);
					this.anim.Play("Idle");
				}
			}
		}
		else
		{
			bool flag3 = !this.Activado || this.EsUnObstaculo || this.EsUnaTrampa;
			if (flag3)
			{
				// Inactive enemies, traps and obstacles still recover from stun: for example, a
				// 1-second stun on the ground ends after about 0.33 seconds.
				bool flag4 = this.TiempoAturdido > 0f && this.Vida > 0f;
				if (flag4)
				{
					this.UltimaVelocidad = this.rb.velocity;
					bool enPiso = this.EnPiso;
					if (enPiso)
					{
						this.TiempoAturdido -= Time.deltaTime * 3f;
					}
					else
					{
						this.TiempoAturdido -= Time.deltaTime;
					}
				}
			}
			else
			{
				// The animator receives EnPiso from the previous frame's box check, since the
				// overlap test runs after it.
				this.anim.SetBool("Piso", this.EnPiso);
				this.EnPiso = Physics2D.OverlapBox(base.transform.position + this.PosCheck, this.Tamaño, 0f, this.Piso);
				this.anim.SetFloat("Y", this.rb.velocity.y);
				bool flag6 = this.EsperaSalto > 0f;
				if (flag6)
				{
					this.EsperaSalto -= Time.deltaTime;
				}
				// While the skill panel is active or the player has no health left, stun still
				// counts down and the damage state is cleared when it ends, but Mover and animator
				// speed are left untouched.
				bool flag7 = this.HitPanelSkill.activeSelf || this.HP.Actual <= 0f;
				if (flag7)
				{
					bool enPiso2 = this.EnPiso;
					if (enPiso2)
					{
						this.TiempoAturdido -= Time.deltaTime * 3f;
					}
					else
					{
						this.TiempoAturdido -= Time.deltaTime;
					}
					// Recovery happens when stun runs out, or early on the ground with under 0.1
					// seconds left while alive; only then is the Daño flag cleared.
					bool flag8 = this.TiempoAturdido <= 0f || (this.EnPiso && this.TiempoAturdido < 0.1f && this.Vida > 0f);
					if (flag8)
					{
						this.anim.SetBool("Daño", false);
						this.RecibirDaño = true;
					}
				}
				else
				{
					this.anim.speed = 1f;
					this.anim.SetBool("Mover", this.rb.velocity.magnitude > 0f);
					bool flag9 = this.TiempoAturdido <= 0f || (this.EnPiso && this.TiempoAturdido < 0.1f && this.Vida > 0f);
					if (flag9)
					{
						this.anim.SetBool("Daño", false);
						this.RecibirDaño = true;
					}
					bool flag10 = this.TiempoAturdido > 0f && this.Vida > 0f;
					if (flag10)
					{
						this.UltimaVelocidad = this.rb.velocity;
						bool enPiso3 = this.EnPiso;
						if (enPiso3)
						{
							this.TiempoAturdido -= Time.deltaTime * 3f;
						}
						else
						{
							this.TiempoAturdido -= Time.deltaTime;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Chooses one movement per physics step, in priority order. With the player dead and more than
	/// 4 units away, it walks over at Velocidad / 1.6; nearer, it zeroes velocity and goes on to
	/// the checks below. While the skill panel is active for another enemy within 20 units, it
	/// backs off at Velocidad / 1.2. Otherwise, when not stunned and Moverse is set, it chases and
	/// attacks.
	/// </summary>
	private void FixedUpdate()
	{
		bool flag = !this.Activado || this.EsUnObstaculo || this.EsUnaTrampa;
		if (!flag)
		{
			bool flag2 = Vector2.Distance(base.transform.localPosition, this.Player.localPosition) > 4f && this.HP.Actual <= 0f;
			if (flag2)
			{
				bool flag3 = base.transform.localPosition.x > this.Player.localPosition.x;
				if (flag3)
				{
					this.rb.velocity = Vector2.Lerp(this.rb.velocity, new Vector2(-this.Velocidad / 1.6f, this.rb.velocity.y), 3f * Time.deltaTime);
				}
				else
				{
					this.rb.velocity = Vector2.Lerp(this.rb.velocity, new Vector2(this.Velocidad / 1.6f, this.rb.velocity.y), 3f * Time.deltaTime);
				}
			}
			else
			{
				bool flag4 = Vector2.Distance(base.transform.position, this.Player.position) < 4f && this.HP.Actual <= 0f;
				if (flag4)
				{
					this.rb.velocity = new Vector2(0f, 0f);
				}
				bool flag5 = this.HitPanelSkill.activeSelf && this.HitPanelSkill.GetComponent<HittSkill>().AI != this && Vector2.Distance(base.transform.position, this.Player.position) < 20f;
				if (flag5)
				{
					bool flag6 = base.transform.localPosition.x > this.Player.localPosition.x;
					if (flag6)
					{
						this.rb.velocity = Vector2.Lerp(this.rb.velocity, new Vector2(this.Velocidad / 1.2f, this.rb.velocity.y), 3f * Time.deltaTime);
					}
					else
					{
						this.rb.velocity = Vector2.Lerp(this.rb.velocity, new Vector2(-this.Velocidad / 1.2f, this.rb.velocity.y), 3f * Time.deltaTime);
					}
				}
				else
				{
					bool flag7 = this.TiempoAturdido > 0f;
					if (!flag7)
					{
						bool flag8 = !this.Moverse;
						if (!flag8)
						{
							// Outside 3 units the enemy chases and turns to face the player, and
							// the attack delay starts again; inside 3 units the delay counts down,
							// then an attack plays and the delay starts again.
							bool flag9 = Vector2.Distance(base.transform.localPosition, this.Player.localPosition) > 3f;
							if (flag9)
							{
								bool flag10 = base.transform.localPosition.x > this.Player.localPosition.x;
								if (flag10)
								{
									this.rb.velocity = Vector2.Lerp(this.rb.velocity, new Vector2(-this.Velocidad, this.rb.velocity.y), 3f * Time.deltaTime);
									// Rotation 0 faces left and a 180-degree Y turn faces right,
									// matching which side the player is on.
									base.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
								}
								else
								{
									this.rb.velocity = Vector2.Lerp(this.rb.velocity, new Vector2(this.Velocidad, this.rb.velocity.y), 3f * Time.deltaTime);
									bool flag11 = !this.EsUnaTrampa || !this.EsUnObstaculo;
									if (flag11)
									{
										base.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
									}
								}
								this.EsperaAntesPegar = this.ORAntesPegar;
							}
							else
							{
								// At exactly 3 units neither branch runs, so the enemy neither
								// moves nor counts down.
								bool flag12 = Vector2.Distance(base.transform.localPosition, this.Player.localPosition) < 3f;
								if (flag12)
								{
									this.EsperaAntesPegar -= Time.deltaTime;
									bool flag13 = this.EsperaAntesPegar <= 0f;
									if (flag13)
									{
										bool flag14 = base.transform.localPosition.x > this.Player.localPosition.x;
										if (flag14)
										{
											base.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
										}
										else
										{
											base.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
										}
										this.EsperaAntesPegar = this.ORAntesPegar;
										// Half the attacks play Golpe1; the other half pick a
										// random extra attack name, falling back to Golpe1 when
										// none are set.
										bool flag15 = UnityEngine.Random.Range(0, 2) > 0;
										if (!flag15)
										{
											this.anim.Play("Golpe1");
										}
										bool flag16 = flag15;
										if (flag16)
										{
											bool flag17 = this.NombresAtaqueExtra.Length != 0;
											if (flag17)
											{
												int num = UnityEngine.Random.Range(0, this.NombresAtaqueExtra.Length);
												this.anim.Play(this.NombresAtaqueExtra[num]);
											}
											else
											{
												this.anim.Play("Golpe1");
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Jumps unless the cooldown from the last jump is still running. X of 0 keeps the current
	/// horizontal velocity. For example, Saltar(0, 8, 0.5) sets only y to 8 and ignores further
	/// calls for 0.5 seconds, counted down in Update only while the enemy is active.
	/// </summary>
	public void Saltar(float X, float Y, float delay)
	{
		bool flag = this.EsperaSalto > 0f;
		if (!flag)
		{
			bool flag2 = X == 0f;
			if (flag2)
			{
				this.rb.velocity = new Vector2(this.rb.velocity.x, Y);
			}
			bool flag3 = X != 0f;
			if (flag3)
			{
				this.rb.velocity = new Vector2(X, Y);
			}
			this.EsperaSalto = delay;
			this.anim.Play("Salto");
		}
	}

	/// <summary>
	/// Shows in the editor the same box that Update passes to OverlapBox for the ground check.
	/// </summary>
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireCube(base.transform.position + this.PosCheck, this.Tamaño);
	}

	/// <summary>
	/// Arms the gore death, which takes effect only on the next lethal hit in DarDaño.
	/// </summary>
	public void GORE_KILL()
	{
		this.GoreKill = true;
	}

	/// <summary>
	/// Matched against the ID of each NivelStartup.EnemigosDerrotar entry when this enemy dies.
	/// </summary>
	public int ID;

	/// <summary>
	/// When true, Update keeps the enemy active even off screen.
	/// </summary>
	public bool UpdateFraCam = false;

	public GameManager manager;

	[Header("Principal")]
	public bool EsUnObstaculo = false;

	public bool EsUnaTrampa = false;

	public GameObject ObjetoDestruido;

	/// <summary>
	/// Rewritten every Update, so the inspector value only matters before the first frame.
	/// </summary>
	[Space(15f)]
	public bool Activado = false;

	/// <summary>
	/// Must be true for FixedUpdate to chase or attack.
	/// </summary>
	public bool Moverse = false;

	public SpriteRenderer render;

	public Transform Player;

	private SaludJugador HP;

	public Animator anim;

	/// <summary>
	/// Seconds of stun left; while positive the enemy does not chase or attack, and collisions
	/// bounce it.
	/// </summary>
	public float TiempoAturdido = 0f;

	public LayerMask Piso;

	/// <summary>
	/// Size of the ground-check box, centred at the position plus PosCheck.
	/// </summary>
	public Vector2 Tamaño;

	public Vector3 PosCheck;

	public bool EnPiso;

	public float Velocidad;

	public Rigidbody2D rb;

	/// <summary>
	/// Health; DarDaño starts the death sequence when it reaches zero or below.
	/// </summary>
	public float Vida = 70f;

	/// <summary>
	/// Seconds the enemy waits within 3 units before each attack; ORAntesPegar keeps the starting
	/// value.
	/// </summary>
	public float EsperaAntesPegar = 1f;

	private float ORAntesPegar;

	/// <summary>
	/// Gate for DarDaño: hits are ignored while it is false.
	/// </summary>
	public bool RecibirDaño;

	public GameObject[] MuertePersonalizada;

	public Transform Canvas;

	public GameObject HitPanelSkill;

	/// <summary>
	/// Velocity recorded each frame while stunned and alive; collisions reflect it to bounce the
	/// enemy.
	/// </summary>
	private Vector3 UltimaVelocidad;

	[Header("Audio")]
	public AudioClip GrabbedPlayer;

	public AudioSource src;

	public GameObject BloodNormal;

	public GameObject BloodMasiva;

	public GameObject BloodUppercut;

	/// <summary>
	/// Animator state names picked at random for half of the attacks.
	/// </summary>
	[Header("AtaquesExtra")]
	public string[] NombresAtaqueExtra;

	[Header("Deteccion Muros")]
	public float SaltoPotencia = 0f;

	public bool Saltando = false;

	[Space(20f)]
	public GameObject SangreDead;

	/// <summary>
	/// Jump cooldown in seconds; Saltar does nothing while it is above zero.
	/// </summary>
	public float EsperaSalto = 0f;

	[Header("Gore Config")]
	public GameObject SangreInstc;

	public Sprite[] SPRSangre;

	public Color ColorSangre;

	public Color ColorSangreBack;

	public Color ColorSangreOUTLINE;

	public AudioClip[] GolpeMuro;

	public AudioClip[] GoreSnd;

	public GameObject[] GORISTICKILL;

	/// <summary>
	/// Set by GORE_KILL and read only when the enemy dies.
	/// </summary>
	public bool GoreKill = false;

	/// <summary>
	/// Makes Update keep the enemy away from the player instead of chasing; when the player is far,
	/// Shockear picks the SHOCK animation.
	/// </summary>
	[Space(15f)]
	public bool PLAYERCONVERTIDO = false;

	public bool Shockear = false;

	/// <summary>
	/// Set on half of all deaths so the next collision bounces the body once.
	/// </summary>
	private bool GolpearConElMuro = false;

	public GameObject[] Drop;

	private SpriteMaskInteraction interaccionSangre;

	/// <summary>
	/// Ensures the death sequence runs only once.
	/// </summary>
	private bool Dead = false;

	public Sprite AgarreSpr;

	private WaveEnemyHandler h;

	/// <summary>
	/// When true, death does not notify the wave handler.
	/// </summary>
	public bool dio = false;
}
