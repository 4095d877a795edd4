using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's block prefabs, looked up by id.
/// </summary>
public class BlockSet : MonoInstance<BlockSet> {
	public List<Block> blocks = new List<Block>();

	// null when no block has this id.
	public Block GetOneById (int id) {
		foreach (Block block in blocks) {
			if (block != null && block.id == id) {
				return block;
			}
		}
		return null;
	}
}
