/// <summary>
/// Holds the room of the fake Google Play real-time match flow.
/// </summary>
public class GooglePlayRTM_Fake : SA_Singleton<GooglePlayRTM_Fake> {

	public GP_RTM_Room currentRoom = new GP_RTM_Room();
}
