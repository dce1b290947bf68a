using System;
using System.Collections.Generic;
using System.Globalization;
using syvelin.Eden.SceneGraph;
using UnityEngine;

/// <summary>
/// The app's edit mode, the layout sizes that rows share, and the text format of Info values.
/// </summary>
public static class msUtility
{
    // Height of one row in GUI units, before any scaling.
    public const float RowHeight = 1f;

    static EEditMode _editMode = EEditMode.Normal;
    public static event Action<EEditMode> onChangeEditMode;

    public static EEditMode editMode
    {
        get { return _editMode; }
        set
        {
            // Only a new mode is announced, so rows are not reset by setting the same mode again.
            if (_editMode == value)
            {
                return;
            }
            _editMode = value;
            if (onChangeEditMode != null)
            {
                onChangeEditMode(value);
            }
        }
    }

    public static float CalculateHeightRow(float factor)
    {
        return RowHeight * (1 + factor);
    }

    /// <summary>
    /// Size of count square components side by side, each of row height, shrunk so that together
    /// they are never wider than width.
    /// </summary>
    public static Vector3 CalculateComponentSize(float width, int count)
    {
        float side = Math.Min(RowHeight, width / count);
        return new Vector3(side * count, side);
    }

    /// <summary>
    /// Mesh scale that shows a square icon at factor of the item's smaller side; Vector3.one fills
    /// the whole item. An item without area shows nothing.
    /// </summary>
    public static Vector3 CalculateScale(Vector3 size, float factor)
    {
        float side = Math.Min(size.x, size.y);
        if (side <= 0)
        {
            return Vector3.zero;
        }
        return new Vector3(factor * side / size.x, factor * side / size.y, 1);
    }

    /// <summary>
    /// The share of the row, from 0 to 1, that is left to the label after the given widths.
    /// </summary>
    public static float TextOverFlowScale(List<float> widths, float rowWidth)
    {
        if (rowWidth <= 0)
        {
            return 0;
        }
        float used = 0;
        foreach (float width in widths)
        {
            used += width;
        }
        return Math.Max(0, Math.Min(1, (rowWidth - used) / rowWidth));
    }

    public static msTextFormat AsMSTextFormat(List<TextFormatEntry> entries)
    {
        msTextFormat format = new msTextFormat();
        foreach (TextFormatEntry entry in entries)
        {
            switch (entry.key)
            {
                case "prefix":
                    format.prefix = entry.value;
                    break;
                case "suffix":
                    format.suffix = entry.value;
                    break;
                case "decimals":
                    int decimals;
                    if (int.TryParse(entry.value, NumberStyles.Integer, CultureInfo.InvariantCulture, out decimals))
                    {
                        format.decimals = decimals;
                    }
                    break;
            }
        }
        return format;
    }

    /// <summary>
    /// A number is shown with the format's decimals; a value that is not a number keeps its text.
    /// Prefix and suffix go around either.
    /// </summary>
    public static string AsTextFormatString(string value, msTextFormat format)
    {
        string text = value;
        double number;
        if (format.decimals >= 0 && double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
        {
            text = number.ToString("F" + format.decimals, CultureInfo.InvariantCulture);
        }
        return format.prefix + text + format.suffix;
    }
}
