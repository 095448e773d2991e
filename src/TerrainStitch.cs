/*
 * Links one terrain to its four adjacent tiles at startup so Unity can join their edges.
 */
using UnityEngine;

public class TerrainStitch : MonoBehaviour 
{

	public Terrain thisTerrain;
	
	public Terrain LeftT;
	public Terrain TopT;
	public Terrain RightT;
	public Terrain BottomT;
	
	void Start () 
	{
		thisTerrain.SetNeighbors(LeftT, TopT, RightT, BottomT);
		thisTerrain.Flush();
	}
}
