/*
 * Starts a game from the main menu. A click enables ArrayScript, generates a field 3 cubes wide
 * with 2 mines, disables the other menu items and shows the back and help images. Update then
 * moves the camera in to the playing view and fades those images to half alpha. Once the rotation
 * is reached, it disables itself and enables their Buttons; BackButtonScript enables it again
 * later.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartScript : MonoBehaviour 
{
	public Transform my_camera;
	public GameObject my_mine_field;
	public Transform my_parent;
	public GameObject main_menu;
	public Image back_button;
	public Image help_button;
	bool is_start = false;
	Quaternion target_rot = Quaternion.Euler(0.0f,0.0f,0.0f);
	Vector3 target_pos = new Vector3(0.0f, 0.0f, -10.0f);
	Color target_col = new Color(1.0f,1.0f,1.0f,0.5f);
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (is_start == true)
		{
			my_camera.position = Vector3.Lerp(my_camera.position, target_pos, Time.deltaTime);
			my_camera.rotation = Quaternion.Slerp(my_camera.rotation, target_rot, Time.deltaTime);
			back_button.color = Color.Lerp(back_button.color, target_col, Time.deltaTime);
			help_button.color = Color.Lerp(help_button.color, target_col, Time.deltaTime);

			// Unity's Quaternion == tolerates tiny differences, so the asymptotic Slerp does end
			// here.
			if (my_camera.rotation == target_rot)
			{
				is_start = false;
				this.enabled = false; 
				back_button.GetComponentInParent<Button>().enabled = true; // enable back button
				help_button.GetComponentInParent<Button>().enabled = true; // enable help button
			}
		}
	}


	void OnMouseDown()
	{
		if (this.enabled == true)
		{
			// ArrayScript is enabled before GenField so its Update can show the win or lose
			// splash, which turns it off again.
			my_mine_field.GetComponent<ArrayScript>().enabled= true;

			// This makes 27 cubes with 2 mines; ClickMineScript's neighbor bounds rely on this
			// size of 3.
			my_mine_field.GetComponent<ArrayScript>().GenField(2,3);

			is_start = true;
			main_menu.GetComponentInChildren<InstructionScript>().enabled = false; // disable instructions
			main_menu.GetComponentInChildren<QuitScript>().enabled = false; // disable quit
			back_button.enabled = true;
			help_button.enabled = true;
		}
	}

	void OnMouseOver()
	{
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
