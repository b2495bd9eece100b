/*
 * Keeps this object active only while the Facebook session is logged out.
 */
using UnityEngine;
using Plugin;
public class OnDisableIsLoginFacebook : MonoBehaviour {

    void OnEnable()
    {
        gameObject.SetActive(!SocialFacebook.Instance.isLogin());
    }
}
