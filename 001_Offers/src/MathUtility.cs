/*
 * Picks a random array element from one shared Random; an empty array throws.
 */
using System;

public static class MathUtility
{
    private static readonly Random random = new Random();

    public static T SelectRandomValue<T>(T[] values)
    {
        return values[random.Next(values.Length)];
    }
}
