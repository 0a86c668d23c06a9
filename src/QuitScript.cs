/*
 * Opens the quit confirmation. A click disables start and instructions, and Update slides the
 * camera toward x -30 while lerping the menu light range toward target_range. On arrival it
 * enables YesScript and NoScript under confirm and disables itself, which NoScript later reverses.
 */
using UnityEngine;

public class QuitScript : MonoBehaviour 
{
	public Transform my_camera;
	public Transform my_parent;
	public Transform confirm;
	public GameObject main_menu;
	public Light main_menu_light;
	bool is_quit = false;
	Vector3 target_pos = new Vector3(-30.0f, 0.0f, -40.0f);
	/// <summary>
	/// Holds the float default of 0, so the light range shrinks toward 0 during the move.
	/// </summary>
	float target_range;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (is_quit == true)
		{
			my_camera.position = Vector3.Lerp(my_camera.position, target_pos, Time.deltaTime);
			main_menu_light.range = Mathf.Lerp(main_menu_light.range, target_range, Time.deltaTime);
			
			// Stops within 1 unit of -30, since Lerp never lands exactly on the target.
			if (my_camera.position.x <= -29.0f)
			{
				is_quit = false;
				confirm.GetComponentInChildren<YesScript>().enabled = true; // enable yes
				confirm.GetComponentInChildren<NoScript>().enabled = true; // enable no
				this.enabled = false;
			}
		}
	}
	
	void OnMouseDown()
	{
		if (this.enabled == true)
		{
			is_quit = true;
			main_menu.GetComponentInChildren<StartScript>().enabled = false; // disable start
			main_menu.GetComponentInChildren<InstructionScript>().enabled = false; // disable instructions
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
