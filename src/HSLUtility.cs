/*
 * Blends and averages colours in HSL space. The two-colour Average lerps every channel, shifting
 * one hue by 360 when that brings the pair closer so the blend goes the short way round the wheel.
 * The list Average takes a circular mean of hues through sines and cosines and plain means of the
 * rest. The Color overloads convert with FromRGBA and back with ToRGBA.
 */
using System.Collections.Generic;
using UnityEngine;

public static class HSLUtility
{

    // Interpolates into the shortest distance around the color wheel.
    // Negative numbers are wrapped into a positive value. To get a particular side,
    // the start and end results need to be overwritten
    public static HSLColor Average(HSLColor color1, HSLColor color2, float t = 0.5f)
    {
        float start_hue = Mathf.Abs(color1.h - color2.h);
        float end_hue = color1.h;
        float result_hue = color2.h;

        // Tests whether lifting the first hue by 360 shortens the gap; e.g. h1 = 10, h2 = 350
        // gives 20 against 340, so the first hue becomes 370.
        float compare_hue = Mathf.Abs((color1.h + 360) - color2.h);

        // find the shorted distance along the color wheel
        if (compare_hue < start_hue)
        {
            end_hue = color1.h + 360;
            result_hue = color2.h;
            start_hue = compare_hue;
        }

        compare_hue = Mathf.Abs(color1.h - (color2.h + 360));

        // find the shorted distance along the color wheel
        if (compare_hue < start_hue)
        {
            end_hue = color1.h;
            result_hue = color2.h + 360;
            start_hue = compare_hue;
        }

        // do the lerp
        float resultH;
        float resultS;
        float resultL;
        float resultA;

        CalulateHSLA(end_hue < result_hue, color1, color2, t, out resultH, out resultS, out resultL, out resultA);
        // Hue is blended on the possibly shifted pair and wrapped: h1 = 350, h2 = 10 becomes 350
        // and 370, which at t = 0.5 gives 360 % 360 = 0.
        resultH = CalulateValue(end_hue < result_hue, end_hue, result_hue, t) % 360;

        return new HSLColor(resultH, resultS, resultL, resultA);
    }

    private static void CalulateHSLA(bool status, HSLColor color1, HSLColor color2, float t, out float hue, out float saturation, out float luminance, out float alpha)
    {
        hue = CalulateValue(status, color1.h, color2.h, t) % 360;

        saturation = CalulateValue(status, color1.s, color2.s, t);

        luminance = CalulateValue(status, color1.l, color2.l, t);

        alpha = CalulateValue(status, color1.a, color2.a, t);
    }

    /// <summary>
    /// Both branches give valA + (valB - valA) * t, so t = 0 returns valA and t = 1 returns valB
    /// whatever the flag.
    /// </summary>
    private static float CalulateValue (bool valueASmaller, float valA, float valB, float t)
    {
        if (valueASmaller)
        {
            return valA + (valB - valA) * t;
        }

        return valB + (valA - valB) * (1f - t);
    }

    public static Color AverageColor(Color color1, Color color2, float t = 0.5f)
    {
        return Average(HSLColor.FromRGBA(color1), HSLColor.FromRGBA(color2), t).ToRGBA();
    }

    // http://en.wikipedia.org/wiki/Mean_of_circular_quantities
    public static HSLColor Average(List<HSLColor> colors)
    {
        float sumcos = 0;
        float sumsin = 0;
        int count = 0;

        float resultH = 0;
        float resultS = 0;
        float resultL = 0;
        float resultA = 0;

        foreach (var color in colors)
        {
            count++;
            sumcos += Mathf.Cos(color.h / 180 * Mathf.PI);
            sumsin += Mathf.Sin(color.h / 180 * Mathf.PI);

            resultS += color.s;
            resultL += color.l;
            resultA += color.a;
        }
        // Divides by count, so the list must be non-empty; AverageColor returns white before
        // reaching Average for empty input.
        sumcos /= count;
        sumsin /= count;

        resultH = Mathf.Atan2(sumsin, sumcos) * 180 / Mathf.PI % 360;
        // Atan2 gives -180 to 180 degrees and % keeps the sign, so negatives are moved up, e.g.
        // -90 becomes 270.
        resultH = resultH < 0 ? resultH + 360 : resultH;

        resultS /= count;
        resultL /= count;
        resultA /= count;

        return new HSLColor(resultH, resultS, resultL, resultA);
    }

    public static Color AverageColor(IEnumerable<Color> colors)
    {
        List<HSLColor> hslColors = new List<HSLColor>();

        foreach (Color color in colors)
        {
            hslColors.Add(HSLColor.FromRGBA(color));
        }

        return (hslColors.Count > 0) ? Average(hslColors).ToRGBA() : Color.white;
    }
}
