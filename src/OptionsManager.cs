/*
 * Runs the options screen, which flips the stored AltGems and MuteAudio flags between 0 and 1 and
 * mirrors them in labels. GameManager reads both flags in its Start, so changes apply from the
 * next game. Escape returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsManager : MonoBehaviour
{
    public Text AltGemsLabel;
    public Text AudioLabel;

    void Start ()
    {
        this.UpdateAltGemsLabel();
        this.UpdateAudioLabel();
    }

    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("Main Menu");
        }
    }

    public void ToggleAltGems()
    {
        int altGems = PlayerPrefs.GetInt("AltGems");

        // Any value other than 0 switches back to 0.
        if(altGems == 0)
        {
            PlayerPrefs.SetInt("AltGems", 1);
        }
        else
        {
            PlayerPrefs.SetInt("AltGems", 0);
        }

        this.UpdateAltGemsLabel();
    }

    void UpdateAltGemsLabel()
    {
        if (PlayerPrefs.GetInt("AltGems") == 0)
        {
            this.AltGemsLabel.text = "Alternative Gems: OFF";
        }
        else
        {
            this.AltGemsLabel.text = "Alternative Gems: ON";
        }
    }

    public void ToggleAudio()
    {
        int mute = PlayerPrefs.GetInt("MuteAudio");
        // As with AltGems, any nonzero value toggles to 0.
        if(mute == 0)
        {
            PlayerPrefs.SetInt("MuteAudio", 1);
        }
        else
        {
            PlayerPrefs.SetInt("MuteAudio", 0);
        }

        UpdateAudioLabel();
    }

    void UpdateAudioLabel()
    {
        if (PlayerPrefs.GetInt("MuteAudio") == 0)
        {
            this.AudioLabel.text = "Audio: ON";
        }
        else
        {
            this.AudioLabel.text = "Audio: OFF";
        }
    }
}
