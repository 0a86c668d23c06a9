/*
 * Quits the application on click, but only while enabled. QuitScript enables it after its camera
 * move, and NoScript disables it.
 */
using UnityEngine;

public class YesScript : MonoBehaviour 
{
	public Transform my_camera;
	public Transform my_parent;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	void OnMouseDown()
	{
		if (this.enabled == true)
		{
			Application.Quit();
		}
	}
	
	/// <summary>
	/// The label is bright while enabled and 0.25 alpha otherwise, so a disabled Yes stays dim
	/// under the cursor.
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
