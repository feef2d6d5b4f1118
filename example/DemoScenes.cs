// Scenes: to be written.
public static class DemoScenes
{
	public static void Register()
	{
	}
}
