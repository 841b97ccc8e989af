/*
 * Static helpers for value-and-unit pairs: one runs a pair through a shared Values object's
 * UpdateWallet and returns the result, the other rescales a value to another unit.
 */
using UnityEngine;

public class CalculatorUnit : MonoBehaviour
{
    private static Values values;

    public static void UpdateUnit(float income, int unit, out float newIncome, out int newUnit)
    {
        if(values == null)
            values = new Values();
        values.Clear();
        values.value = income;
        values.unit = unit;
        values.UpdateWallet();
        newIncome = values.value;
        newUnit = values.unit;
    }

    public static void DumpToTargetUnit(float value, int unit, int targetUnit, out float newValue)
    {
       
        // Each unit step is a factor of 1000: value 2 at unit 3 with target 1 gives 2 × 1000² =
        // 2,000,000.
        newValue = value * Mathf.Pow(1000, unit- targetUnit);
    }

}
