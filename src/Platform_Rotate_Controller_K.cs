/*
 * When isRotate is set, turns Platform through a full circle about Z every time seconds and
 * repeats forever. It turns clockwise (-360) when RightRotate is set and counterclockwise
 * otherwise. FastBeyond360 lets the tween go the whole turn instead of taking the shortest way.
 */
using DG.Tweening;
using UnityEngine;

public class Platform_Rotate_Controller_K : MonoBehaviour
{
    [Header("Об'ект для взаимодействия")]
    public GameObject Platform;
    [Header("Скорость вращения")]
    public float time;
    [Header("Вращать или нет")]
    public bool isRotate;
    [Header("Вращать вправо или влево")]
    public bool RightRotate;
    [Header("Ease методы")]
    public Ease easyMethodTween;

    private void Start()
    {
        if (isRotate)
        {
            Platform.transform.DORotate(new Vector3(0, 0, RightRotate ? -360 : 360), time, RotateMode.FastBeyond360).SetLoops(-1).SetEase(easyMethodTween);
        }
    }
}
