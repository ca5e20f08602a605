/*
 * Moves Platform's world y from its start to positionY over time seconds with the chosen ease,
 * then jumps back to the start and repeats forever.
 */
using DG.Tweening;
using UnityEngine;

public class Platform_Moving_Y_Controller_K : MonoBehaviour
{
    [Header("Об'ект для взаимодействия")]
    public GameObject Platform;
    [Header("Скорость перемещения")]
    public float time;
    [Header("куда переместить по y")]
    public float positionY;
    [Header("Ease методы")]
    public Ease easyMethodTween;

    private void Start()
    {
        Platform.transform.DOMoveY(positionY, time).SetLoops(-1).SetEase(easyMethodTween);
    }
}
