using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Public methods are for UI buttons. tran must be assigned, since Update rewrites it every frame.
/// </summary>
public class CameraOffsetScript : MonoBehaviour {

	//For in game showing of cameraoffsets
	public Text tran;

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {

		//Showing the camera position info
		tran.text = "X: "+this.gameObject.transform.position.x + " Y: "+this.gameObject.transform.position.y + " Z: "+this.gameObject.transform.position.z;
	}
//set of methods each updating clicks for camera movement

	public void add_x_offset(){
		// Steps are along world axes, not the camera's local axes. Clicks add up: three clicks
		// shift X by 15.
		this.gameObject.transform.position += new Vector3 (5, 0, 0);
	}

	public void add_y_offset(){
		this.gameObject.transform.position += new Vector3 (0, 5, 0);
	}

	public void add_z_offset(){
		this.gameObject.transform.position += new Vector3 (0, 0, 5);
	}

	public void minus_x_offset(){
		this.gameObject.transform.position -= new Vector3 (5, 0, 0);
	}

	public void minus_y_offset(){
		this.gameObject.transform.position -= new Vector3 (0, 5, 0);
	}

	public void minus_z_offset(){
		this.gameObject.transform.position -= new Vector3 (0, 0, 5);
	}
}
