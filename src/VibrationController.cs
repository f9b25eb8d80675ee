using UnityEngine;

/// <summary>
/// Vibrates the phone through the engine.
/// </summary>
public static class VibrationController
{
    /// <summary>
    /// The engine's vibration has one fixed length, so milliseconds is what is asked for, not what
    /// is given.
    /// </summary>
    public static void Vibrate(long milliseconds)
    {
        Handheld.Vibrate();
    }
}
