using System;

/// <summary>
/// An amount written as value × 1000^unit; UpdateWallet keeps 1 <= value < 1000 while unit > 0.
/// </summary>
public class Values
{
    public float value;
    public int unit;

    public void AddValue(float v, int u)
    {
        // Both amounts are scaled to the larger unit, so a much smaller one rounds away instead of
        // overflowing.
        int top = Math.Max(unit, u);
        Set(value * Scale(unit - top) + v * Scale(u - top), top);
    }

    /// <summary>
    /// Subtracts v in unit u; with too little, returns false and leaves the amount as it was.
    /// </summary>
    public bool ReduceValue(float v, int u)
    {
        int top = Math.Max(unit, u);
        double mine = value * Scale(unit - top);
        double other = v * Scale(u - top);
        if (other > mine)
            return false;
        Set(mine - other, top);
        return true;
    }

    public void Clear()
    {
        value = 0;
        unit = 0;
    }

    public void UpdateWallet()
    {
        Set(value, unit);
    }

    /// <summary>
    /// Normalises in double so the float keeps its digits, e.g. 12000000000000 becomes exactly 12T.
    /// </summary>
    void Set(double v, int u)
    {
        while (v >= 1000 && !double.IsInfinity(v))
        {
            v /= 1000;
            u++;
        }
        while (v < 1 && u > 0)
        {
            v *= 1000;
            u--;
        }
        value = (float)v;
        unit = u;
        // A double just under 1000 can round up to 1000f.
        if (value >= 1000f && !float.IsInfinity(value))
        {
            value /= 1000f;
            unit++;
        }
    }

    static double Scale(int units)
    {
        return Math.Pow(1000, units);
    }
}
