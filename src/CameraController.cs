/*
 * Colors the camera background at random from colors, lets ChangeColor cycle through them, and
 * picks view values by screen aspect ratio.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Color[] colors;
    int color_id;

    public Camera cam;

    BackgroundMusic background;

    float camera_y;
    float camera_scale;

    private void Start()
    {
        color_id = Random.Range(0, colors.Length);

        cam.backgroundColor = colors[color_id];

        ChangeOrientation();        
        
        Background.instance.SetBackground();

    }
    public void ChangeColor()
    {
        color_id++;
        // Wraps back to the first color after the last one.
        if(color_id>colors.Length-1)
        {
            color_id = 0;
        }
        cam.backgroundColor = colors[color_id];
    }
    private void ChangeOrientation()
    {
    // A 4:3 screen (1.33) gets y 2 and scale 18, while a 16:9 screen (1.78) gets y 0 and scale 15.
    if(Screen.width / (float)Screen.height <= 1.37f)
        {
            camera_y = 2;

            camera_scale = 18f;
        }
    else
        {
            camera_y = 0;
            camera_scale = 15f;
        }

    }
}
