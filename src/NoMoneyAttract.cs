/*
 * Pulses the object's scale and plays a sound whenever the NoMoney message arrives, ignoring
 * messages that arrive while a pulse is running.
 */
using DG.Tweening;
using UnityEngine;
using UniArmy;

public class NoMoneyAttract : MonoBehaviour
{
    private bool _isPlaying;
    private float Scale = 1.1f;

    private void Start()
    {
        this.AddListener(Message.NoMoney, Attract);
    }

    private void Attract()
    {
        if (_isPlaying)
            return;

        PlaySound.NoMoney();

        _isPlaying = true;

        // Four yoyo loops of 0.3 s grow to 1.1 and back twice over 1.2 s; the flag clears only
        // when the tween completes.
        transform.DOScale(Vector3.one * Scale, 0.3f).SetLoops(4, LoopType.Yoyo)
            .OnComplete(() => { _isPlaying = false; });
    }
}
