/*
 * Read-only colours; the three-argument Color constructor sets alpha to 1.
 */
using UnityEngine;

public static class ColorUtil {

	public static readonly Color Brown = new Color(0.6f, 0.4f, 0.2f);
	public static readonly Color Gray = new Color(0.5f, 0.5f, 0.5f);
}
