/*
 * Holds the plugin version as three integer constants.
 */
namespace Fove.Unity
{
	public static class FovePluginVersion
	{
		public const int MAJOR = 4;
		public const int MINOR = 3;
		public const int RELEASE = 0;
	}
}
