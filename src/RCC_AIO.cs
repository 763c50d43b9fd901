/*
 * A persistent menu object that loads scenes asynchronously and shows a progress slider while a
 * load is running. It also swaps menu panels and quits the application. Only the first instance
 * survives scene changes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RCC_AIO : MonoBehaviour {

	private static RCC_AIO instance;

	public GameObject levels; 
	public GameObject back; 
	AsyncOperation async;
	public Slider slider;

	// Use this for initialization
	void Start () {
		// A copy that starts after the first one destroys itself, so the menu from the first scene
		// is kept.
		if (instance) {
			Destroy(gameObject);
		} else {
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	void Update(){
		// The slider is visible only while a load started by LoadLevel is unfinished. Otherwise it
		// is hidden.
		if (async != null && !async.isDone) {
			if(!slider.gameObject.activeSelf)
				slider.gameObject.SetActive (true);
			slider.value = async.progress;
		} else {
			if(slider.gameObject.activeSelf)
				slider.gameObject.SetActive (false);
		}
	}
	
	public void LoadLevel (string levelName) {
		async = SceneManager.LoadSceneAsync (levelName);
	}

	public void ToggleMenu(GameObject menu){
		// Both fixed panels are hidden first. A menu passed as one of them ends up active again.
		levels.SetActive (false);
		back.SetActive (false);
		menu.SetActive (true);
	}

	public void Quit () {
		Application.Quit ();
	}

}
