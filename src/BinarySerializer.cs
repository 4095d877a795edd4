/*
 * Serialize and Deserialize each build a fresh formatter through CreateFormatter, so no formatter
 * state is shared between calls. The surrogates write each engine struct as its named float fields
 * and rebuild it from them. Deserialize casts the formatter's result to T, so T must match the
 * type that was serialized.
 */
using UnityEngine;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// BinaryFormatter with surrogates for the engine structs (Vector2, Vector3, Quaternion, Color),
/// which are not serializable on their own.
/// </summary>
public static class BinarySerializer {

	public static byte[] Serialize (object obj) {
		using (MemoryStream stream = new MemoryStream()) {
			// ToArray copies the written bytes out before the using block disposes the stream.
			CreateFormatter ().Serialize (stream, obj);
			return stream.ToArray ();
		}
	}

	public static T Deserialize<T> (byte[] bytes) {
		using (MemoryStream stream = new MemoryStream(bytes)) {
			return (T)CreateFormatter ().Deserialize (stream);
		}
	}

	private static BinaryFormatter CreateFormatter () {
		SurrogateSelector selector = new SurrogateSelector();
		// The selector finds a surrogate by type and context, so the formatter is given this same
		// context below.
		StreamingContext context = new StreamingContext(StreamingContextStates.All);
		selector.AddSurrogate (typeof(Vector2), context, new FloatFieldsSurrogate(typeof(Vector2), "x", "y"));
		selector.AddSurrogate (typeof(Vector3), context, new FloatFieldsSurrogate(typeof(Vector3), "x", "y", "z"));
		selector.AddSurrogate (typeof(Quaternion), context, new FloatFieldsSurrogate(typeof(Quaternion), "x", "y", "z", "w"));
		selector.AddSurrogate (typeof(Color), context, new FloatFieldsSurrogate(typeof(Color), "r", "g", "b", "a"));
		BinaryFormatter formatter = new BinaryFormatter();
		formatter.SurrogateSelector = selector;
		formatter.Context = context;
		return formatter;
	}

	// Writes and reads the named float fields of a struct.
	private class FloatFieldsSurrogate : ISerializationSurrogate {
		private FieldInfo[] fields;

		public FloatFieldsSurrogate (System.Type type, params string[] names) {
			fields = new FieldInfo[names.Length];
			for (int i = 0; i < names.Length; i++) {
				fields[i] = type.GetField (names[i]);
			}
		}

		public void GetObjectData (object obj, SerializationInfo info, StreamingContext context) {
			foreach (FieldInfo field in fields) {
				// The cast unboxes the field value, so each named field has to be a float.
				info.AddValue (field.Name, (float)field.GetValue (obj));
			}
		}

		// obj is the boxed struct: its fields are set in place.
		public object SetObjectData (object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector) {
			foreach (FieldInfo field in fields) {
				// Values are read back by the names GetObjectData wrote them under.
				field.SetValue (obj, info.GetSingle (field.Name));
			}
			return obj;
		}
	}
}
