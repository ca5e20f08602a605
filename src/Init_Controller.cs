using System.Collections;
using System.Collections.Generic;
using Assets.All_Scripts;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = System.Object;


public class Init_Controller : MonoBehaviour
{
    [SerializeField] private Slider LoadingSlider;

    private static TweenCallback wt;        // НЕ ИСПОЛЬЗУЕТСЯ

    void Awake()
    {
        // On first launch the key is stored as 1 and Invitation keeps its default; only later
        // launches read the saved value.
        if (!PlayerPrefs.HasKey("invitation"))
        {
            PlayerPrefs.SetInt("invitation", 1);
        }
        else
        {
            GlobalVariables.Invitation = GlobalVariables.GetBool("invitation");
        }
       
        Application.targetFrameRate = 60;

        
    }
    void Start () {
        // Fills the slider from 0 to 100 linearly over 3 seconds. SetUpdate(true) uses unscaled
        // time, so the bar still fills when timeScale is 0.
        DOVirtual.Float(0f, 100f, 3, value =>
        {
            LoadingSlider.value = value; // плавное заполнение полоски
        })
        .SetEase(Ease.Linear)
        .SetUpdate(true);


        // The 3-second delay matches the fill. The last argument, true, ignores timeScale as well.
        DOVirtual.DelayedCall(3, () => {     // плавно запускает сцену игры МеЙн Сцена 
            SELNONO_ScenesLoader.Instance.Load_Scene("[3]MainScene", false);
        }, true);
	}

    private IEnumerator LoadAsync(string levelName)                     // Процесс загрузки сцены асинхронно
    {
        //Begin to load the Scene you specify
        AsyncOperation operation = SceneManager.LoadSceneAsync(levelName);
        Debug.LogWarning("Loading");
        //When the load is still in progress, output the Text and progress bar
        while (!operation.isDone)
        {
            yield return operation.isDone;
            Debug.Log("loading progress: " + operation.progress);
        }

        Debug.Log("load done");

    }
}
