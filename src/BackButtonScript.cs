/*
 * Returns from the game to the main menu. ToMainMenu starts a transition that Update runs each
 * frame, lerping the camera back to the menu view and fading the in-game images out. Once the
 * rotation is reached, it destroys every cube under mine_field and re-enables the three menu
 * scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackButtonScript : MonoBehaviour 
{
	public Transform my_camera;
	public Image my_image;
	public Image help_button;
	public RawImage my_instructions;
	public RawImage message;
	public GameObject main_menu;
	public Transform mine_field;
	bool is_return = false;
	Quaternion target_rot = Quaternion.Euler(0.0f,90.0f,0.0f);
	Vector3 target_pos = new Vector3(0.0f, 0.0f, -40.0f);
	Color target_col = new Color(1.0f,1.0f,1.0f,0);

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (is_return == true)
		{
			// Each frame closes a Time.deltaTime fraction of the gap, about 1.6% at 60 fps, so the
			// move slows as it nears the target.
			my_camera.position = Vector3.Lerp(my_camera.position, target_pos, Time.deltaTime);
			my_camera.rotation = Quaternion.Slerp(my_camera.rotation, target_rot, Time.deltaTime);
			my_instructions.color = Color.Lerp(my_instructions.color, target_col, Time.deltaTime);
			my_image.color = Color.Lerp(my_image.color, target_col, Time.deltaTime);
			help_button.color = Color.Lerp(help_button.color, target_col, Time.deltaTime);
			message.color = Color.Lerp(message.color, target_col, Time.deltaTime);

			// Unity's Quaternion == accepts nearly equal rotations, which lets this asymptotic
			// Slerp finish.
			if (my_camera.rotation == target_rot)
			{
				foreach(Transform child in mine_field)
				{
					Destroy(child.gameObject);
				}
				is_return = false;
				main_menu.GetComponentInChildren<StartScript>().enabled = true; // enable start
				main_menu.GetComponentInChildren<InstructionScript>().enabled = true; // enable instructions
				main_menu.GetComponentInChildren<QuitScript>().enabled = true; // enable quit
				my_instructions.enabled = false;
				my_image.enabled = false;
				help_button.enabled = false;
				message.enabled = false;
			}
		}
	}

	public void ToMainMenu()
	{
		is_return = true;
		// Both Buttons stay off until StartScript enables them again, so repeated clicks during
		// the transition do nothing.
		GetComponentInParent<Button>().enabled = false;
		help_button.GetComponentInParent<Button>().enabled = false;
	}
}
