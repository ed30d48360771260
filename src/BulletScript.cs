/*
 * Moves a 2D projectile along a set direction every frame and destroys it on collision, on leaving
 * a TRIGGERCAMERA trigger, or after four seconds. SETUP supplies the direction and the effect pool
 * used on impact; until it runs, direction is zero and the bullet stays still.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour {
	[SerializeField]
	private Rigidbody2D rg2d;
	public Vector2 direction;
	private CreateObjectPooling EffectCollision;
	public float moveSpeed = 1000f;
	[HideInInspector]
	public bool isPlay = true;
	// Use this for initialization
	void Start () {
		moveSpeed = 100f;
		Destroy (gameObject, 4f);

	}
	public void SETUP(Vector3 temp , CreateObjectPooling ob , bool _isPlay){
		isPlay = _isPlay;
		direction = temp;
		EffectCollision = ob;
		float angle = Mathf.Atan2 (direction.y, direction.x) * Mathf.Rad2Deg;
		// A direction of (1,0) gives angle 0, so the z rotation is -90, which turns the object's
		// up axis to point along +x.
		transform.rotation =Quaternion.Euler(new Vector3(0,0,angle-90f));
	}
	// Update is called once per frame
	void Update () {
		rg2d.velocity = direction * moveSpeed;

	}

	void OnTriggerExit2D (Collider2D coll){
		if (coll.tag == "TRIGGERCAMERA") {
			Destroy (this.gameObject);
		}
	}

	void OnCollisionEnter2D(Collision2D coll){
		if(isPlay)
			SoundAndMusicPower.Instance.PlayClipTankShot ();
		EffectCollision._ChooseEffect (coll.contacts[0].point);
		Destroy (gameObject);
	}
}
