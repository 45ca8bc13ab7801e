/*
 * Keeps a reference to the Program that created it and a callback for when the browser closes.
 * Start rejects an empty url, and Start and the query and control methods call
 * Log.ErrorNotImplemented and return false or null. Tick does nothing.
 */
namespace Engine
{
    public class Browser
    {
        private Program _program;
        /// <summary>
        /// Callback set by the owner. Close takes a flag saying whether it should be invoked.
        /// </summary>
        public OnCloseDelegate OnCloseCB;

        public Browser(Program program)
        {
            _program = program;
        }

        public bool Start(string url, bool showNow = true, bool debugPosition = false)
        {
            if (url.IsEmpty())
            {
                Log.Error("No url.");
                return false;
            }
            Log.ErrorNotImplemented();
            return false;
        }

        public bool Show()
        {
            Log.ErrorNotImplemented();
            return false;
        }

        public void Tick()
        {
        }

        public string GetURL()
        {
            Log.ErrorNotImplemented();
            return null;
        }

        public string GetHtml()
        {
            Log.ErrorNotImplemented();
            return null;
        }

        public void Close(bool callCloseCallback)
        {
            Log.ErrorNotImplemented();
        }

        public bool IsOn()
        {
            Log.ErrorNotImplemented();
            return false;
        }

        public delegate void OnCloseDelegate();
    }
}
