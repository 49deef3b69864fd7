/*
 * Slides a UI panel into place. Reset takes the current position as the target and shifts the
 * panel by (OffsetX, OffsetY); Update then eases it back, stopping once it is within 5 units.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelAnimator : MonoBehaviour
{
    Vector3 targetPosition;

    public float OffsetY;
    public float OffsetX;
    public float Speed = 1;

    void Start()
    {
        this.Reset();
    }

    public void Reset()
    {
        this.targetPosition = this.gameObject.GetComponent<RectTransform>().position;

        this.gameObject.GetComponent<RectTransform>().position += new Vector3(OffsetX, OffsetY);
    }

    void Update()
    {
        if (Vector3.Distance(this.gameObject.GetComponent<RectTransform>().position, this.targetPosition) > 5)
        {
            // Covers Speed * deltaTime of the remaining distance each frame.
            this.gameObject.GetComponent<RectTransform>().position = Vector3.Lerp(this.gameObject.GetComponent<RectTransform>().position, this.targetPosition, Speed * Time.deltaTime);
        }
    }
}
