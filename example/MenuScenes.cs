// Scenes: to be written.
public static class MenuScenes
{
	public static void Register()
	{
	}
}
