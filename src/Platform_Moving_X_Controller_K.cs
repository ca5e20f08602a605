/*
 * Moves Platform's world x from its start to positionX over time seconds with the chosen ease,
 * then jumps back to the start and repeats forever.
 */
using DG.Tweening;
using UnityEngine;

public class Platform_Moving_X_Controller_K : MonoBehaviour
{
    [Header("Об'ект для взаимодействия")]
    public GameObject Platform;
    [Header("Скорость перемещения")]
    public float time;
    [Header("куда переместить по х")]
    public float positionX;
    [Header("Ease методы")]
    public Ease easyMethodTween;

    private void Start()
    {
        Platform.transform.DOMoveX(positionX, time).SetLoops(-1).SetEase(easyMethodTween);
    }
}
