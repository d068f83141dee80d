/*
 * Converts between hex color strings and Unity colors, and parses numeric strings into a default
 * of zero when the text does not parse.
 */
using UnityEngine;
using System.Globalization;

public static class Parse
{
  public static Color parseColor(string hexstring)
  {
    // Null input, or input that is not 6 or 8 hex digits once prefixes are stripped, gives opaque
    // white. Non-hex digits make byte.Parse throw.
    if (hexstring == null) return new Color(1f, 1f, 1f, 1f);

    // A "#" is stripped before "0x", so "#0x" followed by six digits is also accepted.
    if (hexstring.StartsWith("#")) hexstring = hexstring.Substring(1);

    if (hexstring.StartsWith("0x")) hexstring = hexstring.Substring(2);

    if (hexstring.Length != 6 && hexstring.Length != 8) return new Color(1f, 1f, 1f, 1f);

    byte r, g, b, a;

    r = byte.Parse(hexstring.Substring(0, 2), NumberStyles.HexNumber);
    g = byte.Parse(hexstring.Substring(2, 2), NumberStyles.HexNumber);
    b = byte.Parse(hexstring.Substring(4, 2), NumberStyles.HexNumber);
    if (hexstring.Length == 8) a = byte.Parse(hexstring.Substring(6, 2), NumberStyles.HexNumber);
    else a = 255;

    return new Color32(r, g, b, a);
  }

  public static string ColorToString(Color c)
  {
    // The implicit Color32 conversion scales each 0–1 channel to a byte. Opaque red gives
    // "FF0000", and alpha is appended only when c.a is below 1.
    Color32 c32 = c;
    return (
      c32.r.ToString("X2")
      + c32.g.ToString("X2")
      + c32.b.ToString("X2")
      + (c.a >= 1.0f ? "" : c32.a.ToString("X2")));
  }
  public static int parseInt(string str)
  {
    int result = 0;
    // When parsing fails, TryParse sets result to zero, so unparseable or null text returns 0. The
    // float and double versions also parse using the current culture.
    int.TryParse(str, out result);

    return result;
  }
  public static long parseLong(string str)
  {
    long result = 0;
    long.TryParse(str, out result);

    return result;
  }
  public static float parseFloat(string str)
  {
    float result = 0f;
    float.TryParse(str, out result);

    return result;
  }
  public static double parseDouble(string str)
  {
    double result = 0;
    double.TryParse(str, out result);
    return result;
  }
}
