/*
 * Constants for scores server messaging: a port number, two protocol version numbers and a key
 * string.
 */
namespace ScoresServer
{
	public static class Common
	{
		public const int SERVER_PORT = 2991;

		public const ushort GET_SCORES_SERVER_VERSION = 100;
		public const ushort SUBMIT_SCORES_SERVER_VERSION = 100;

		public const string ENC_KEY = "ScoresEncV100";
	}
}
