/*
 * Builds the 3D minesweeper grid and turns the game outcome into a splash screen. GenField clones
 * the mine prefab into a size×size×size array, then placeMine marks random cells as mines and
 * valueUpdate raises the count of each safe neighbor. The click and flag scripts read
 * mineFieldArray, cubes_left and mines and write game_state, which Update shows as a win or lose
 * image.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArrayScript : MonoBehaviour
{
	/// <summary>
	/// Indexed [x,y,z] from 0 to size-1; each cell's VariableScript carries the same indices in
	/// x_pos, y_pos and z_pos.
	/// </summary>
	public GameObject[,,] mineFieldArray;
	public GameObject mine;
	public GameObject mine_field;
	public RawImage my_image;
	public Texture win_box;
	public Texture lose_box;
	public float cubes_left;
	public int mines;
	/// <summary>
	/// 0 while playing, 1 after a win, 2 after a loss.
	/// </summary>
	public int game_state;
	private VariableScript variable_script;

	// Use this for initialization
	void Start () 
	{
	}

	void Update ()
	{
		if (game_state == 1)
		{
			// show win splash screen
			my_image.texture = win_box;
			my_image.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			my_image.enabled = true;
			// Disabling itself stops Update, so the splash stays up until StartScript enables this
			// script again.
			this.enabled = false;
		}
		else if (game_state == 2)
		{
			// show lose splash screen
			my_image.texture = lose_box;
			my_image.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			my_image.enabled = true;
			this.enabled = false;
		}
		else
		{
			my_image.enabled = false;
		}
	}

	public void GenField(int num_mines, int size)
	{
		cubes_left = Mathf.Pow(size,3);
		mines = num_mines;
		game_state = 0;
		// Cells sit 2 units apart starting at -2, so size 3 gives -2, 0 and 2 on each axis.
		float my_width = -2.0f;
		float my_height = -2.0f;
		float my_depth = -2.0f;
		mineFieldArray = new GameObject[size,size,size];

		for (int i = 0; i < size; i++)
		{
			for (int j = 0; j < size; j++)
			{
				for (int k = 0; k < size; k++)
				{
					mineFieldArray[i,j,k] = Instantiate(mine, new Vector3(my_width, my_height, my_depth), Quaternion.identity);
					mineFieldArray[i,j,k].transform.parent = mine_field.transform;
					mineFieldArray[i,j,k].GetComponent<VariableScript>().x_pos = i;
					mineFieldArray[i,j,k].GetComponent<VariableScript>().y_pos = j;
					mineFieldArray[i,j,k].GetComponent<VariableScript>().z_pos = k;
					my_depth += 2.0f;
				}
				my_height += 2.0f;
				my_depth = -2.0f;
			}
			my_width += 2.0f;
			my_height = -2.0f;
		}

		placeMine(num_mines, size);
	}

	private void placeMine(int num_mine, int size)
	{
		int my_x;
		int my_y;
		int my_z;
		int i = 0;

		// A draw that lands on an existing mine is retried without counting, so num_mine must not
		// exceed size cubed or this loop never ends.
		while (i < num_mine)
		{
			my_x = Random.Range(0,size);
			my_y = Random.Range(0,size);
			my_z = Random.Range(0,size);
			variable_script = mineFieldArray[my_x, my_y, my_z].GetComponent<VariableScript>();

			if (variable_script.isMine == false)
			{
				variable_script.isMine = true;
				variable_script.value = -1;
				i = i+1;
				valueUpdate(my_x,my_y,my_z, size);
			}
		}
	}

	private void valueUpdate(int mine_x, int mine_y, int mine_z, int size)
	{
		// Scans the 3×3×3 box around the mine, skipping -1 and indices at or past size; a mine at
		// (0,0,0) with size 3 visits x, y and z in {0,1}, which is 8 cells, and the 7 safe ones
		// gain 1.
		int x = mine_x-1;
		int y = mine_y-1;
		int z = mine_z-1;


		while (x <= mine_x+1 && x < size)
		{
			if (x != -1)
			{
				while (y <= mine_y+1 && y < size)
				{
					if (y != -1)
					{
						while (z <= mine_z+1 && z < size)
						{
							if (z != -1)
							{
								variable_script = mineFieldArray[x,y,z].GetComponent<VariableScript>();

								// Mines keep -1 instead of counting neighbors.
								if (variable_script.isMine == false)
								{
									variable_script.value = (variable_script.value + 1);
								}
								z=z+1;
							}
							else
								z=z+1;
						}
						// Resetting the inner index lets the next row scan its full range.
						z = mine_z-1;
						y=y+1;
					}
					else
						y=y+1;
				}
				y = mine_y-1;
				x=x+1;
			}
			else
				x=x+1;
		}
	}
}
