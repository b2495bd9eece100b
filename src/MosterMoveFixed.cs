/*
 * Walks a rigidbody along x while its z velocity stays near zero, mirrors the scale to face the
 * way it walks, and reverses direction at each new dirChanger trigger; isMove reports whether the
 * last physics step walked.
 */
using UnityEngine;

public class MosterMoveFixed : MonoBehaviour
{
	public float speed = 1.25f;
	public bool left = false;
	
	private bool mMove = false;
	private Rigidbody mRigidbody;
	private Vector3 mScale;
	private GameObject mCollider;
	
	public bool isMove
	{
		get
		{
			return mMove;
		}
	}

	// Use this for initialization
	void Start ()
	{
		mRigidbody = transform.GetComponent<Rigidbody> ();
		mScale = transform.localScale;

		mRigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
	}

	void OnEnable()
	{
	}

	void FixedUpdate()
	{
		Vector3 vel = mRigidbody.velocity;
		
		if (Mathf.Abs (vel.z) < 0.001f)
		{
			// Moves +x when left is false and -x when it is true; inside FixedUpdate, deltaTime
			// returns the fixed step.
			mRigidbody.position += new Vector3 (Time.deltaTime * speed * (left == false ? 1 : -1), 0);
			transform.localScale = new Vector3 (mScale.x * (left == true ? 1 : -1), mScale.y, mScale.z);
		}
		
		mMove = Mathf.Abs (vel.z) < 0.001f;
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Touching the same changer again in a row is ignored, so only a different changer flips
		// direction.
		if (other.gameObject.tag == "dirChanger" && mCollider != other.gameObject)
		{
			mCollider = other.gameObject;
			left = !left;
		}
	}
}
