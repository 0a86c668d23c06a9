/*
 * Cancels the quit confirmation. A click disables YesScript and makes Update lerp the camera back
 * toward the menu while restoring the menu light range to 60. On arrival it re-enables the three
 * menu scripts, dims its own label and disables itself until QuitScript enables it again.
 */
using UnityEngine;

public class NoScript : MonoBehaviour 
{
	public Transform my_camera;
	public Transform my_parent;
	public GameObject main_menu;
	public GameObject quit_splash;
	public Light main_menu_light;
	bool is_return = false;
	Vector3 target_pos = new Vector3(0.0f, 0.0f, -40.0f);
	float target_range = 60.0f;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (is_return == true)
		{
			my_camera.position = Vector3.Lerp(my_camera.position, target_pos, Time.deltaTime);
			main_menu_light.range = Mathf.Lerp(main_menu_light.range, target_range, Time.deltaTime);
			
			// Under Lerp, x only approaches 0, so reaching -1 on the way from QuitScript's -30
			// counts as arrival.
			if (my_camera.position.x >= -1.0f)
			{
				is_return = false;
				main_menu.GetComponentInChildren<StartScript>().enabled = true; // enable start
				main_menu.GetComponentInChildren<InstructionScript>().enabled = true; // enable instructions
				main_menu.GetComponentInChildren<QuitScript>().enabled = true; // enable quit

				foreach(Transform child in my_parent) 
				{
					child.gameObject.GetComponent<Renderer>().material.color = new Color(1.0f,1.0f,1.0f,0.25f);
				}
				this.enabled = false;
			}
		}
	}
	
	void OnMouseDown()
	{
		if (this.enabled == true)
		{
			is_return = true;
			quit_splash.GetComponentInChildren<YesScript>().enabled = false; // disable yes
		}
	}
	
	/// <summary>
	/// The label is at full alpha while enabled and 0.25 otherwise; OnMouseExit dims it only while
	/// enabled.
	/// </summary>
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
