using UnityEngine;

/// <summary>
/// Compares this object's height with the ball's each frame; nothing happens yet when it is higher.
/// </summary>
public class SphereHeightChecker : MonoBehaviour {
    private Transform Sphere;
    // Use this for initialization
    void Start () {
         // Needs an object named "Sphere" in the scene, or Update throws.
         Sphere = GameObject.Find("Sphere").transform;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (transform.localPosition.y > Sphere.position.y)
        {
             
        }
	}
}
