/*
 * Loads a scene by name at once, through a static helper or an instance wrapper.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; //importar


public class ChangeScene : MonoBehaviour {

	public void _LoadScene(string sceneName)
	{
		LoadScene(sceneName);
	}


	public static void LoadScene(string sceneName)
	{
		SceneManager.LoadScene(sceneName);
	}
}
