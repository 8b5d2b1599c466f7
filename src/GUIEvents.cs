using System;

/// <summary>
/// Shop events: the coin count changed, or a purchase was refused for lack of coins.
/// </summary>
public static class GUIEvents
{
    public static event Action UpdateCoinsEvent;
    public static event Action NoMoneyEvent;

    public static void UpdateCoins() => UpdateCoinsEvent?.Invoke();

    public static void StartNoMoney() => NoMoneyEvent?.Invoke();
}
