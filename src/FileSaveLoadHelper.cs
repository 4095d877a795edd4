using UnityEngine;
using System.IO;

public static class FileSaveLoadHelper {

	/// <summary>
	/// The file the built car's text is written to.
	/// </summary>
	public static string GetPath() {
		return Path.Combine(Application.persistentDataPath, "CarData.xml");
	}

	/// <summary>
	/// The car's thumbnail, e.g. "CarThumbnail_3.png" for id 3.
	/// </summary>
	public static string GetCarThumbnailPath(CarEntity entity) {
		return Path.Combine(Application.persistentDataPath, "CarThumbnail_" + entity.id + ".png");
	}
}
