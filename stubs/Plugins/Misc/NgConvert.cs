// Stand-in for the NgConvert helper of a script package: only what the game's scripts call.
public static class NgConvert
{
	public static int ToInt(string text, int fallback) { int v; return int.TryParse(text, out v) ? v : fallback; }
}
