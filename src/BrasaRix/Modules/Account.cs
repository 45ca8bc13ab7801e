/*
 * Account type with a 20-character user name cap; its constructor and loader have empty bodies.
 */
using Engine;

namespace BrasaRix.Modules
{
	public class Account
	{
		public const int USER_NAME_MAX_LEN = 20;
		public Account(Program _, Modules __) { }
		public void LoadFromUserFileIfExists(string _) { }
	}
}
