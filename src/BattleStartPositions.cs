using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Where the cars start: 0 for the player, 1 for the opponent.
/// </summary>
public class BattleStartPositions : MonoInstance<BattleStartPositions> {

	public List<Transform> positions = new List<Transform>();
}
