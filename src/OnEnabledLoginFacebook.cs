/*
 * Keeps this object active only while the Facebook session is logged in.
 */
using UnityEngine;
using Plugin;
public class OnEnabledLoginFacebook : MonoBehaviour {

	void OnEnable()
    {
        gameObject.SetActive(SocialFacebook.Instance.isLogin());
    }
}
