/*
 * Supplies the palette of colors and color materials. Materials are looked up by name, and
 * GetColors builds a list of plain RGB values, two fixed colors and each material's color.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0649

public class ColorSet : MonoInstance<ColorSet> 
{
	public List<Material> colors = new List<Material>();
	
	List<float> colorValues = new List<float>();
	List<float> colorValues4 = new List<float>();
	List<Color> colorList = new List<Color>();
	
	public const string BLACK = "Black";
	public const string GRAY = "Gray";
	
	public ColorSet()
	{
		colorValues = new List<float> ()
		{
			0,
			0.5f,
			1f,
		};
		// 반 정도 사이의 색은 부자연스럽다. 4개 까지만 쓴다.
		colorValues4 = new List<float> ()
		{
			0,
			0.5f,
			0.75f,
			1f,
		};
		colorList = new List<Color>()
		{
			ColorUtil.Brown, ColorUtil.Gray,
		};
	}
	
	void Awake ()
	{
		// Unity calls only this Awake, so the base Awake runs only through this call.
		base.Awake ();
	}
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		
	}
	
	public UnityEngine.Color GetDefaultColor ()
	{
		return Color.gray;
	}
	
	public Material GetByName (string name)
	{
		foreach (Material mat in colors) {
			if (mat.name == name) {
				return mat;
			}
		}
		return null;
	}
	
	public List<Material> GetAll ()
	{
		return colors;
	}
	
	public List<Color> GetColors ()
	{
		List<Color> result = new List<Color> ();
		// Yields 27 opaque colors, every combination of 0, 0.5 and 1 per channel, followed by
		// Brown, Gray, then the material colors in list order.
		foreach (float r in colorValues) {
			foreach (float g in colorValues) {
				foreach (float b in colorValues) {
					Color c = new Color (r, g, b, 1f);
					result.Add (c);
				}
			}
		}
		
		foreach (Color c in colorList) {
			result.Add (c);
		}
		
		foreach (Material m in colors) {
			result.Add (m.color);
		}
		
		return result;
	}

}
