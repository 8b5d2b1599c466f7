using System;

/// <summary>
/// Helpers for enums.
/// </summary>
public static class Generic
{
    /// <summary>
    /// The next value in declaration order, wrapping to the first after the last.
    /// </summary>
    public static T Next<T>(this T src) where T : struct, Enum
    {
        T[] values = Enum.GetValues<T>();
        int next = Array.IndexOf(values, src) + 1;
        return next == values.Length ? values[0] : values[next];
    }
}
