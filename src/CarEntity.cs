using System;

/// <summary>
/// A saved car: id, name and its design bytes, kept as Base64 text in binaryBody.
/// </summary>
[Serializable]
public class CarEntity {
	public int id;
	public string name;
	public string binaryBody;

	public byte[] data {
		get { return binaryBody == null ? null : Convert.FromBase64String (binaryBody); }
		set { binaryBody = value == null ? null : Convert.ToBase64String (value); }
	}

	public CarEntity () {
	}

	public CarEntity (CarTemplate template) {
		name = template.name;
		data = template.resource.bytes;
	}
}
