/*
 * Returns the build index of the currently active Unity scene through a static call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement ;

public class MySceneManager {

	public MySceneManager () {

	}
	
	public static int getActiveSceneIndex() {
		return SceneManager.GetActiveScene().buildIndex; 
    }
	
}
