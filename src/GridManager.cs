/*
 * Snaps world positions to a cubic grid whose step is half a block atomicity unit, and converts
 * them to integer grid indices.
 */
using UnityEngine;

public class GridManager : MonoSingleton<GridManager>
{
	
	public static float gridLength = BlockHelper.ATOMICITY / 2f; // 블록의 기준을 검출하기 위해 설정된 단위 길이
	public static Vector3 worldSizeLimit = new Vector3(100, 100, 100); // 월드 공간의 크기
	public static int worldSizeUnit = 100;

	private Vector3 worldSize = new Vector3(gridLength, gridLength, gridLength) * worldSizeUnit;
	public Vector3 WorldSize {
		get {
			return this.worldSize;
		}
	}

	public Vector3 WorldToGrid(Vector3 position) {
		// Mathf.Round sends halves to the even integer, so 2.5 steps snaps to 2 steps and 3.5
		// snaps to 4. The result is then clamped to ±100 world units per axis.
		float x = Mathf.Round( position.x / gridLength ) * gridLength;
		float y = Mathf.Round( position.y / gridLength ) * gridLength;
		float z = Mathf.Round( position.z / gridLength ) * gridLength;

		x = Mathf.Clamp (x, -worldSizeLimit.x, worldSizeLimit.x);
		y = Mathf.Clamp (y, -worldSizeLimit.y, worldSizeLimit.y);
		z = Mathf.Clamp (z, -worldSizeLimit.z, worldSizeLimit.z);

		Vector3 resultPos = new Vector3 (x, y, z);
		return resultPos;
	}

	/// <summary>
	/// 주어진 위치에 맞는 1/2단위의 block unit index를 반환
	/// </summary>
	/// <returns>The unit.</returns>
	/// <param name="position">Position.</param>
	public Vector3 WorldToUnit(Vector3 position) {
		position = WorldToGrid (position);

		// The snapped position is an exact multiple of gridLength, so dividing gives the integer
		// index; for example, 3 steps becomes 3.
		float x = Mathf.RoundToInt( position.x / gridLength );
		float y = Mathf.RoundToInt( position.y / gridLength );
		float z = Mathf.RoundToInt( position.z / gridLength );

		Vector3 resultPos = new Vector3 (x, y, z);
		return resultPos;
	}
}
