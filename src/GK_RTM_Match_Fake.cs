using System.Collections.Generic;

/// <summary>
/// A real-time match as the fake Game Center flow reports it.
/// </summary>
public class GK_RTM_Match_Fake {

	private List<GK_Player> players = new List<GK_Player>();

	public List<GK_Player> Players {
		get {
			return players;
		}
	}
}
