/*
 * Keeps one background sprite renderer alive across scene loads and lets the player cycle its
 * image. Awake keeps the first instance, flagged by a static, and destroys later copies.
 * ChangeBackground advances GlobalVariables.BackgroundId, stores it in PlayerPrefs under
 * background_id and calls SetBackground to apply it.
 */
using UnityEngine;

public class Background : MonoBehaviour {
    public static Background instance;
    public SpriteRenderer sprite_renderer;

    public Sprite[] background_sprites;

    private static bool created;

    void Awake() {

        if (!created) {
            DontDestroyOnLoad(gameObject);
            created = true;
            instance = this;
        }
        else {
            Destroy(gameObject);
        }



    }

    public void ChangeBackground() {
        GlobalVariables.BackgroundId++;
        // Ids run from 0 to the sprite count, with 0 meaning no sprite. With four sprites the
        // cycle is 0, 1, 2, 3, 4, 0.
        if (GlobalVariables.BackgroundId > background_sprites.Length) {
            GlobalVariables.BackgroundId = 0;
        }

        PlayerPrefs.SetInt("background_id", GlobalVariables.BackgroundId);

        SetBackground();
    }
    



    public void SetBackground() {
        // Screens at most 1.37 wide per unit of height, such as 4:3 at 1.33, get the background
        // moved up 2 units and scaled by 1.3.
        if ((float)Screen.width / Screen.height <= 1.37f) {
            transform.position = new Vector3(0, 2f, 0);
            transform.localScale = new Vector3(1.3f, 1.3f, 0);
        }

        if (sprite_renderer == null) {
            sprite_renderer = GetComponent<SpriteRenderer>();
        }

        // Id n shows background_sprites[n - 1].
        if (GlobalVariables.BackgroundId == 0) {
            sprite_renderer.sprite = null;
        }
        else if (GlobalVariables.BackgroundId == 1) {
            sprite_renderer.sprite = background_sprites[GlobalVariables.BackgroundId-1];
        }
        else if (GlobalVariables.BackgroundId == 2) {
            sprite_renderer.sprite = background_sprites[GlobalVariables.BackgroundId-1];
        } else if (GlobalVariables.BackgroundId == 3) {
            sprite_renderer.sprite = background_sprites[GlobalVariables.BackgroundId-1];
        }
        else if (GlobalVariables.BackgroundId == 4) {
            sprite_renderer.sprite = background_sprites[GlobalVariables.BackgroundId-1];
        }


    }



}
