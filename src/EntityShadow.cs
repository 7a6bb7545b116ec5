/*
 * Keeps a fake shadow under an entity. Each physics step casts a ray down from the entity plus
 * OffsetY, places FakeShadow at the hit height, and hides the shadow sprite when the ray hits
 * nothing or only the entity's own collider. The alpha depends on height above the hit, and rb
 * must be assigned.
 */
using UnityEngine;

public class EntityShadow : MonoBehaviour
{
	private void Start()
	{
		this.ShadowPositionInit = this.FakeShadow.position;
		this.RendShadowColor.a = 50f;
		this.col = base.GetComponent<Collider2D>();
	}

	private void FixedUpdate()
	{
		RaycastHit2D raycastHit2D = Physics2D.Raycast(base.transform.position + this.OffsetY, Vector2.down * this.Height);
		Debug.DrawRay(base.transform.position + this.OffsetY, Vector2.down * this.Height, Color.red, 0.02f);
		bool flag = raycastHit2D.collider != null && raycastHit2D.collider != this.col;
		if (flag)
		{
			this.Distance = raycastHit2D.distance - this.DistRestar;
			this.ShadowRend.gameObject.SetActive(true);
		}
		else
		{
			this.ShadowRend.gameObject.SetActive(false);
		}
		this.FakeShadow.position = new Vector3(base.transform.position.x, raycastHit2D.point.y, 0f);
		// With the defaults, a hit 1.5 units below gives Distance -1 and alpha 0.25; at 2.5 units
		// or more the alpha is zero or negative. While rising the colour fades toward it;
		// otherwise it snaps.
		this.RendShadowColor.a = -this.Distance / this.DivisionRendColor;
		bool flag2 = this.rb.velocity.y > 0f;
		if (flag2)
		{
			this.ShadowRend.color = Color.Lerp(this.ShadowRend.color, this.RendShadowColor, 2f * Time.deltaTime);
		}
		bool flag3 = this.rb.velocity.y <= 0f;
		if (flag3)
		{
			this.ShadowRend.color = this.RendShadowColor;
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(new Vector3(base.transform.position.x, this.hit.point.y + this.OffsetY.y, base.transform.position.z), 0.4f);
	}

	public Rigidbody2D rb;

	[Header("Shadow")]
	public Transform FakeShadow;

	public float Height = 15f;

	public SpriteRenderer ShadowRend;

	public float DivisionRendColor = 4f;

	public float DistRestar = 2.5f;

	private Color RendShadowColor;

	public float Distance;

	private RaycastHit2D hit;

	public Vector3 OffsetY;

	public Vector3 ShadowPositionInit;

	public LayerMask MAsk;

	private Collider2D col;
}
