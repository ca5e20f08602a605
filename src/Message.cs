/// <summary>
/// Messages sent over the Messenger bus.
/// </summary>
public enum Message
{
    NoMoney,
    FlipScreen,
    PackBought,
    TogglePause,
    ShowDebug
}
