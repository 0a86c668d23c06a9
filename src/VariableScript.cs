using UnityEngine;

/// <summary>
/// Per-cube state; value is the count of adjacent mines, or -1 for a mine.
/// </summary>
public class VariableScript : MonoBehaviour 
{
	public int value;
	public bool isVisible;
	public bool isMine;
	public bool isFlag;
	public int x_pos;
	public int y_pos;
	public int z_pos;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
