/*
 * Base for components that switch a transform between its original and a flipped state whenever
 * the screen flip setting changes. Start calls Init first, then subscribes to FlipScreen and
 * applies the current flag, so subclasses capture the original values before any Flip runs.
 */
using UnityEngine;

public class ScreenFlipTransformChange : MonoBehaviour
{
    private void Start()
    {
        Init();

        this.AddListener<bool>(Message.FlipScreen, OnScreenFlipped);

        OnScreenFlipped(GlobalVariables.IsScreenFlipped);
    }

    private void OnScreenFlipped(bool isFlipped)
    {
        if (isFlipped)
            Flip();
        else
            UnFlip();
    }

    /// <summary>
    /// Subclasses read the unflipped transform value here.
    /// </summary>
    protected virtual void Init()
    {
    }

    protected virtual void Flip()
    {
    }

    protected virtual void UnFlip()
    {
    }
}
