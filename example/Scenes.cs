// The scenes and resources the game loads, registered by name with the engine stand-in.
public static class Scenes
{
	public static void Register()
	{
		MenuScenes.Register();
		GameplayScenes.Register();
		DemoScenes.Register();
	}
}
