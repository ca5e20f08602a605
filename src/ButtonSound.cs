/*
 * Lets a button wait out the length of its click clip in real time before loading a scene or
 * quitting. While the tutorial is unfinished, entering level1 or TwoPlayers goes through the
 * Tutorial scene first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
    string target;
    float clip_duration;

    public AudioSource click_sound;

    private void Awake()
    {
        // Cached once, so click_sound and its clip must be set before Awake.
        clip_duration = click_sound.clip.length;
    }

    public void PlaySound()
    {
    }

    // Воспроизвести звук кнопки и загрузить сцены
    public void PlaySoundAndLoadScene(string scene_to_load)
    {
        Debug.Log("PlaySoundAndLoadScene");
        // Cancels any pending load, so only the most recently pressed target loads.
        StopAllCoroutines();

        PlaySound();


        target = scene_to_load;

        StartCoroutine(WaitSomeTime(clip_duration));


    }
    IEnumerator WaitSomeTime(float time)
    {
        Debug.Log("WaitSomeTime");
        // Real time is used, so the wait still ends while timeScale is 0.
        yield return new WaitForSecondsRealtime(time);
        LoadScene();
    }

    void LoadScene()
    {
        Debug.Log("LoadScene");
        if (target == "level1" && GlobalVariables.TutorialIsCompleted == false)
        {
            // The chosen level is stored to follow the tutorial, and the return skips the normal
            // load.
            GlobalVariables.NextSceneAfterTutorial = "level1";
            GlobalVariables.StatusShowTutorialScene = true;
            SELNONO_ScenesLoader.Instance.Load_Scene("Tutorial", false);

            return;
        }
        else if (target == "TwoPlayers" && GlobalVariables.TutorialIsCompleted == false)
        {
            GlobalVariables.NextSceneAfterTutorial = "TwoPlayers";
            GlobalVariables.StatusShowTutorialScene = true;
            SELNONO_ScenesLoader.Instance.Load_Scene("Tutorial", false);



            return;
        }
        SELNONO_ScenesLoader.Instance.Load_Scene(target, true);
    }

    //Воспроизвести звук кнопки и выйти из игры
    public void PlaySoundAndExitGame()
    {
        StopAllCoroutines();

        PlaySound();
        Invoke("ExitGame", clip_duration);
    }
    void ExitGame()
    {
        Application.Quit();
    }



}
