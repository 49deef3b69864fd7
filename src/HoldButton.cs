/*
 * Shows the held block letter on the hold button, or EmptySprite when the value is EMPTY_BLOCK.
 * Other letters index BlockSprites by Value minus 65, so 'B' uses sprite 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class HoldButton : MonoBehaviour
{
    public char Value = 'A';

    public Image Image;
    public Sprite EmptySprite;

    public int ValueAsInt
    {
        get
        {
            return this.Value - 65;
        }
    }

    void Start()
    {
        this.SetValue(Globals.EMPTY_BLOCK);
    }

    public void SetValue(char value)
    {
        this.Value = value;

        if (this.Value != Globals.EMPTY_BLOCK)
        {
            this.Image.sprite = GameObject.Find("Game Manager").GetComponent<GameManager>().BlockSprites[this.ValueAsInt];
        }
        else
        {
            this.Image.sprite = this.EmptySprite;
        }
    }
}
