// Build switches.
public class SystemConfig
{
	public static bool SHOW_FPS = false;
}
