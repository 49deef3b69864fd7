/*
 * Wipes every stored preference, including high score and option flags, on start.
 */
using UnityEngine;

public class ClearPlayerPrefs : MonoBehaviour
{
	
	void Start()
    {
        PlayerPrefs.DeleteAll();
    }
	
	void Update()
    {
		
	}
}
