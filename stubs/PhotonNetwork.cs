// Stand-in for the Photon network client (PhotonNetwork): plain connection flags, no network.
public static class PhotonNetwork
{
	/// <summary>Set by the host when a session is connected.</summary>
	public static bool connected;
	public static bool offlineMode;

	public static void Disconnect()
	{
		connected = false;
	}
}
