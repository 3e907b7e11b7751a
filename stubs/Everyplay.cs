// Stand-in for the Everyplay gameplay-recording plug-in: not supported here, so it never records.
public static class Everyplay
{
	public static bool IsSupported() { return false; }
	public static bool IsRecording() { return false; }
	public static void StartRecording() { }
	public static void StopRecording() { }
	public static void ShowSharingModal() { }
	public static void SetMetadata(string key, object value) { }
}
