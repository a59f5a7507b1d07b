/*
 * Rotates a UI element each frame so it points toward worldObject relative to the main camera's
 * heading.
 */
using UnityEngine;

public class SpotFinder : MonoBehaviour 
{

	public Transform worldObject;

	public RectTransform UI_Element;

	Transform cam;

    public RectTransform canvasRect;

	// Use this for initialization
	void Start () 
	{
		cam = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
        if(!worldObject)
            return;
		// Atan2 of the x and z offsets gives the target's world yaw; negating it and adding the
		// camera's yaw gives the screen angle, e.g. a target straight ahead gives 0.
		float value = -Mathf.Atan2( worldObject.position.x - cam.position.x, worldObject.position.z - cam.position.z ) * 180 / Mathf.PI;
		value += cam.eulerAngles.y;
        UI_Element.eulerAngles = new Vector3 (0 , 0 , value);


	}
}
