using UnityEngine;

/// <summary>
/// Empty component: Start and Update do nothing.
/// </summary>
public class MultiplayLobbyManager : MonoBehaviour {
	
	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
	}
}
