using System;
using System.Globalization;

public static class MathUtil {

	/// <summary>
	/// Whole part of v * k, e.g. (365.0154, 10) gives 3650. v is taken as the decimal number it
	/// prints as, so 0.7 * 10 gives 7, not 6.9999.
	/// </summary>
	public static int TruncateInt(float v, int k) {
		decimal value = decimal.Parse(v.ToString(CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture);
		return (int)Math.Truncate(value * k);
	}

	/// <summary>
	/// v cut to k steps per unit, e.g. (365.0154, 10) gives 365.0.
	/// </summary>
	public static float TruncateFloat(float v, int k) {
		return TruncateInt(v, k) / (float)k;
	}
}
