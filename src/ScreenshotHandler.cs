using System;

/// <summary>
/// Screenshot utility: tells listeners that a screenshot was saved.
/// </summary>
public static class ScreenshotHandler
{
    public static event Action ScreenshotFinishedSaving;
}
