using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The player's built cars, kept in one file in persistentDataPath and read at first use.
/// </summary>
public class BuildDataDataManager : MonoSingleton<BuildDataDataManager> {

	private List<CarEntity> entities;

	private static string FilePath {
		get {
			return Path.Combine(Application.persistentDataPath, "BuildData.dat");
		}
	}

	private List<CarEntity> Entities {
		get {
			if (entities == null) {
				if (File.Exists(FilePath)) {
					entities = BinarySerializer.Deserialize<List<CarEntity>>(File.ReadAllBytes(FilePath));
				} else {
					entities = new List<CarEntity>();
				}
			}
			return entities;
		}
	}

	/// <summary>
	/// Gives the entity the next id (1, 2, ...), stores it and saves. When the file can't be
	/// written the entity is not kept: false and id -1.
	/// </summary>
	public bool Add(CarEntity entity, out int id) {
		int next = 1;
		foreach (CarEntity e in Entities) {
			next = Math.Max(next, e.id + 1);
		}
		entity.id = next;
		Entities.Add(entity);
		if (!Save()) {
			Entities.Remove(entity);
			id = -1;
			return false;
		}
		id = next;
		return true;
	}

	/// <summary>
	/// The stored car with that id, or null.
	/// </summary>
	public CarEntity Get(int id) {
		return Entities.Find(e => e.id == id);
	}

	/// <summary>
	/// Replaces the stored car that has the entity's id, and saves.
	/// </summary>
	public void Set(CarEntity entity) {
		int index = Entities.FindIndex(e => e.id == entity.id);
		if (index < 0) {
			Debug.LogWarning("BuildDataDataManager: no car with id " + entity.id);
			return;
		}
		Entities[index] = entity;
		Save();
	}

	public List<CarEntity> GetAll() {
		return Entities;
	}

	private bool Save() {
		try {
			File.WriteAllBytes(FilePath, BinarySerializer.Serialize(Entities));
			return true;
		} catch (Exception e) {
			Debug.LogError("BuildDataDataManager: " + e.Message);
			return false;
		}
	}
}
