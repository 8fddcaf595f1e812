using System;
using System.Linq;
using System.Globalization;

using UnityEngine;

/// <summary>
/// Color extensions
/// </summary>
public static class ColorExtensions
{
    private const Int32 divisor = 255;

    /// <summary>
    /// Receives a color, this color is converted to a grayscale used the luminosity 
    /// method. Be aware the alpha of the given color will not be modified.
    /// <example>
    /// Color grayscale = Color.white.ToLuminosity();
    /// </example>
    /// </summary>
    /// <param name="color"></param>
    public static Color ToLuminosity(
        this Color color)
    {
        float result = ((0.21f * color.r)
            + (0.72f * color.g)
            + (0.07f * color.b));

        return new Color(result,
            result,
            result,
            color.a);
    }

    /// <summary>
    /// Darkens a color by adding black.
    /// <example>
    /// Color darker = color.Darken(0.5);
    /// </example>
    /// </summary>
    /// <param name="color"></param>
    /// <param name="amount"></param>
    public static Color Darken(
        this Color color,
        float amount)
    {
        var hsl = HSLColor.FromRGBA(color);
        hsl.l -= hsl.l * amount;

        return hsl.ToRGBA();
    }

    /// <summary>
    /// Lightens a color by adding white.
    /// </summary>
    /// <example>
    /// Color lighter = color.Lighten(0.5);
    /// </example>
    /// <param name="color"></param>
    /// <param name="amount"></param>
    public static Color Lighten(
        this Color color,
        float amount)
    {
        var hsl = HSLColor.FromRGBA(color);
        hsl.l += (1f - hsl.l) * amount;

        return hsl.ToRGBA();
    }

    /// <summary>
    /// Lightens a color by adding white.
    /// </summary>
    /// <example>
    /// Color lighter = color.Lighten(0.5);
    /// </example>
    /// <param name="color"></param>
    /// <param name="amount"></param>
    public static Color32 Lighten(
        this Color32 color,
        float amount)
    {
        return ((Color)color).Lighten(amount);
    }

    /// <summary>
    /// Darkens a color by adding black.
    /// <example>
    /// Color darker = (Color32)color.Darken(0.5);
    /// </example>
    /// </summary>
    /// <param name="color"></param>
    /// <param name="amount"></param>
    public static Color32 Darken(
        this Color32 color,
        float amount)
    {
        return ((Color)color).Darken(amount);
    }

    /// <summary>
    /// Desaturates a color by an amount.
    /// <example>
    /// Color result = color.Desaturate(.25f);
    /// </example>
    /// </summary>
    /// <param name="color"></param>
    /// <param name="amount"></param>
    public static Color Desaturate(
        this Color color,
        float amount)
    {
        var hsl = HSLColor.FromRGBA(color);
        hsl.s -= hsl.s * amount;

        return hsl.ToRGBA();
    }

    /// <summary>
    /// Saturates a color by an amount.
    /// <example>
    /// Color result = color.Saturate(.25f);
    /// </example>
    /// </summary>
    /// <param name="color"></param>
    /// <param name="amount"></param>
    public static Color Saturate(
        this Color color,
        float amount)
    {
        var hsl = HSLColor.FromRGBA(color);
        hsl.s += (1f - hsl.s) * amount;

        return hsl.ToRGBA();
    }

    /// <summary>
    /// Parses a given string to a valid RGBA color.
    /// <example>
    /// Color.white.Parse("RGBA(1.0,0.5,0.1,1.0)");
    /// </example>
    /// </summary>
    public static Color Parse(
        this Color color,
        String colorString)
    {
        var start = colorString.IndexOf('(') + 1;
        var length = colorString.Length - start - 1;

        var substring = colorString.Substring(start, length);
        var rgba = substring.Split(',')
            .Select(rgb => rgb.Trim()).ToArray();

        var r = 0f;
        var g = 0f;
        var b = 0f;
        var a = 0f;

        if (rgba.Length == 4
            && Single.TryParse(rgba[0], NumberStyles.Float, CultureInfo.InvariantCulture, out r)
            && Single.TryParse(rgba[1], NumberStyles.Float, CultureInfo.InvariantCulture, out g)
            && Single.TryParse(rgba[2], NumberStyles.Float, CultureInfo.InvariantCulture, out b)
            && Single.TryParse(rgba[3], NumberStyles.Float, CultureInfo.InvariantCulture, out a))
        {
            return new Color(r, g, b, a);
        }
        else
        {
            Debug.LogWarning("Invalid color from parsing: "
                  + colorString + " returning white instead.");
            return Color.white;
        }
    }

	/// <summary>
	/// Creates an alpha color from a hex string of format "FFFFFF" in hex character R,G,B
	/// <notes>
	/// -ALPHA is normalized from 0.0 - 1.0
	/// </notes>
	/// </summary>
    public static Color FromHex(string hex, float alpha = 1) {
		if (hex.Length != 6) {
			Debug.LogError("ColorExtensions FromHex: string passed in is not 6 characters long!");
			return new Color();
		}
		int i_r = int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
		int i_g = int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
		int i_b = int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);

		return new Color { r = i_r / 255f, g = i_g / 255f, b = i_b/255f, a = alpha };
	}

	public static string ToHex(this Color color) {
		// Generate appropriate hex string.
		int i_r = (int)(color.r * 255);
		int i_g = (int)(color.g * 255);
		int i_b = (int)(color.b * 255);
		return i_r.ToString ("X2") + i_g.ToString ("X2") + i_b.ToString ("X2");
	}
}
