/*
 * Tints the attached Text with the main camera's background colour once at start, so the text
 * blends into the cleared background.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class BackgroundColorText : MonoBehaviour
{
    private void Start()
    {
        var cam = Camera.main;

        // Camera.main is null when no enabled camera is tagged MainCamera; the text then keeps its
        // own colour.
        if (cam == null)
            return;

        var text = GetComponent<Text>();
        text.color = cam.backgroundColor;
    }
}
