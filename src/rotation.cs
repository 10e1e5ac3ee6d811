/*
 * Spins the object about local X at 300 degrees per second, Y fixed at 50.
 */
using UnityEngine;

public class rotation : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update () {

        float angle = Time.time * 300f;
        transform.localEulerAngles = new Vector3(angle, 50, 0);

    }
}
