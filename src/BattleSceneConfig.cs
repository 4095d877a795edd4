/*
 * Enums for a battle's field, mission and tier, each beginning with None as the unset value;
 * GetAllFields lists the fields a battle can be fought on.
 */
using System;
using System.Collections.Generic;

public static class BattleSceneConfig {

	public enum Field {
		None,
		Desert,
		City,
		Snow
	}

	public enum Mission {
		None,
		Campaign,
		Challenge
	}

	public enum Tier {
		None,
		Tier1,
		Tier2,
		Tier3
	}

	/// <summary>
	/// Every field except None, in declaration order.
	/// </summary>
	public static List<Field> GetAllFields() {
		List<Field> fields = new List<Field>();
		foreach (Field field in Enum.GetValues(typeof(Field))) {
			// Skipping None leaves Desert, City, Snow.
			if (field != Field.None) {
				fields.Add(field);
			}
		}
		return fields;
	}
}
