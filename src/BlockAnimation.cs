/*
 * Plays the clear effect for a removed block. GameManager spawns it at the block's position; it
 * then scales toward 1.5 times its start size, fades its sprite to transparent over one second and
 * destroys itself after 1.25 s.
 */
using UnityEngine;
using System.Collections;

public class BlockAnimation : MonoBehaviour
{
    public char Value = 'A';

    SpriteRenderer spriteRenderer;
    GameManager gameManager;

    Vector3 startScale;

    public int ValueAsInt
    {
        get
        {
            return this.Value - 65;
        }
    }

    void Start()
    {
        this.transform.localScale = new Vector3((Screen.width / 8), (Screen.width / 8), 1);
        this.startScale = this.transform.localScale;

        this.spriteRenderer = this.gameObject.GetComponent<SpriteRenderer>();
        this.StartCoroutine(FadeTo(0.0f, 1)); // fades out over 1 second
        this.Invoke("KillMe", 1.25f);
    }

    void Update()
    {
        // Each frame the scale moves a fraction deltaTime * 2 of the way toward 1.5x.
        this.transform.localScale = Vector3.Lerp(this.transform.localScale, startScale * 1.5f,  Time.deltaTime * 2);
    }

    IEnumerator FadeTo(float aValue, float aTime)
    {
        float alpha = spriteRenderer.color.a;
        // t advances by deltaTime / aTime, so with aTime 1 at 60 fps the fade takes about 60
        // frames. The colour stays white and only alpha changes.
        for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
        {
            Color newColor = new Color(1, 1, 1, Mathf.Lerp(alpha, aValue, t));
            spriteRenderer.color = newColor;
            yield return null;
        }
    }

    public void SetValue(char value)
    {
        this.Value = value;

        this.gameObject.GetComponent<SpriteRenderer>().sprite = GameObject.Find("Game Manager").GetComponent<GameManager>().BlockSprites[this.ValueAsInt];
    }

    void KillMe()
    {
        Destroy(this.gameObject);
    }
}
