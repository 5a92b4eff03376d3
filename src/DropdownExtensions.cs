/*
 * Chainable Dropdown helpers that clear or append text options, each returning the same dropdown.
 */
using System.Collections.Generic;
using UnityEngine.UI;

public static class DropdownExtensions
{
    public static Dropdown ClearOptions(this Dropdown dd)
    {
        dd.options.Clear();
        return dd;
    }

    /// <summary>
    /// Existing options are kept, and each string is added in list order as a text-only OptionData.
    /// </summary>
    public static Dropdown AddOptions(this Dropdown dd, List<string> options)
    {
        foreach (string op in options)
        {
            dd.options.Add(new Dropdown.OptionData(op));
        }
        return dd;
    }
}
