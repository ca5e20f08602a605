/*
 * Once at Start, switches the CanvasScaler to a square reference resolution of ResolutionHeight on
 * both axes when the screen aspect ratio is 1.4 or less; wider screens keep the existing
 * resolution.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]
[RequireComponent(typeof(CanvasScaler))]
public class Aspect43Canvas : MonoBehaviour
{
    [FormerlySerializedAs("Resolution")]
    [SerializeField]
    private float ResolutionHeight = 800f;

    private void Start()
    {
        var aspect = (float) Screen.width / Screen.height;
        // Example: 1024x768 gives 1.33 and gets the square resolution, while 1920x1080 gives 1.78
        // and returns here.
        if (aspect > 1.4f) return;

        GetComponent<CanvasScaler>().referenceResolution = new Vector2(ResolutionHeight, ResolutionHeight);
    }
}
