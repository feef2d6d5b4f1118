// Scenes: to be written.
public static class GameplayScenes
{
	public static void Register()
	{
	}
}
