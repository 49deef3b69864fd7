/*
 * Handles menu actions: hides the remove-ads button once ads are removed, loads scenes by name and
 * forwards purchases to the StoreManager object, which persists across scenes.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour
{
	void Start()
    {
        if(PlayerPrefs.GetInt("NoAds") == 1 && GameObject.Find("Button Remove Ads"))
        {
            GameObject.Find("Button Remove Ads").SetActive(false);
        }
    }

    public void GoToScene(string scene)
    {
        Application.LoadLevel(scene);
    }

    public void RemoveAds()
    {
        GameObject.Find("Store Manager").GetComponent<StoreManager>().RemoveAds();
    }
}
