// Stands in for MonoGame's Android-only Microsoft.Xna.Framework.GamerServices (Guide's soft
// keyboard).
using System;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
	public static class Guide
	{
		/// <summary>
		/// There is no soft keyboard on this machine: the input ends at once, and ending it throws
		/// NotImplementedException, so callers fall back to their own text entry.
		/// </summary>
		public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state, bool usePasswordMode)
		{
			TaskCompletionSource<string> input = new TaskCompletionSource<string>(state);
			input.SetException(new NotImplementedException("No soft keyboard here."));
			callback?.Invoke(input.Task);
			return input.Task;
		}

		public static string EndShowKeyboardInput(IAsyncResult result) => ((Task<string>)result).GetAwaiter().GetResult();
	}
}
