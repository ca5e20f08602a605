/*
 * Sets a serialized local rotation in Euler angles while the screen is flipped and restores the
 * rotation captured at start otherwise.
 */
using UnityEngine;

public class ScreenFlipTransformRotation : ScreenFlipTransformChange
{
    private Vector3 _rotation;

    [SerializeField] private Vector3 Rotation;

    protected override void Init()
    {
        base.Init();
        // Euler angles are read back normalised to 0 to 360 degrees, e.g. -90 is stored as 270.
        _rotation = transform.localEulerAngles;
    }

    protected override void Flip()
    {
        transform.localEulerAngles = Rotation;
    }

    protected override void UnFlip()
    {
        transform.localEulerAngles = _rotation;
    }
}
