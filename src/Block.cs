using UnityEngine;

/// <summary>
/// One building block (on each block prefab). model is the child carrying the Renderer whose
/// bounds give the block's size; a weapon block also carries a WeaponLauncher.
/// </summary>
public class Block : MonoBehaviour {
	public int id;
	public string displayName;
	public Transform model;
	public float weight;
	public float defense;
	public float offense;
	public float toughness;
	public float thrust;
	public float output;
	public int capacity;
	public int tier;
	public int costMoney;
	public int costGem;
	public bool isWheel;
}
