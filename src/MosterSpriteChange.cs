/*
 * Swaps this sprite and the animator's idle flag by the grandparent's motion: while the mover
 * walks, the default sprite and idle stay set; otherwise a speed above 0.2 shows the alternate
 * sprite and clears idle.
 */
using UnityEngine;

public class MosterSpriteChange : MonoBehaviour {

	public Sprite sprite;
	
	private Sprite mSpriteDefault;
	private Rigidbody mRigidbody;
	private SpriteRenderer mSpriteRender;
	
	private MosterMoveFixed mMosterMoveFixed;
	private Animator mAnimator;
	// Use this for initialization
	void Start () {
		// Expects the Animator on the parent and the Rigidbody and mover on the grandparent.
		mAnimator = transform.parent.GetComponent<Animator> ();

		mRigidbody = transform.parent.parent.GetComponent<Rigidbody> ();
		mMosterMoveFixed = transform.parent.parent.GetComponent<MosterMoveFixed> ();
		mSpriteRender = transform.GetComponent<SpriteRenderer> ();
		mSpriteDefault = mSpriteRender.sprite;
	}
	
	void FixedUpdate () {

		if(mMosterMoveFixed == null || mMosterMoveFixed.isMove == false)
		{
			mSpriteRender.sprite = Mathf.Abs (mRigidbody.velocity.magnitude) > 0.2f ? sprite : mSpriteDefault;
			mAnimator.SetBool ("idle", mRigidbody.velocity.magnitude <= 0.2f);
		}
		else
		{
			mSpriteRender.sprite = mSpriteDefault;
			mAnimator.SetBool ("idle", true);
		}
	}
}
