/*
 * Holds the application's name as a compile-time constant string.
 */
namespace VelteLor {
	public class VersionInfo {
		public const string AppName = "AP-415AN Setup Tool";
	}
}
