/*
 * Moves the object to a serialized local position while the screen is flipped and back to the
 * position captured at start otherwise.
 */
using UnityEngine;

public class ScreenFlipTransformPosition : ScreenFlipTransformChange
{
    private Vector3 _position;

    [SerializeField] private Vector3 Position;

    protected override void Init()
    {
        base.Init();

        // Captured before the first flip, so UnFlip restores the authored position.
        _position = transform.localPosition;
    }

    protected override void Flip()
    {
        transform.localPosition = Position;
    }

    protected override void UnFlip()
    {
        transform.localPosition = _position;
    }
}
