// Stand-in for the Unity engine: animation curves (straight lines between keys).
using System.Collections.Generic;

namespace UnityEngine {
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

	public struct Keyframe {
		public float time, value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve {
		List<Keyframe> list = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public WrapMode preWrapMode { get; set; }
		public WrapMode postWrapMode { get; set; }

		// A copy of the keys, sorted by time; setting replaces them.
		public Keyframe[] keys {
			get { return list.ToArray(); }
			set {
				list.Clear();
				if (value != null) foreach (Keyframe k in value) AddKey(k);
			}
		}

		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		// Inserts in time order and returns the index (-1 when a key already has that time, as Unity).
		public int AddKey(Keyframe key) {
			int i = 0;
			while (i < list.Count && list[i].time < key.time) i++;
			if (i < list.Count && list[i].time == key.time) return -1;
			list.Insert(i, key);
			return i;
		}

		// Linear between keys, the end values outside them, 0 when empty.
		public float Evaluate(float time) {
			int n = list.Count;
			if (n == 0) return 0;
			if (time <= list[0].time) return list[0].value;
			if (time >= list[n - 1].time) return list[n - 1].value;
			int i = 1;
			while (list[i].time < time) i++;
			Keyframe a = list[i - 1], b = list[i];
			return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
		}
	}
}
