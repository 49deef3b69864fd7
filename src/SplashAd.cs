/*
 * Loads NextSceneName five seconds after start, or sooner on a touch or left click, which first
 * opens the store link chosen by ActiveStore.
 */
using UnityEngine;

public enum Store { Google, Amazon, IOS }

public class SplashAd : MonoBehaviour {

	// Use this for initialization
	public Store ActiveStore;
	public string GoogleURL;
	public string AmazonURL;
	public string IOSURL;

	public string NextSceneName = "Main Menu";
	void Start () {
		Invoke("NextScene", 5);
	}

	// Update is called once per frame
	void Update () {
		if (Input.touchCount>0 || Input.GetMouseButton(0))
		{
			switch (ActiveStore) {
			case Store.Google:
				Application.OpenURL(GoogleURL);
			break;
			case Store.Amazon:
				Application.OpenURL(AmazonURL);
			break;
			// IOS and any other Store value fall through to IOSURL.
			default:
				Application.OpenURL(IOSURL);
			break;
			}
			NextScene();
		}
	}

	void NextScene()
	{
		Application.LoadLevel(NextSceneName);
	}
}
