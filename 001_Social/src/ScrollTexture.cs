/*
 * Scrolls the Image material's texture horizontally and wraps the offset into 0 to 1. Speed is
 * 0.125 times the start width over the current width, so a widened image scrolls proportionally
 * slower.
 */
using UnityEngine;
using UnityEngine.UI;


public class ScrollTexture : MonoBehaviour
{
    public float x;
    public float y;

    private Image image;
    private float width;

    private void Start()
    {
        image = GetComponent<Image>();
        width = image.rectTransform.sizeDelta.x;
    }

    private void Update()
    {
        float textureWidth = image.rectTransform.sizeDelta.x;

        if (textureWidth > 0) {
            x = Mathf.Repeat(x + Time.deltaTime * (width / textureWidth) * 0.125f, 1);
        }

        image.material.mainTextureOffset = new Vector2(x, y);
    }
}
