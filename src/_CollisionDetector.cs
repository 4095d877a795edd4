/*
 * Logs its GameObject's collision and trigger events to the Unity console. Collision enter, stay
 * and exit all print ":collides", so their lines look the same; trigger stay logs nothing.
 */
using UnityEngine;

public class _CollisionDetector : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnCollisionEnter(Collision col)
    {
        Debug.Log(col + ":collides");
    }


    void OnCollisionExit(Collision col)
    {
        Debug.Log(col + ":collides");
    }

    void OnCollisionStay(Collision col)
    {
        Debug.Log(col + ":collides");
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other + ":enter");
    }

    void OnTriggerExit(Collider other)
    {
        Debug.Log(other + ":exit");
    }

    void OnTriggerStay(Collider other)
    {
    }
}
