using UnityEngine;
using UnityEngine.UI;

public class TopScoreLabel : MonoBehaviour {

	// Use this for initialization
	public Text HighlightLabel;
	void Start () {
		Debug.Log(PlayerPrefs.GetInt("HighScore"));
		// A missing HighScore key reads as zero, so new players see "Top Score:" over 0.
		var txt = string.Format("Top Score:\n{0}", PlayerPrefs.GetInt("HighScore"));
		GetComponent<Text>().text = txt;
		if (HighlightLabel != null) HighlightLabel.text = txt;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
