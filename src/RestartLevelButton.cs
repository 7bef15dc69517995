/*
 * Reloads the current scene by its build index on click.
 */
using UnityEngine;

public class RestartLevelButton : MonoBehaviour {

	private void OnClick()
	{
		Application.LoadLevel(Application.loadedLevel);
	}
}
