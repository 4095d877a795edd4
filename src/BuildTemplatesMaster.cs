using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The built-in car designs, saved as text assets.
/// </summary>
public class BuildTemplatesMaster : MonoInstance<BuildTemplatesMaster> {

	public List<TextAsset> list = new List<TextAsset>();

	/// <summary>
	/// The design with that asset name, or null.
	/// </summary>
	public TextAsset GetOneByName(string name) {
		return list.Find(t => t != null && t.name == name);
	}
}
