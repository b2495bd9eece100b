/*
 * Puts this body to sleep at start, then the first frame it is awake, wakes every non-null listed
 * body once; the sleep flag stops repeats.
 */
using UnityEngine;

public class RotatorStand : MonoBehaviour {

    public Rigidbody[] objects;

    private bool sleep;
	// Use this for initialization
	void Start () {
        sleep = false;
        GetComponent<Rigidbody>().Sleep();
    }
	
	// Update is called once per frame
	void Update () {
	    if(GetComponent<Rigidbody>().IsSleeping() == false && sleep == false)
        {
            foreach(Rigidbody i in objects)
            {
                if (i != null)
                {
                    i.WakeUp();
                }
            }

            sleep = true;
        }
	}
}
