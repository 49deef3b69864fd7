/*
 * Loads SkipScene when the NoAds pref is 1, otherwise a random AdScenes entry, first after three
 * seconds and then every thirty.
 */
using UnityEngine;

public class SplashScreenScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		InvokeRepeating("NextScene", 3f, 30f);
	}

	public string SkipScene = "Main Menu";
	public string[] AdScenes;
	void NextScene()
	{
		var level = SkipScene;
		if (PlayerPrefs.GetInt("NoAds") != 1)
		{
			// Integer Random.Range excludes its upper bound, so indices run from 0 to Length - 1.
			level = AdScenes[Random.Range(0, AdScenes.Length)];
		}
		Application.LoadLevel(level);
	}
}
