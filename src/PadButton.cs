using UnityEngine;

/// <summary>
/// One keypad digit; isReady is true when the shown digit equals wantNum.
/// </summary>
public class PadButton : MonoBehaviour {
	public TextMesh gText;
	public int num;
	public bool isReady;
	public int wantNum;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(num == wantNum)
			isReady = true;
		else
			isReady = false;
	

		// Wraps 10 back to 0, so the digit shown stays 0 to 9.
		if(num >= 10)
			num = 0;
		if(num != 10)
			gText.text = "" + num;
	}
}
