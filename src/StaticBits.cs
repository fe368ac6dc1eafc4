/// <summary>
/// Fixed settings. The store's page isn't in the sources, so the link points at this machine.
/// </summary>
public static class StaticBits {
	public static string moreGamesURL = "http://localhost/more-games";
}
