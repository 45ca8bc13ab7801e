/*
 * Shows a file or folder picker as a window collection on the desktop of a given MWin and reports
 * the outcome to a caller's callback. StartGetFile stops any earlier picker, turns the MWin on if
 * needed, adds the collection, creates a GetFile, wires it to the controller's widgets, configures
 * it and starts it, then turns off the MWin's keyboard input. The owner must call Tick each frame,
 * which forwards to GetFile. GetFile reports through a static callback that finds this instance by
 * its user data. Cancel and Ok tear everything down after the caller's callback has run, while
 * Selected only passes the event on.
 */
using System;
using Engine;
using Engine.GUI;

namespace BrasaRix
{
    public class GetFileWin
    {
        /// <summary>
        /// Receives the GetFile itself, so the caller can read the chosen name from it before Stop
        /// frees it.
        /// </summary>
        public delegate void GFW_AFTER_FILE_CHOSEN_CB(GetFile gf, GetFile.Result result);
        Program _mainProgram;
        Engine.GUI.MWin _mwinP;
        bool _isOn;
        GetFile _getFile;
        bool _turnedOnMWin;
        Collection _winColl;
        GFW_AFTER_FILE_CHOSEN_CB _afterFileChosenCb;
        /// <summary>
        /// -1 means no keyboard state is saved; 0 or 1 is the MWin's keyboard-input setting from
        /// before the picker started, and Stop puts it back.
        /// </summary>
        sbyte _mwinSaveInputWasOn;
        GetFileWinCC _cc;

        /// <summary>
        /// Returns null once Stop has run, because FreeMemory clears _getFile.
        /// </summary>
        public string GetFilename() { if (_getFile == null) { Log.Error("No get file"); return null; } return _getFile.GetFilename(); }
        public string GetLastDir() { if (_getFile == null) { Log.Error("No get file"); return null; } return _getFile.GetLastDir(); }
        public GetFileWin(Program program) { _mainProgram = program; _mwinP = null; _cc = null; ResetVars(true); }
        void ResetVars(bool all)
        {
            // A partial reset keeps _getFile, and neither form resets _mwinP or _cc.
            _isOn = false; _turnedOnMWin = false; _winColl = null; _afterFileChosenCb = null; _mwinSaveInputWasOn = -1;
            if (all) _getFile = null;
        }

        public bool StartGetFile(Engine.GUI.MWin mwinP, string title, string startDir, bool allowDirAccess, bool wantDirOnly,
            GFW_AFTER_FILE_CHOSEN_CB afterFileChosenCb, string[] extensions)
        {
            if (mwinP == null) { Log.Error("No mwinp"); return false; }
            // Tears down any picker still running, on its own host MWin, before the new one is taken.
            Stop();
            _mwinP = mwinP;
            // The flag records whether this class turned the MWin on, so that RemoveCollection
            // shuts it down only in that case.
            if (!_mwinP.IsOn()) { _mwinP.Startup(true); _turnedOnMWin = true; }
            else _turnedOnMWin = false;
            _isOn = true;

            _cc = null;
            _cc = new GetFileWinCC(_mwinP, null);

            _winColl = _cc.AddCollectionToDesktop(_mwinP, _mwinP.GetDesktop());
            // Stop undoes the MWin startup done just above.
            if (_winColl == null) { Log.Error("Could not add collection"); Stop(); return false; }
            // RemoveCollection later removes the collection by this same id.
            _winColl._id = "GetFileWin";

            if (!AllocMemory()) return false;

            // Only the six widgets and the preview text are passed; a failure here stops
            // everything and returns false.
            if (!_getFile.SetupButtons(_cc._getFileTitleText, _cc._getFileDirText, _cc._getFileDrivesPanel, _cc._getFileFilesPanel, _cc._getFileOkButton, _cc._getFileCancelButton, 
                _cc._getFilePreviewText, null)) { Stop(); return false; }
            _afterFileChosenCb = afterFileChosenCb;
            _getFile.SetTitle(title);
            _getFile.SetStartDir(startDir);
            _getFile.AllowDirAccess(allowDirAccess);
            _getFile.WantDirOnly(wantDirOnly);
            // The user data is how the static GetFileWinFinishCB finds this instance.
            _getFile.SetUserData(this);
            _getFile.SetFinishCB(GetFileWinFinishCB);
            _getFile.SetFileExtensionsToSearchFor(extensions);
            if (!_getFile.Start()) { Stop(); return false; }

            // The keyboard state is saved only after GetFile.Start succeeds, so the earlier
            // failure paths never change keyboard input.
            _mwinSaveInputWasOn = (sbyte)(_mwinP.IsKeyboardInputAllowed() ? 1 : 0);
            _mwinP.AllowKeyboardInput(false);

            var win = _winColl.GetFirstWindow();
            if (win != null) win.CenterInCollection();
            return true;
        }

        public bool IsOn() { return _isOn; }
        public bool Tick() { if (!_isOn || _getFile == null) return false; return _getFile.Tick(); }
        /// <summary>
        /// The order is: remove the collection, restore keyboard input, free GetFile, then clear
        /// the flags.
        /// </summary>
        public void Stop() { RemoveCollection(); if (_mwinP != null && _mwinSaveInputWasOn >= 0) _mwinP.AllowKeyboardInput(_mwinSaveInputWasOn == 1); _mwinSaveInputWasOn = -1; FreeMemory(); ResetVars(false); }
        void RemoveCollection()
        {
            if (_isOn)
            {
                if (_mwinP != null && _mwinP.IsOn())
                {
                    if (_winColl != null) { _mwinP.GetDesktop().RemoveCollection("GetFileWin"); _winColl = null; }
                    // Shuts the MWin down only if StartGetFile turned it on.
                    if (_turnedOnMWin) _mwinP.Shutdown();
                    _mwinP.ButtonsChanged();
                }
                // These flags are cleared even when the MWin is already off, so _isOn is false
                // after every call that has a running picker.
                _winColl = null;
                _turnedOnMWin = false;
                _isOn = false;
            }
            _cc = null;
        }

        static void GetFileWinFinishCB(GetFile.Result result, Object userData)
        {
            if (userData == null) { Log.Error("No user data set"); return; }
            GetFileWin gfw = (GetFileWin)userData;
            gfw.GetFileFinishedCB(result);
        }

        void GetFileFinishedCB(GetFile.Result result)
        {
            // For Cancel and Ok, the window is removed before the caller's callback and GetFile is
            // freed after it, so the callback can still read the result from _getFile.
            if (result == GetFile.Result.Cancel)
            {
                RemoveCollection();
                if (_afterFileChosenCb != null) _afterFileChosenCb(_getFile, GetFile.Result.Cancel);
                Stop();
            }
            else if (result == GetFile.Result.Selected)
            {
                // A selection that is not final leaves the picker on screen and running.
                if (_afterFileChosenCb != null) _afterFileChosenCb(_getFile, GetFile.Result.Selected);
            }
            else if (result == GetFile.Result.Ok)
            {
                RemoveCollection();
                if (_afterFileChosenCb != null) _afterFileChosenCb(_getFile, GetFile.Result.Ok);
                Stop();
            }
        }

        bool AllocMemory()
        {
            // Any earlier GetFile is stopped before it is replaced.
            FreeMemory();
            _getFile = new GetFile(_mainProgram);
            return true;
        }

        void FreeMemory()
        {
            if (_getFile != null) { _getFile.Stop(); _getFile = null; }
        }

        #region CC
        /// <summary>
        /// This controller's only job is to build the picker's widgets through its base class,
        /// whose fields are passed to SetupButtons. Its callbacks do nothing, and ButtonsCallback
        /// reports that it did not handle the button.
        /// </summary>
        class GetFileWinCC : BrasaRix.Modules.GUI.GetFileCollectionController
        { public GetFileWinCC(MWin mwin, Screens screens) : base(mwin, screens) { }
            ~GetFileWinCC() { }
            public override void RenderCB(RenderStage renderStage) { } public override void StartingCB(Object extraData) { }
            public override void TickCB() { }
            public override bool ButtonsCallback(Button b, Button.CallbackInfo ci) { return false; }
        }
        #endregion
    }
}
