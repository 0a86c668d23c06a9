/*
 * Handles field input outside the click-to-reveal path. Holding the right button rotates the field
 * by mouse motion, a middle click on a hidden cube toggles its flag, and space resets the field's
 * rotation. After each rotation, orientMine sets every cube's world rotation back to identity, so
 * cubes move around the pivot but keep one facing.
 */
using UnityEngine;

public class RotationScript : MonoBehaviour 
{
	public Transform array_transform;
	public Transform my_camera;
	public GameObject flag;
	public ArrayScript array_script;
	private float my_x;
	private float my_y;
	private VariableScript variable_script;
	private GameObject my_cube;
	private Transform my_transform;
	private Vector3 my_vector;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButton(1))
		{
			my_x = Input.GetAxis("Mouse X");
			my_y = Input.GetAxis("Mouse Y");
			// Each unit of mouse axis turns the field 5 degrees around its own position.
			array_transform.RotateAround (array_transform.position, Vector3.up, my_x * 5.0f); // y-axis rotation
			array_transform.RotateAround (array_transform.position, Vector3.left, my_y * 5.0f); // x-axis rotation
			orientMine();
		}

		else if (Input.GetMouseButtonDown(2) && array_script.game_state == 0)
		{
			RaycastHit hit = new RaycastHit();
			
			if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit)) 
			{
				variable_script = hit.collider.GetComponentInParent<VariableScript>();
				my_cube = hit.collider.gameObject;
				my_vector = my_cube.transform.position;
				
				if (variable_script.isVisible == false)
				{
					variable_script.isFlag = !variable_script.isFlag;

					if (variable_script.isFlag == true)
					{
						GameObject flag_clone = Instantiate(flag, my_vector,Quaternion.identity);
						flag_clone.transform.parent = my_cube.transform;
						// The flag is read back as child 0, the same slot ClickMineScript.delFlag
						// removes.
						my_transform = my_cube.transform.GetChild(0);
						my_transform.localRotation = Quaternion.identity;
						my_transform.Rotate(270.0f,180.0f,0.0f);
						my_transform.localPosition = new Vector3(0.0f,0.4f,-0.5f);
					}

					else if (variable_script.isFlag == false)
					{
						// isFlag has already been flipped to false above, so this removes the
						// existing flag.
						my_transform = my_cube.transform.GetChild(0);
						Destroy(my_transform.gameObject);
					}
				}
			}
		}

		if (Input.GetKeyDown("space"))
		{
			array_transform.transform.rotation = Quaternion.identity;
			orientMine();
		}
	}

	private void orientMine()
	{
		// Only direct children are reset, so markers parented under a cube keep their local
		// rotation and follow it.
		foreach(Transform child in array_transform) 
		{
			child.rotation = Quaternion.identity;
		}
	}
}
