using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds a drivable car from the blocks of a design and computes a design's stats. Both use one
/// calculation over the blocks posed relative to the design's root, so a saved design whose root
/// sat at the origin gives the same CarParameter as its assembled car.
/// </summary>
public static class CarAssembler {

	// One block of a design, posed relative to the design's root.
	private class Part {
		public Block block;
		public Vector3 position;
		public Quaternion rotation;

		public Part (Block block, Vector3 position, Quaternion rotation) {
			this.block = block;
			this.position = position;
			this.rotation = rotation;
		}
	}

	/// <summary>
	/// Makes a new car at source's pose from copies of source's blocks (source keeps its own).
	/// isKinematic makes a body that is moved from outside instead of by its wheels.
	/// </summary>
	public static GameObject Assemble (GameObject source, bool isPlayer, bool isKinematic) {
		Transform from = source.transform;
		GameObject car = new GameObject("Car");
		car.tag = isPlayer ? "Player" : "Enemy";
		car.transform.position = from.position;
		car.transform.rotation = from.rotation;
		Transform bodyRoot = AddChild (car.transform, "Body", Vector3.zero);

		int blockLayer = LayerMask.NameToLayer ("Block");
		List<Part> parts = new List<Part>();
		foreach (Block block in source.GetComponentsInChildren<Block>()) {
			Block copy = Object.Instantiate (block) as Block;
			copy.transform.SetParent (bodyRoot, false);
			copy.transform.localPosition = from.InverseTransformPoint (block.transform.position);
			copy.transform.localRotation = Quaternion.Inverse (from.rotation) * block.transform.rotation;
			copy.gameObject.layer = blockLayer;
			if (copy.GetComponent<Collider>() == null) {
				BoxCollider box = copy.gameObject.AddComponent<BoxCollider>();
				box.center = copy.model.localPosition;
				box.size = ModelSize (copy);
			}
			parts.Add (new Part(copy, copy.transform.localPosition, copy.transform.localRotation));
		}

		Vector3 min, max;
		CarParameter parameter = Calculate (parts, out min, out max);
		Vector3 center = (min + max) / 2f;

		Rigidbody body = car.AddComponent<Rigidbody>();
		body.mass = parameter.Weight;
		body.centerOfMass = parameter.Center;
		body.isKinematic = isKinematic;

		CarManager carManager = car.AddComponent<CarManager>();
		carManager.bodyRoot = bodyRoot;
		carManager.centerOfCar = AddChild (car.transform, "CenterOfCar", center);
		carManager.centerOfMassObject = AddChild (car.transform, "CenterOfMass", parameter.Center);
		carManager.bodyRigidbody = body;
		carManager.size = max - min;
		carManager.mass = parameter.Weight;
		carManager.center = center;
		carManager.centerOfMass = parameter.Center;
		// Place puts the root at ground height - heightUnder, so the lowest point touches the ground.
		carManager.heightUnder = min.y;
		carManager.parameter = parameter;
		carManager.tier = parameter.Tier;

		CarController controller = car.AddComponent<CarController>();
		foreach (Part part in parts) {
			WeaponLauncher launcher = part.block.GetComponent<WeaponLauncher>();
			if (launcher != null) {
				carManager.AddWeaponLauncher (launcher);
			}
			if (part.block.isWheel) {
				// Wheels ahead of the centre steer.
				if (part.position.z > center.z) {
					controller.frontWheels.Add (part.block.model);
				}
				else {
					controller.rearWheels.Add (part.block.model);
				}
			}
		}
		controller.Size = carManager.size;
		controller.Thrust = parameter.Thrust;
		controller.Output = parameter.Output;
		controller.SetupWheelColliders ();

		car.AddComponent<DamageManager>().Setup ();
		return car;
	}

	/// <summary>
	/// Stats of a saved design (BlockStore bytes); its blocks are looked up in the scene's BlockSet.
	/// </summary>
	public static CarParameter CalculateCarParameter (byte[] bytes) {
		List<Part> parts = new List<Part>();
		foreach (SerializedCar item in BlockStore.DeserializeWithDecomporessionFromByteArray (bytes)) {
			Block block = MonoInstance<BlockSet>.Instance.GetOneById (item.id);
			if (block != null) {
				parts.Add (new Part(block, item.p, item.q));
			}
		}
		Vector3 min, max;
		return Calculate (parts, out min, out max);
	}

	// Sums the blocks' stats; min and max enclose their model bounds (root space).
	private static CarParameter Calculate (List<Part> parts, out Vector3 min, out Vector3 max) {
		CarParameter p = new CarParameter();
		Vector3 weighted = Vector3.zero;
		min = Vector3.one * float.MaxValue;
		max = Vector3.one * float.MinValue;
		foreach (Part part in parts) {
			Block block = part.block;
			p.Weight += block.weight;
			p.Defense += block.defense;
			p.Offense += block.offense;
			p.Toughness += block.toughness;
			p.Thrust += block.thrust;
			p.Output += block.output;
			p.Capacity += block.capacity;
			p.CostMoney += block.costMoney;
			p.CostGem += block.costGem;
			p.NumOfBlock++;
			if (block.isWheel) {
				p.NumOfTire++;
			}
			if (block.GetComponent<WeaponLauncher>() != null) {
				p.NumOfWeapon++;
			}
			if (block.tier > p.Tier) {
				p.Tier = block.tier;
			}
			weighted += part.position * block.weight;

			Vector3 modelCenter = part.position + part.rotation * block.model.localPosition;
			Vector3 half = ModelSize (block) / 2f;
			min = new Vector3(Mathf.Min (min.x, modelCenter.x - half.x), Mathf.Min (min.y, modelCenter.y - half.y), Mathf.Min (min.z, modelCenter.z - half.z));
			max = new Vector3(Mathf.Max (max.x, modelCenter.x + half.x), Mathf.Max (max.y, modelCenter.y + half.y), Mathf.Max (max.z, modelCenter.z + half.z));
		}
		if (parts.Count == 0) {
			min = max = Vector3.zero;
		}
		p.Size = (max - min) / BlockHelper.ATOMICITY;
		p.Center = p.Weight > 0f ? weighted / p.Weight : Vector3.zero;
		foreach (Part part in parts) {
			p.Armors[part.position - p.Center] = part.block.defense;
		}
		return p;
	}

	private static Vector3 ModelSize (Block block) {
		return block.model.GetComponent<Renderer>().bounds.size;
	}

	private static Transform AddChild (Transform parent, string name, Vector3 localPosition) {
		Transform child = new GameObject(name).transform;
		child.SetParent (parent, false);
		child.localPosition = localPosition;
		return child;
	}
}
