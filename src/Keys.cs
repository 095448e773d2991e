using UnityEngine;

/// <summary>
/// Game keys: Tab held shows the item camera; Escape asks to quit, then Y quits and N plays on.
/// </summary>
public class Keys : MonoBehaviour {
	void Update () {
		Action game = GetComponent<Action>();
		game.itemCamera.camera.enabled = Input.GetKey(KeyCode.Tab);
		if (Input.GetKeyDown(KeyCode.Escape))
			game.quiTText.active = true;
		if (game.quiTText.active) {
			if (Input.GetKeyDown(KeyCode.Y))
				Application.Quit();
			if (Input.GetKeyDown(KeyCode.N)) {
				game.quiTText.active = false;
				game.StartCoroutine("EnableControl");
			}
		}
	}
}
