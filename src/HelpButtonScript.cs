/*
 * Toggles the in-game instructions overlay with a fade. CallInstructions flips the target, and
 * Update lerps the alpha toward it until a threshold ends the transition.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpButtonScript : MonoBehaviour 
{
	public RawImage my_instructions;
	private bool is_instructions = false;
	private bool transition = false;
	private Color on_col = new Color(1.0f,1.0f,1.0f,1.0f);
	private Color off_col = new Color(1.0f,1.0f,1.0f,0);

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		if (is_instructions == true && transition == true)
		{
			my_instructions.enabled = true;
			my_instructions.color = Color.Lerp(my_instructions.color, on_col, Time.deltaTime);

			// Lerp only approaches its target, so 0.9 and 0.025 serve as the end points. Toggling
			// mid-fade reverses from the current alpha.
			if (my_instructions.color.a >= 0.90f)
			{
				transition = false;
			}
		}

		else if (is_instructions == false && transition == true)
		{
			my_instructions.color = Color.Lerp(my_instructions.color, off_col, Time.deltaTime);

			if (my_instructions.color.a <= 0.025f)
			{
				transition = false;
				my_instructions.enabled = false;
			}
		}
	}

	public void CallInstructions()
	{
		is_instructions = !is_instructions;
		transition = true;
	}



}
