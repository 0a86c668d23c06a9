/*
 * Reveals cubes when they are clicked and decides win or loss. OnMouseDown calls revealCube for
 * the clicked cell, which marks it visible, lowers ArrayScript.cubes_left and acts on the cell's
 * value. A zero cell fades out and floods into its hidden neighbors, a 1 or 2 gets a number model,
 * and a mine exposes all mines and sets the lose state. Flags placed by RotationScript are removed
 * before a marker goes in.
 */
using UnityEngine;

public class ClickMineScript : MonoBehaviour 
{
	public GameObject one;
	public GameObject two;
	public GameObject mine;
	private Transform my_transform;
	private VariableScript variable_script;
	private ArrayScript array_script;
	private Vector3 my_vector;

	// Use this for initialization
	void Start () 
	{
		// GetComponentInParent searches this object first and then its parents; ArrayScript is
		// looked up from the parent upward.
		variable_script = GetComponentInParent<VariableScript>();
		array_script = transform.parent.GetComponentInParent<ArrayScript>();
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	void OnMouseDown()
	{
		// Only hidden, unflagged cubes react, and only while game_state is 0, so a finished game
		// ignores clicks.
		if (variable_script.isVisible == false && array_script.game_state == 0 && variable_script.isFlag == false)
		{
			revealCube(variable_script.x_pos, variable_script.y_pos, variable_script.z_pos);
		}
	}


	private void revealCube(int my_x, int my_y, int my_z)
	{
		int x = my_x - 1;
		int y = my_y - 1;
		int z = my_z - 1;

		// Each revealed cell, a mine included, lowers the count once, because both callers reach
		// this method only for hidden cells.
		array_script.cubes_left = array_script.cubes_left - 1;
		// Marking the cell visible before recursing stops its neighbors from revealing it again,
		// which ends the flood fill.
		array_script.mineFieldArray[my_x,my_y,my_z].GetComponent<VariableScript>().isVisible = true;
		my_vector = gameObject.transform.position;

		switch (array_script.mineFieldArray[my_x,my_y,my_z].GetComponent<VariableScript>().value)
		{
		case (0):

			delFlag (my_x, my_y, my_z);	// delete flag if there is one
			array_script.mineFieldArray[my_x,my_y,my_z].GetComponent<Renderer>().material.color = new Color(1.0f,1.0f,1.0f,0.3f);
			
			// The bounds are fixed at 3, the field size StartScript generates.
			while (x <= my_x+1 && x < 3)
			{
				if (x != -1)
				{
					while (y <= my_y+1 && y < 3)
					{
						if (y != -1)
						{
							while (z <= my_z+1 && z < 3)
							{
								if (z != -1)
								{
									// Flagged neighbors are revealed too, since each reveal case
									// for a safe value removes the flag first.
									if (array_script.mineFieldArray[x,y,z].GetComponent<VariableScript>().isVisible == false)
									{
										revealCube(x,y,z);
									}
									
									z=z+1;
								}
								else
									z=z+1;
							}
							z = my_z-1;
							y=y+1;
						}
						else
							y=y+1;
					}
					y = my_y-1;
					x=x+1;
				}
				else
					x=x+1;
			}
			break;

		case (1):

			delFlag (my_x, my_y, my_z);	// delete flag if there is one
			caseOne(my_x,my_y,my_z);
			break;

		case (2):

			delFlag (my_x, my_y, my_z);	// delete flag if there is one
			caseTwo(my_x,my_y,my_z);
			break;

		case (-1):

			// Every mine in the field is exposed, not only the clicked one.
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					for (int k = 0; k < 3; k++)
					{
						if (array_script.mineFieldArray[i,j,k].GetComponent<VariableScript>().value == -1)
						{
							delFlag (i, j, k);	// a flagged mine shows the mine marker, not the flag
							caseBomb(i,j,k);
						}
					}
				}
			}

			array_script.game_state = 2; // you Lose
			break;

		}

		// Win once only mines stay hidden: with 27 cubes and 2 mines, the 25th safe reveal leaves
		// cubes_left at 2. The game_state check keeps a mine click from counting as a win.
		if (array_script.cubes_left <= array_script.mines && array_script.game_state == 0)
		{
			array_script.game_state = 1; // you Win
		}

	}

	private void caseOne(int x_val, int y_val, int z_val)
	{
		array_script.mineFieldArray[x_val,y_val,z_val].GetComponent<VariableScript>().isVisible = true;
		// The clone spawns at the clicked cube's position, then gets a rotation and offset
		// relative to the cell once parented.
		GameObject one_clone = Instantiate(one, my_vector,Quaternion.identity);
		one_clone.transform.parent = array_script.mineFieldArray[x_val,y_val,z_val].transform;
		// The clone itself, since a flag that delFlag destroyed stays a child until the frame ends.
		my_transform = one_clone.transform;
		my_transform.localRotation = Quaternion.identity;
		my_transform.Rotate(270.0f,90.0f,0.0f);
		my_transform.localPosition = new Vector3(0.0f,-0.05f,-0.45f);
	}

	private void caseTwo(int x_val, int y_val, int z_val)
	{
		array_script.mineFieldArray[x_val,y_val,z_val].GetComponent<VariableScript>().isVisible = true;
		GameObject two_clone = Instantiate(two, my_vector,Quaternion.identity);
		two_clone.transform.parent = array_script.mineFieldArray[x_val,y_val,z_val].transform;
		my_transform = two_clone.transform;
		my_transform.localRotation = Quaternion.identity;
		my_transform.Rotate(270.0f,0.0f,0.0f);
		my_transform.localPosition = new Vector3(0.0f,-0.05f,-0.5f);
	}

	private void caseBomb(int x_val, int y_val, int z_val)
	{
		array_script.mineFieldArray[x_val,y_val,z_val].GetComponent<VariableScript>().isVisible = true;
		GameObject bomb_clone = Instantiate(mine, my_vector,Quaternion.identity);
		bomb_clone.transform.parent = array_script.mineFieldArray[x_val,y_val,z_val].transform;
		my_transform = bomb_clone.transform;
		my_transform.localRotation = Quaternion.identity;
		my_transform.Rotate(0.0f,180.0f,0.0f);
		my_transform.localPosition = new Vector3(0.0f,0.00f,-0.5f);
	}

	private void delFlag(int x_val, int y_val, int z_val)
	{
		// The flag is taken as the cell's first child, the slot RotationScript fills when
		// flagging.
		if (array_script.mineFieldArray[x_val,y_val,z_val].GetComponent<VariableScript>().isFlag == true)
		{
			// Logs the cleared cell's coordinates to the console.
			print (x_val.ToString() + " " + y_val.ToString() + " " + z_val.ToString());
			my_transform = array_script.mineFieldArray[x_val,y_val,z_val].transform.GetChild(0);
			Destroy(my_transform.gameObject);
			array_script.mineFieldArray[x_val,y_val,z_val].GetComponent<VariableScript>().isFlag = false;
		}
	}
}
