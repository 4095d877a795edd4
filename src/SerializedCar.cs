/*
 * Serializable record of one block's id, world position, rotation and color, written and read
 * through ISerializable under the keys id, p, q and c.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[Serializable]
public class SerializedCar : ISerializable {
	
	public int id;
	public Vector3 p;
	public Quaternion q;
	public Color c;
	
	public SerializedCar () {
		this.id = 0;
		this.p = Vector3.zero;
		this.q = Quaternion.identity;
		this.c = Color.white;
	}
	
	/// <summary>
	/// Takes world-space values from the block's transform.
	/// </summary>
	public SerializedCar (Block block) {
		id = block.id;
		p = block.transform.position;
		q = block.transform.rotation;
		c = block.transform.GetColor();
	}
	
	/// <summary>
	/// Used by the formatter on deserialization; its keys and types must match GetObjectData.
	/// </summary>
	public SerializedCar (SerializationInfo info, StreamingContext ctxt) {
		// Serialized Format
		this.id = (int)info.GetValue ("id", typeof(int));
		this.p = (Vector3)info.GetValue ("p", typeof(Vector3));
		this.q = (Quaternion)info.GetValue ("q", typeof(Quaternion));
		this.c = (Color)info.GetValue ("c", typeof(Color));
	}
	
	public void GetObjectData (SerializationInfo info, StreamingContext ctxt) {
		info.AddValue("id", this.id);
		info.AddValue("p", this.p);
		info.AddValue("q", this.q);
		info.AddValue("c", this.c);
	}
}
