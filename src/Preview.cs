/*
 * Shows one queued block letter in a UI image; GameManager.GetNextChars sets it, with 'A' mapping
 * to BlockSprites[0].
 */
using UnityEngine;

public class Preview : MonoBehaviour
{
    public char Value = 'A';

    public int ValueAsInt
    {
        get
        {
            return this.Value - 65;
        }
    }

    void Start()
    {
        
    }

    public void SetValue(char value)
    {
        this.Value = value;

        this.gameObject.GetComponent<UnityEngine.UI.Image>().sprite = GameObject.Find("Game Manager").GetComponent<GameManager>().BlockSprites[this.ValueAsInt];
    }
}
