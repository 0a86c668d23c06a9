using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main-menu instructions item: turns the camera to the instructions view and shows the back
/// button.
/// </summary>
public class InstructionScript : MonoBehaviour 
{
	public Transform my_camera;
	public RawImage my_instructions;
	public GameObject main_menu;
	public Transform my_parent;
	public Image back_button;
	bool is_instructions = false;
	Quaternion target_rot = Quaternion.Euler(0.0f,180.0f,0.0f);
	Vector3 target_pos = new Vector3(0.0f, 0.0f, -70.0f);
	Color target_col = new Color(1.0f,1.0f,1.0f,1.0f);
	Color button_col = new Color(1.0f,1.0f,1.0f,0.5f);

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (is_instructions == true)
		{
			my_camera.position = Vector3.Lerp(my_camera.position, target_pos, Time.deltaTime);
			my_camera.rotation = Quaternion.Slerp(my_camera.rotation, target_rot, Time.deltaTime);
			my_instructions.color = Color.Lerp(my_instructions.color, target_col, Time.deltaTime);
			back_button.color = Color.Lerp(back_button.color, button_col, Time.deltaTime);

			// Disabling itself here also makes hover show the dimmed colour until BackButtonScript
			// re-enables it.
			if (my_camera.rotation == target_rot)
			{
				is_instructions = false;
				this.enabled = false; 
				back_button.GetComponentInParent<Button>().enabled = true;
			}
		}
	}

	/// <summary>
	/// Runs even when the script is disabled, since Unity sends mouse events to disabled scripts,
	/// so a disabled item ignores the click here, as the other menu items do.
	/// </summary>
	void OnMouseDown()
	{
		if (this.enabled == false) return;
		is_instructions = true;
		my_instructions.enabled = true;
		main_menu.GetComponentInChildren<StartScript>().enabled = false; // disable start
		main_menu.GetComponentInChildren<QuitScript>().enabled = false; // disable quit
		back_button.enabled = true; // enable back button
	}

	void OnMouseOver()
	{
		// A disabled menu item stays dimmed at 0.25 alpha while hovered.
		if (this.enabled == true)
		{
			foreach(Transform child in my_parent) 
			{
				child.gameObject.GetComponent<Renderer>().material.color = new Color(1.0f,1.0f,1.0f,1.0f);
			}
		}
		
		else
		{
			foreach(Transform child in my_parent) 
			{
				child.gameObject.GetComponent<Renderer>().material.color = new Color(1.0f,1.0f,1.0f,0.25f);
			}
		}
	}

	void OnMouseExit()
	{
		if (this.enabled == true)
		{
			foreach(Transform child in my_parent) 
			{
				child.gameObject.GetComponent<Renderer>().material.color = new Color(1.0f,1.0f,1.0f,0.25f);
			}
		}
	}

}
