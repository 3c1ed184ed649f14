using UnityEngine;

[ExecuteInEditMode]
public class CameraOrthSort : MonoBehaviour
{
	Camera cam;
	
	void Awake(){
		cam = GetComponent<Camera> ();
		// Sorts transparent objects by depth along the camera axis, not by distance from the
		// camera.
		cam.transparencySortMode = TransparencySortMode.Orthographic;
	}

	// Update is called once per frame
    void Update()
    {
        

    }
}
