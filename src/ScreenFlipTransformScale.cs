/*
 * Applies a serialized local scale, defaulting to one, while the screen is flipped and restores
 * the scale captured at start otherwise.
 */
using UnityEngine;

public class ScreenFlipTransformScale : ScreenFlipTransformChange
{
    private Vector3 _scale;

    [SerializeField] private Vector3 Scale = Vector3.one;

    protected override void Init()
    {
        base.Init();
        _scale = transform.localScale;
    }

    protected override void Flip()
    {
        transform.localScale = Scale;
    }

    protected override void UnFlip()
    {
        transform.localScale = _scale;
    }
}
