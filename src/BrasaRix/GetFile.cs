/*
 * Runs a file chooser on top of GUI buttons that already exist: a files panel, plus an optional
 * drives panel, path label, title, OK, Cancel, preview and Edit button. SetupButtons binds these
 * buttons and their owning window, the setters set the root and start directories, extensions and
 * callbacks, and Start wires the callbacks, lays out the panels and fills the list through
 * UpdateFiles. Clicks go through FilesCB and DoDirOrFileSelect, which change _startDir and list
 * the folder again; the outcome goes out through the finish callback. Edit mode adds six temporary
 * buttons for move, copy, paste, delete, rename and new folder. Tick must run every frame to drive
 * the image preview, and Stop drops every button reference.
 */
using System;
using System.Linq;
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework;

namespace BrasaRix
{
    public class GetFile
    {
        /// <summary>
        /// Upper length for directories given to SetStartDir and SetRootDir; UpdateFiles also
        /// applies it to file names during extension matching.
        /// </summary>
        public const int MAX_FILENAME_LEN = 1024;
        /// <summary>
        /// Size of _drivesStrs; DriveFillCB returns "?" for any index outside 0..MAX_DRIVES-1.
        /// </summary>
        public const int MAX_DRIVES = 30;
        /// <summary>
        /// Number of directory levels whose selected row is remembered in _panelPosAtDepth;
        /// _dirDepth can go deeper, but nothing is recorded past this count.
        /// </summary>
        public const int MAX_SAVE_DEPTHS = 20;

        /// <summary>
        /// Edit button indexes, used for _editButtons, gfEditButtonIds and gfEditButtonTexts, and
        /// passed back as buttonNum to EditButtonsCB; the order must match both string arrays.
        /// </summary>
        public const int EbCut = 0;
        public const int EbCopy = 1;
        public const int EbPaste = 2;
        public const int EbDelete = 3;
        public const int EbRename = 4;
        public const int EbNewDir = 5;
        public const int NumEditButtons = 6;

        /// <summary>
        /// Cancel comes from the Cancel button, Ok from the OK button or from accepting a file, and
        /// Selected from a plain single selection of a file when double-click mode is on.
        /// </summary>
        public enum Result
        {
            Cancel, Ok, Selected
        }
        /// <summary>
        /// Passed to the dir-or-drive callback: DirChosen after entering or leaving a folder,
        /// DriveChosen after a drives panel pick, and DirSelected when a folder row is only
        /// selected, not opened.
        /// </summary>
        public enum DirOrDriveResult
        {
            DirChosen,
            DriveChosen,
            DirSelected
        }

        public delegate void RET_FUNC(Result result, object userData);
        public delegate void DIR_OR_DRIVE_FUNC(DirOrDriveResult result, object userData);
        public delegate void FILE_SELECTED_FUNC(string filename, object userData);
        /// <summary>
        /// movingNotCopying is true for moves and renames and false for copies; both names are full
        /// paths built as folder + "/" + name.
        /// </summary>
        public delegate void MOVE_OR_COPY_CB(bool movingNotCopying, string oldFileName, string newFileName);
        public delegate void EDIT_MODE_CHANGED_CB(bool editModeOn, object userData);

        /// <summary>
        /// The value stored here is passed as the last argument to every callback this class
        /// invokes.
        /// </summary>
        public void SetUserData(object userData)
        {
            _userData = userData;
        }

        public object GetUserData()
        {
            return _userData;
        }

        /// <summary>
        /// Lists the current folder again, which also resets the panel position and the current
        /// file to none.
        /// </summary>
        public void Refresh()
        {
            UpdateFiles();
        }
        /// <summary>
        /// One listed row. IsDir is 0 for a file, 1 for a folder and 2 for the ".." entry. The
        /// value -1 appears only in the first clipboard entry, which holds the source folder.
        /// </summary>
        public class GfFileEntry
        {
            public TextContainer Str;
            public sbyte IsDir = 0;
        };

        /// <summary>
        /// The plain pair is used normally and the _B pair in edit mode; UpdateFilesPanel indexes
        /// each pair with 0 for files and 1 for folders.
        /// </summary>
        public static readonly ColourRGB FILE_COLOUR = new ColourRGB(1.0f, 1.0f, 1.0f);
        public static readonly ColourRGB DIR_COLOUR = new ColourRGB(1.0f, 1.0f, 0.4f);
        public static readonly ColourRGB FILE_COLOUR_B = new ColourRGB(0.7f, 1.0f, 1.0f);
        public static readonly ColourRGB DIR_COLOUR_B = new ColourRGB(1.0f, 0.8f, 0.5f);

        private bool _isOn;
        private MWin _mwin;

        private string _title;
        private string _startDir;
        private string _rootDir;

        private bool _useEditButtons;

        private RET_FUNC _retFunc;
        private DIR_OR_DRIVE_FUNC _newDirOrDriveSelFunc;
        private FILE_SELECTED_FUNC _fileSelFunc;
        private EDIT_MODE_CHANGED_CB _editModeChangedFunc;
        private MOVE_OR_COPY_CB _moveOrCopyFunc;

        private bool _editModeOn;
        /// <summary>
        /// Clipboard state: 0 when empty, 1 after Copy, 2 after Move (cut). PasteCB reads it to
        /// choose between copying and moving.
        /// </summary>
        private sbyte _clipboardSet;
        /// <summary>
        /// Set after the first paste. Later cut or copy actions then show a short timed notice
        /// instead of the full instruction popup.
        /// </summary>
        private bool _pasteDone;

        /// <summary>
        /// Index in _files of the accepted file, or -1 for none. UpdateFiles uses it for a while as
        /// the count of added entries and sets it back to -1 at the end.
        /// </summary>
        private int _curFile;
        private int _numFiles;

        /// <summary>
        /// Top, bottom and row height of the files panel, computed in Start from its original area
        /// and the rows per page.
        /// </summary>
        private float _filesY1;
        private float _filesY2;
        private float _filesLh;

        private float _drivesY1;
        private float _drivesY2;
        private float _drivesLh;
        private int _numDrives;

        /// <summary>
        /// Drives panel indexes of the special folders, or -1 when a folder is not offered.
        /// _driveVolumesStart equals the number of special entries added.
        /// </summary>
        private int _driveDesktop;
        private int _driveDocuments;
        private int _driveDownloads;
        private int _drivePictures;
        private int _driveVolumesStart;

        private bool _allowDirAccess;
        private bool _wantDirOnly;

        private Collection _coll;
        private Engine.GUI.Window _window;
        private Button _titleButton;
        private Button _dirButton;
        private Button _drivesButton;
        private Button _filesButton;
        private Button _okButton;
        private Button _cancelButton;
        private Button _previewButton;

        private Button _editButton;
        private Button[] _editButtons = new Button[NumEditButtons];
        private Dimension _editButtonArea;

        private string[] _extStrs;

        private Program _mainProgram;
        private Engine.Window _mainWindow;

        private bool _useDoubleClick;
        private bool _shrinkFilesStrs;
        private bool _showHiddenFiles;
        private float _textScaleX;
        private float _textScaleY;
        private float _panelEntryHeight;
        private int _numDrivesPerPage;
        private int _numFilesPerPage;

        private int _maxFilesStrLen;

        /// <summary>
        /// Number of folders entered since Start, the last drive pick or a return to the root; it
        /// indexes _panelPosAtDepth.
        /// </summary>
        private int _dirDepth;

        private bool _sizesRelativeToWindowSize;

        private bool _allowMultiple;

        private float _drivesW;
        private float _drivesXGap;

        private bool _useColours;

        /// <summary>
        /// Preview state machine run by Tick: 0 is idle, 1 means the selection changed, 2 means
        /// load the texture, and 3 means attach it to the preview button.
        /// </summary>
        private sbyte _updatePreview;
        private Texture _previewTex;

        private bool _captureKeyEventsForEntireWindow;

        private object _userData;

        /// <summary>
        /// Row that was selected in the parent folder at each depth. MoveUpADir uses it to select
        /// again the folder just left.
        /// </summary>
        private int[] _panelPosAtDepth = new int[MAX_SAVE_DEPTHS];

        /// <summary>
        /// Shared by rename and new folder: it is handed to the text-entry popup and read back in
        /// AfterRenamePopupCB or AfterNewDirPopupCB.
        /// </summary>
        private StringHolder _newDirName = new StringHolder(null);

        private string[] gfEditButtonIds = new string[NumEditButtons]
            { "EbCut", "EbCopy", "EbPaste", "EbDelete", "EbRename", "EbNewDir" };

        private string[] gfEditButtonTexts = new string[NumEditButtons]
            { "Move", "Copy", "Paste", "Delete", "Rename", "Create Dir." };

        private System.Collections.Generic.List<GfFileEntry> _files =
            new System.Collections.Generic.List<GfFileEntry>();

        /// <summary>
        /// Element 0 holds the source folder path with IsDir -1; the other elements are the entries
        /// from _files that were selected at cut or copy time.
        /// </summary>
        private System.Collections.Generic.List<GfFileEntry> _clipboard =
            new System.Collections.Generic.List<GfFileEntry>();

        private TextContainer[] _drivesStrs = new TextContainer[MAX_DRIVES];

        /// <summary>
        /// Sets defaults only. Nothing is shown until SetupButtons and Start have run.
        /// </summary>
        public GetFile(Program program)
        {
            _mainProgram = program;
            _mainWindow = program.GetWindow();
            _isOn = false;
            _mwin = null;

            _title = "Select A File";
            _startDir = "/";
            _rootDir = "";

            _curFile = -1;
            _numFiles = 0;

            _filesY1 = 1.0f;
            _filesY2 = 1.0f;
            _filesLh = 1.0f;

            _drivesY1 = 1.0f;
            _drivesY2 = 1.0f;
            _drivesLh = 1.0f;
            _numDrives = 0;

            _driveDesktop = -1;
            _driveDocuments = -1;
            _driveDownloads = -1;
            _drivePictures = -1;

            _allowDirAccess = true;

            _editButtonArea = new Dimension(0.0f, 0.0f, 0.0f, 0.0f);

            _useDoubleClick = false;
            _shrinkFilesStrs = true;
            _showHiddenFiles = false;
            _numDrivesPerPage = 10;
            _numFilesPerPage = 10;

            _maxFilesStrLen = 0;
            _dirDepth = 0;

            _sizesRelativeToWindowSize = false;

            _allowMultiple = false;
            // Negative arguments select the default drives panel width of 90 and gap of 5.
            SetDrivesPanelWidthAndXGap(-1.0f, -1.0f);

            _useColours = true;

            _updatePreview = 0;
        }

        /// <summary>
        /// The finalizer runs Stop, which resets the settings and releases the button references.
        /// </summary>
        ~GetFile()
        {
            Stop();
        }

        /// <summary>
        /// Only filesButton is required; every other button may be null and is then skipped
        /// everywhere. Returns false if the button tree is not as expected.
        /// </summary>
        public bool SetupButtons(Button titleButton, Button curPathButton,
                Button drivesButton, Button filesButton,
                Button okButton, Button cancelButton,
                Button previewButton,
                Button editButton) {
            if (filesButton == null) {
                Log.Error("Must at least have a files button");
                return false;
            }

            Engine.GUI.Window tmpWin = filesButton.GetWindow();

            // The files button's window must have a parent collection, whose own parent belongs to
            // the same MWin as the button. That parent collection becomes _coll and the button's
            // window becomes _window.
            if (tmpWin == null ||
                    tmpWin._parent == null ||
                    tmpWin._parent._parent == null ||
                    tmpWin._parent._parent._mwin == null ||
                    tmpWin._parent._parent._mwin != filesButton._mwin) {
                Log.ErrorInternalError();
                return false;
            }

            _mwin = filesButton._mwin;
            _coll = tmpWin._parent;
            _window = tmpWin;

            _titleButton = titleButton;
            _dirButton = curPathButton;
            _drivesButton = drivesButton;
            _filesButton = filesButton;
            _okButton = okButton;
            _cancelButton = cancelButton;
            _previewButton = previewButton;

            _editButton = editButton;
            _editModeOn = false;
            // Edit buttons exist only while edit mode is on, so any earlier references are cleared
            // here.
            for (int i = 0; i < NumEditButtons; i++) {
                _editButtons[i] = null;
            }
            // Edit support is enabled whenever an Edit button is given.
            if (_editButton != null) {
                _useEditButtons = true;
            }

            return true;
        }

        public void UseDoubleClick(bool useDoubleClick)
        {
            _useDoubleClick = useDoubleClick;
        }

        public void ShrinkFilePanelLongStrings(bool shrink) {
            _shrinkFilesStrs = shrink;
        }

        /// <summary>
        /// Read only in Start, so it must be called before Start to register the window-wide key
        /// handler.
        /// </summary>
        public void CaptureKeyEventsFroEntireWindow(bool captureKeyEventsForEntireWindow) {
            _captureKeyEventsForEntireWindow = captureKeyEventsForEntireWindow;
        }

        /// <summary>
        /// A positive height is used as given. Otherwise the height is chosen by platform: tablet
        /// 30 in portrait and 40 in landscape, phone 50 and 60, relative sizing 30 scaled by the
        /// window ratio, otherwise 20. Start calls this with 0, so Start always recomputes the
        /// default height.
        /// </summary>
        public void SetPanelEntryHeight(float height) {
            if (height > 0.0f) {
                _panelEntryHeight = height;
            } else {
                if (Platform.IsTablet()) {
                    if (_mainProgram.IsOrientationPortraitOrPortraitUpsideDown()) {
                        _panelEntryHeight = 30.0f;
                    } else {
                        _panelEntryHeight = 40.0f;
                    }
                } else if (Platform.IsPhone()) {
                    if (_mainProgram.IsOrientationPortraitOrPortraitUpsideDown()) {
                        _panelEntryHeight = 50.0f;
                    } else {
                        _panelEntryHeight = 60.0f;
                    }
                } else if (_sizesRelativeToWindowSize && _mainWindow.Size.H > 0) {
                    // Example: _ratioInv.Y of 0.5 gives a height of 15; any result below 1 is
                    // clamped to 1.
                    _panelEntryHeight = 30.0f * _mainWindow._ratioInv.Y;

                    if (_panelEntryHeight < 1.0f) {
                        _panelEntryHeight = 1.0f;
                    }
                } else {
                    _panelEntryHeight = 20.0f;
                }
            }
        }

        /// <summary>
        /// A width of 0 is accepted as given, but a gap of 0 is replaced by the default 5.
        /// </summary>
        public void SetDrivesPanelWidthAndXGap(float width, float xgap) {
            if (width >= 0.0f) {
                _drivesW = width;
            } else {
                _drivesW = 90.0f;
            }

            if (xgap > 0.0f) {
                _drivesXGap = xgap;
            } else {
                _drivesXGap = 5.0f;
            }
        }

        /// <summary>
        /// Zero or negative is stored as 0. Start passes the value to the files panel's maximum
        /// string length.
        /// </summary>
        public void SetFilesMaxStringLength(int maxFilesStrLen) {
            if (maxFilesStrLen > 0) {
                _maxFilesStrLen = maxFilesStrLen;
            } else {
                _maxFilesStrLen = 0;
            }
        }

        /// <summary>
        /// Extensions are stored without a leading dot: ".png" is logged and stored as "png". Null
        /// or empty input clears the filter, so every file is listed.
        /// </summary>
        public void SetFileExtensionsToSearchFor(string[] extensions) {
            if (extensions == null || extensions.Length == 0) {
                _extStrs = null;
                return;
            }

            _extStrs = new string[extensions.Length];

            for (int i = 0; i < extensions.Length; i++) {
                if (extensions[i] != null && extensions[i].StartsWith(".")) {
                    Log.Error("Not expecting extensions to start with a dot.");
                    _extStrs[i] = extensions[i].Substring(1);
                } else {
                    _extStrs[i] = extensions[i];
                }
            }
        }

        /// <summary>
        /// A null or empty title restores the default "Select A File".
        /// </summary>
        public void SetTitle(string title) {
            if (title.HasContent()) {
                _title = title;
            } else {
                _title = "Select A File";
            }
        }

        /// <summary>
        /// Validates, normalises and stores the start folder. It removes one trailing divider and
        /// makes sure the folder lies under _rootDir. On any failure it calls itself with null,
        /// which falls back to the root folder.
        /// </summary>
        public void SetStartDir(string startDir) {
            if (startDir.HasContent()) {
                if (startDir.Length > MAX_FILENAME_LEN) {
                    Log.Error("dir too long");
                    SetStartDir(null);
                    return;
                }

                if (!File.DirectoryExists(startDir)) {
                    Log.Error("directory does not exist: " + startDir);
                    SetStartDir(null);
                    return;
                }

                _startDir = PathUtilities.MakeFolderDividersStandard(startDir);
            } else {
                // Default to the root dir.
                // NOTE: We can go ahead start with "root" even if it is empty.
                //       An empty root means file system root, and the empty string
                //       appended with a file name keeps it as an absolute path on
                //       all platforms.
                _startDir = _rootDir;
            }

            // With no start folder and an empty root, "." is used.
            if (_startDir.IsEmpty()) {
                Log.Error("Could not set a start dir.");
                _startDir = ".";
            }

            // One trailing divider is removed: "/data/a/" becomes "/data/a", and "/" becomes an
            // empty string.
            int endSlash = _startDir.Length;

            if (endSlash > 0 && _startDir[endSlash - 1].IsPathDivider()) {
                _startDir = _startDir.Substring(0, endSlash - 1);
            }

            // A root of "/" accepts any start folder.
            if (_rootDir.Is("/")) {
                return;
            }

            int rootDirLen = _rootDir.Length;
            int startDirLen = _startDir.Length;

            // Prefix test: root "/data" and start "/data/x" share the first 5 characters, so the
            // start folder is kept unchanged.
            if (startDirLen >= rootDirLen &&
                    _rootDir.Substring(0, rootDirLen).Is(_startDir.Substring(0, rootDirLen))) {
                return;
            }

            // Otherwise the start folder is read as relative to the root: root "/data" and start
            // "x" give "/data/x", which is used only if that folder exists.
            bool found = false;

            string tmp = "";

            if (tmp != null) {
                tmp = _rootDir;

                if (rootDirLen <= 0 || !_rootDir[rootDirLen - 1].IsPathDivider()) {
                    if (startDirLen <= 0 || !_startDir[0].IsPathDivider()) {
                        tmp += "/";
                    }
                }

                tmp += _startDir;

                Log.Info("tmp: [ [" + tmp + " ]]");

                if (File.DirectoryExists(tmp)) {
                    found = true;
                    _startDir = tmp;
                }

                tmp = null;
            }

            // The recursive call with null sets _startDir to _rootDir.
            if (!found) {
                Log.Error("Start dir < [" + _startDir + "] > not under root dir < [" + _rootDir + "] >");
                SetStartDir(null);
            }
        }

        /// <summary>
        /// The desktop path is passed through SetStartDir for validation. The method returns true
        /// even when SetStartDir has replaced the path with the root.
        /// </summary>
        public bool SetStartDirToDesktopFolder() {
            if (!Platform.CanAccessDesktopFolder()) {
                Log.ErrorNoAccess();
                return false;
            }

            _startDir = SystemFolders.GetDesktopDirectory();

            if (_startDir.IsEmpty()) {
                return false;
            }

            SetStartDir(_startDir);
            return true;
        }

        public bool SetStartDirToDocumentsFolder() {
            if (!Platform.CanAccessDocumentsFolder()) {
                Log.ErrorNoAccess();
                return false;
            }

            _startDir = SystemFolders.GetDocumentsDirectory();

            if (_startDir.IsEmpty()) {
                return false;
            }

            SetStartDir(_startDir);
            return true;
        }

        /// <summary>
        /// When false, Start hides the drives panel and UpdateFiles drops every folder row,
        /// including "..".
        /// </summary>
        public void AllowDirAccess(bool allow) {
            _allowDirAccess = allow;
        }

        /// <summary>
        /// Dir-only mode lists no files, keeps OK enabled, and makes GetFilename return a folder
        /// path.
        /// </summary>
        public void WantDirOnly(bool wantDirOnly) {
            _wantDirOnly = wantDirOnly;
        }

        /// <summary>
        /// Null sets an empty root, which means no limit. A path that is too long or does not exist
        /// sets the root to "/" and returns false. One trailing divider is removed before the
        /// existence check.
        /// </summary>
        public bool SetRootDir(string rootDir) {
            if (rootDir != null) {
                if (rootDir.Length > MAX_FILENAME_LEN) {
                    Log.Error("dir too long");
                    _rootDir = "/";
                    return false;
                }

                _rootDir = rootDir;
            } else {
                _rootDir = "";
                // Not an error
                return true;
            }

            int len = _rootDir.Length;

            if (len > 0 && _rootDir[len - 1].IsPathDivider()) {
                _rootDir = _rootDir.Substring(0, len - 1);
            }

            if (!File.DirectoryExists(_rootDir, false)) {
                Log.Error("Directory does not exist < [" + rootDir + " ]>");
                _rootDir = "/";
                return false;
            }

            return true;
        }

        public void SetNewDirOrDriveSelectedCB(DIR_OR_DRIVE_FUNC func) {
            _newDirOrDriveSelFunc = func;
        }

        /// <summary>
        /// The callback is stored only if an OK button was given to SetupButtons; otherwise it is
        /// dropped with an error.
        /// </summary>
        public void SetFileSelectedCB(FILE_SELECTED_FUNC func) {
            if (_okButton == null) {
                Log.Error("Ok button not in use - Call GetFile::SetupButtons() first.");
                return;
            }

            _fileSelFunc = func;
        }

        public void SetFinishCB(RET_FUNC func) {
            _retFunc = func;
        }

        public void SetEditModeChangedCB(EDIT_MODE_CHANGED_CB func) {
            _editModeChangedFunc = func;
        }

        public void SetMoveOrCopyCB(MOVE_OR_COPY_CB func) {
            _moveOrCopyFunc = func;
        }

        /// <summary>
        /// An X scale of 0 or less means no explicit text scale; see
        /// UpdateButtonsTextScaleAndUserData.
        /// </summary>
        public void SetTextScale(float scaleX, float scaleY) {
            _textScaleX = scaleX;
            _textScaleY = scaleY;
        }

        public void AllowMultipleFilesToBeSelected(bool allow = true) {
            _allowMultiple = allow;
        }

        /// <summary>
        /// The MWin callback adapters unpack CallbackInfo and forward to the button-level handlers;
        /// a null info is ignored.
        /// </summary>
        public void DriveMWinCB(MWin mwinP, Button.CallbackInfo ci, int userData_1, int userData_2) {
            if (ci == null) {
                return;
            }

            DriveCB(-1, ci.Button);
        }

        public void FilesMWinCB(MWin mwinP, Button.CallbackInfo ci, int userData_1, int userData_2) {
            if (ci == null) {
                return;
            }

            FilesCB(ci.PanelVal, ci.PanelFromMousePress, ci.Button);
        }

        public void CancelMWinCB(MWin mwinP, Button.CallbackInfo ci, int userData_1, int userData_2) {
            CancelCB(mwinP, ci);
        }

        public void OkMWinCB(MWin mwinP, Button.CallbackInfo ci, int userData_1, int userData_2) {
            OkCB(mwinP, ci);
        }

        /// <summary>
        /// Start needs SetupButtons to have run. It then wires the callbacks, sizes the files and
        /// drives panels, builds the drives list and lists the start folder. If it is already on,
        /// it stops first, and Stop clears the button references, so a restart fails unless
        /// SetupButtons is called again.
        /// </summary>
        public bool Start() {
            int viewSelectItems;

            if (IsOn()) {
                Log.Error("Already On. Restarting...");
                Stop();
            }

            if (_mwin == null) {
                Log.Error("No mwin");
                return false;
            }

            if (_coll == null || _window == null || _filesButton == null) {
                Log.Error("MWin elements not setup");
                return false;
            }

            _dirDepth = 0;

            // The files window is switched to use callbacks before any button callback is
            // registered.
            _filesButton.GetWindow().UseCallbacks();

            if (_captureKeyEventsForEntireWindow) {
                _window.SetKeyDownCB(WindowKeyDownCB);
            }

            _filesButton.SetKeyDownCB(FilesKeyDownCB);

            if (_drivesButton != null) {
                _drivesButton.SetCallback(DriveMWinCB, 0, 0);
            }

            _filesButton.SetCallback(FilesMWinCB, 0, 0);
            _filesButton.PanelSetMaxStringLength(_maxFilesStrLen);
            _filesButton.ShrinkStringsIfTooLong(_shrinkFilesStrs);
            _filesButton.PanelAllowNoPos();

            if (_okButton != null) {
                _okButton.SetCallback(OkMWinCB, 0, 0);
            }

            if (_cancelButton != null) {
                _cancelButton.SetCallback(CancelMWinCB, 0, 0);
            }

            if (_useEditButtons && _editButton != null) {
                _editButton.SetCallback(EditCB, 0, 0);
            }

            SetPanelEntryHeight(0.0f);

            Dimension tmpOrigArea = _filesButton.GetOrigAreaCopy();

            if (_panelEntryHeight < 1.0f) {
                _panelEntryHeight = 1.0f;
            }

            // Rows per page is the panel height divided by the row height, rounded down: height
            // 200 with rows of 15 gives 13 rows. It is at least 1.
            _numFilesPerPage = (int)(tmpOrigArea.H / _panelEntryHeight);

            if (_numFilesPerPage < 1) {
                _numFilesPerPage = 1;
            }

            _filesY1 = _filesButton._origArea.Y;
            _filesY2 = _filesButton._origArea.Y + _filesButton._origArea.H;
            // The row height is then spread evenly over the panel: 200 / 13 ≈ 15.38.
            _filesLh = (_filesY2 - _filesY1) / _numFilesPerPage;

            if (_filesLh < 1.0f) {
                _filesLh = 1.0f;
            }

            if (_allowMultiple) {
                _filesButton.PanelAllowMultisel(true);
            } else {
                _filesButton.PanelAllowMultisel(false);
            }

            // The drives panel is sized the same way. Then it gets the fixed width driveW, and the
            // files panel is moved to start after it plus the gap while keeping its right edge.
            if (_drivesButton != null) {
                Dimension tmpOrigAreaD = _drivesButton.GetOrigAreaCopy();

                if (_panelEntryHeight < 1.0f) {
                    _panelEntryHeight = 1.0f;
                }

                _numDrivesPerPage = (int)(tmpOrigAreaD.H / _panelEntryHeight);

                if (_numDrivesPerPage < 1) {
                    _numDrivesPerPage = 1;
                }

                _drivesY1 = _drivesButton._origArea.Y;
                _drivesY2 = _drivesButton._origArea.Y + _drivesButton._origArea.H;
                _drivesLh = (_drivesY2 - _drivesY1) / _numDrivesPerPage;

                if (_drivesLh < 1.0f) {
                    _drivesLh = 1.0f;
                }

                float driveW = _drivesW;
                float xgap = _drivesXGap;

                if (_sizesRelativeToWindowSize) {
                    driveW *= _mainWindow._ratioInv.X;
                    xgap *= _mainWindow._ratioInv.X;
                }

                tmpOrigAreaD.W = driveW;
                // Example: files X 100 and W 500 (right edge 600), drives X 10 and width 90, gap
                // 5. The files panel becomes X 105 and W 495.
                float rem = tmpOrigArea.X + tmpOrigArea.W;
                tmpOrigArea.X = tmpOrigAreaD.X + tmpOrigAreaD.W + xgap;
                tmpOrigArea.W = rem - tmpOrigArea.X;
                _drivesButton.SetOrigArea(tmpOrigAreaD);
                _filesButton.SetOrigArea(tmpOrigArea);

                if (!_allowDirAccess) {
                    _drivesButton.Hide();
                }
            }

            UpdateButtonsTextScaleAndUserData();

            if (_titleButton != null && _title != null) {
                _titleButton.SetText(_title);
            }

            // Special folders are added in the order Desktop, Documents, Downloads, Pictures, each
            // only if the platform allows it. With only Desktop and Documents allowed, the indexes
            // are 0 and 1, the others are -1, and _numDrives is 2.
            _numDrives = 0;
            _driveDesktop = -1;
            _driveDocuments = -1;
            _driveDownloads = -1;
            _drivePictures = -1;
            _driveVolumesStart = 0;

            if (Platform.CanAccessDesktopFolder()) {
                _drivesStrs[_numDrives] = new TextContainer("DT");
                _driveDesktop = _numDrives;
                _numDrives++;
            }

            if (Platform.CanAccessDocumentsFolder()) {
                _drivesStrs[_numDrives] = new TextContainer("DO");
                _driveDocuments = _numDrives;
                _numDrives++;
            }

            // When the only extension is "exe" or "app", the Downloads and Pictures entries are
            // not offered.
            bool exe = false;

            if (_extStrs != null) {
                if (_extStrs.Length == 1) {
                    if (_extStrs[0].Is("exe") ||
                        _extStrs[0].Is("app")) {

                        exe = true;
                    }
                }
            }

            if (Platform.CanAccessDownloadsFolder() &&
                    !exe &&
                    SystemFolders.GetDownloadsDirectory(false) != null) {

                _drivesStrs[_numDrives] = new TextContainer("DW");
                _driveDownloads = _numDrives;
                _numDrives++;
            }

            if (Platform.CanAccessPicturesFolder() &&
                    !exe &&
                    SystemFolders.GetUserPhotosDirectory().HasContent()) {

                _drivesStrs[_numDrives] = new TextContainer("PI");
                _drivePictures = _numDrives;
                _numDrives++;
            }

            _driveVolumesStart = _numDrives;

            // The drives panel shows between 1 and _numDrivesPerPage rows, and its height is
            // reduced to that many rows times _drivesLh.
            viewSelectItems = _numDrives;

            if (viewSelectItems < 1) {
                viewSelectItems = 1;
            }

            if (viewSelectItems > _numDrivesPerPage) {
                viewSelectItems = _numDrivesPerPage;
            }

            if (_drivesButton != null) {
                _drivesButton.SetOrigPos(_drivesButton._origArea.X,
                                         _drivesY1,
                                         _drivesButton._origArea.W,
                                         _drivesLh * viewSelectItems);

                _drivesButton.PanelSetTextsCallback(_numDrives, viewSelectItems, DriveFillCB);
            }

            // When drives, path and files buttons all exist, the drives panel is hidden, and the
            // path and files buttons are stretched left to the drives panel's X, keeping their
            // right edges. Example: drives X 10 and files X 105 W 495 give files X 10 W 590.
            if (_drivesButton != null && _dirButton != null && _filesButton != null) {

                Dimension asp = _drivesButton.GetOrigAreaCopy();
                _drivesButton.Hide();
                Dimension asp2 = _dirButton.GetOrigAreaCopy();
                asp2.W = (asp2.W + asp2.X) - asp.X;
                asp2.X = asp.X;
                _dirButton.SetOrigPosNoBoundsCheck(asp2);
                asp2 = _filesButton.GetOrigAreaCopy();
                asp2.W = (asp2.W + asp2.X) - asp.X;
                asp2.X = asp.X;
                _filesButton.SetOrigPosNoBoundsCheck(asp2);
            }

            // _isOn is set before listing. The preview state is reset so Tick starts idle.
            _isOn = true;

            _updatePreview = 0;
            _previewTex = null;

            UpdateFiles();

            return true;
        }

        /// <summary>
        /// With a positive X scale, that scale is applied to every existing button, multiplied by
        /// the window ratio in relative mode. Otherwise, in relative mode, each button is set to
        /// relative text scaling. Both Start and EditCB call this, so edit buttons created later
        /// get the same scale.
        /// </summary>
        private void UpdateButtonsTextScaleAndUserData() {
            if (_textScaleX > 0.0f) {
                Vector2 tmp = new Vector2(_textScaleX, _textScaleY);

                if (_sizesRelativeToWindowSize) {
                    tmp.X *= _mainWindow._ratioInv.X;
                    tmp.Y *= _mainWindow._ratioInv.Y;
                }

                if (_titleButton != null) {
                    _titleButton.SetTextScale(tmp);
                }

                if (_dirButton != null) {
                    _dirButton.SetTextScale(tmp);
                }

                if (_drivesButton != null) {
                    _drivesButton.SetTextScale(tmp);
                }

                if (_filesButton != null) {
                    _filesButton.SetTextScale(tmp);
                }

                if (_okButton != null) {
                    _okButton.SetTextScale(tmp);
                }

                if (_cancelButton != null) {
                    _cancelButton.SetTextScale(tmp);
                }

                if (_editButton != null) {
                    _editButton.SetTextScale(tmp);
                }

                for (int i = 0; i < NumEditButtons; i++) {
                    if (_editButtons[i] != null) {
                        _editButtons[i].SetTextScale(tmp);
                    }
                }
            } else if (_sizesRelativeToWindowSize) {
                if (_titleButton != null) {
                    _titleButton.SetTextScaleRelative(true);
                }

                if (_dirButton != null) {
                    _dirButton.SetTextScaleRelative(true);
                }

                if (_drivesButton != null) {
                    _drivesButton.SetTextScaleRelative(true);
                }

                if (_filesButton != null) {
                    _filesButton.SetTextScaleRelative(true);
                }

                if (_okButton != null) {
                    _okButton.SetTextScaleRelative(true);
                }

                if (_cancelButton != null) {
                    _cancelButton.SetTextScaleRelative(true);
                }

                if (_editButton != null) {
                    _editButton.SetTextScaleRelative(true);
                }

                for (int i = 0; i < NumEditButtons; i++) {
                    if (_editButtons[i] != null) {
                        _editButtons[i].SetTextScaleRelative(true);
                    }
                }
            }
        }

        /// <summary>
        /// Builds _files for _startDir. It clears the old list, repairs the start folder, updates
        /// the path label, reads and filters the entries, and sorts them. Then it hands the count
        /// to the files panel and resets the position and the OK and edit button states.
        /// </summary>
        private void UpdateFiles() {
            if (_filesButton == null) {
                return;
            }

            FreeMemory();

            if (_rootDir.HasContent() && _startDir.IsEmpty()) {
                _startDir = _rootDir;
            }

            // Fallback chain when the start folder is empty or missing: Documents, then Desktop,
            // then Downloads, then Pictures. Each is tried only if the one before failed and the
            // platform allows it. If all fail, OpenDir fails below and the list stays empty.
            if (_startDir.IsEmpty() ||
                    !File.DirectoryExists(_startDir, false)) {

                if (_startDir.HasContent()) {
                    Log.Error("Cannot access start dir: " + _startDir);
                }

                if (Platform.CanAccessDocumentsFolder()) {
                    _startDir = SystemFolders.GetDocumentsDirectory();
                }

                if (_startDir.IsEmpty() ||
                        !File.DirectoryExists(_startDir, false)) {

                    if (Platform.CanAccessDesktopFolder()) {
                        _startDir = SystemFolders.GetDesktopDirectory();
                    }
                }

                if (_startDir.IsEmpty() ||
                        !File.DirectoryExists(_startDir, false)) {

                    if (Platform.CanAccessDownloadsFolder()) {
                        _startDir = SystemFolders.GetDownloadsDirectory();
                    }
                }

                if (_startDir.IsEmpty() ||
                        !File.DirectoryExists(_startDir, false)) {

                    if (Platform.CanAccessPicturesFolder()) {
                        _startDir = SystemFolders.GetUserPhotosDirectory();
                    }
                }
            }

            if (_startDir == null) {
                _startDir = "";
            }

            string curDir = "";

            int isCur = -1;

            if (_dirButton != null) {
                if (isCur >= 0) {
                    int len = curDir.Length;

                    if (len < _startDir.Length) {
                        _dirButton.SetText(_startDir.Substring(len + 1));
                    } else {
                        _dirButton.SetText("");
                    }
                } else if(_rootDir.HasContent()) {
                    int rootDirLen = _rootDir.Length;

                    if (_startDir.Length >= rootDirLen &&
                        _startDir.Substring(0, rootDirLen).Is(_rootDir.Substring(0, rootDirLen)))
                    {
                        if (rootDirLen < _startDir.Length) {
                            _dirButton.SetText(_startDir.Substring(rootDirLen + 1));
                        } else {
                            _dirButton.SetText("");
                        }
                    } else {
                        Log.Error("Root dir is not in the start dir");
                        Log.InfoShort("    Root dir:  < [" + _rootDir + " ]>");
                        Log.InfoShort("    Start dir: < [" + _startDir + " ]>");

                        _dirButton.SetText(_startDir);
                    }
                } else {
                    _dirButton.SetText(_startDir);
                }
            }

            _files.Clear();
            _numFiles = 0;

            // The parent entry is requested so that ".." can be offered as the "( Up )" row.
            var dir = new DirList();
            dir.IncludeParentDirectory(true);
            _curFile = 0;

            if (!dir.OpenDir(_startDir, null, true)) {
                Log.Error("Could not open directory");
                return;
            }
            
            if (dir.PrepareToGetFilenamesInDir()) {
                string filename = dir.GetNextFilenameInDir();
                string fn;

                // Reading stops at the first null or empty name.
                while (filename != null && filename.HasContent()) {
                    bool add = true;
                    sbyte isDir = 0;

                    fn = dir.GetFilenameWithPath(filename);

                    // A folder whose name ends in ".app" (any letter case) is kept as a file row
                    // with IsDir 0.
                    if (File.DirectoryExists(fn, false) &&
                        !(fn.Length >= 4 &&
                          fn.Substring(fn.Length - 4).Equals(".app", StringComparison.OrdinalIgnoreCase))) {
                        // Normal directory
                        isDir = 1;

                        // ".." is marked 2 and is dropped when the current folder is the root, so
                        // navigation cannot go above it.
                        if (filename.Is("..")) {
                            isDir = 2;

                            if (_startDir.Is(_rootDir)) {
                                add = false;
                            }
                        }
                    }

                    // At a file system root with no root folder set, ".." is also dropped.
                    if (_startDir.Is("\\") || _startDir.Is("/")) {
                        if (_rootDir.IsEmpty() && filename.Is("..")) {
                            add = false;
                        }
                    }

                    if (!_showHiddenFiles && !filename.Is("..") &&
                            filename.HasContent() && filename[0] == '.') {
                        add = false;
                    }

                    // A file must end in "." plus one of the extensions, compared without regard
                    // to case. With "png", "a.PNG" matches but "apng" does not, because the
                    // character before the extension must be '.'. Setting i to the length ends the
                    // loop at the first match.
                    if (add && isDir == 0) {
                        if (_extStrs != null && _extStrs.Length > 0) {
                            add = false;

                            for (int i = 0; i < _extStrs.Length; i++) {
                                int extLen = _extStrs[i].Length;

                                if (extLen > 0) {
                                    int sfLen = filename.Length;

                                    if (sfLen >= extLen + 1 &&
                                        sfLen <= MAX_FILENAME_LEN &&
                                        filename[sfLen - extLen - 1] == '.' &&
                                        filename.Substring(sfLen - extLen).Equals(_extStrs[i], StringComparison.OrdinalIgnoreCase)) {
                                        add = true;
                                        i = _extStrs.Length;
                                    }
                                }
                            }
                        } else {
                            add = true;
                        }
                    }

                    if (isDir != 0 && !_allowDirAccess) {
                        add = false;
                    }

                    // File names starting with '.' are dropped here even when hidden names pass
                    // the earlier check; only folders can get through that check.
                    if (add && isDir == 0 && filename[0] == '.') {
                        // don't show the '.' and '..' file.

                        add = false;
                    }

                    if (add && isDir == 0 && _wantDirOnly) {
                        add = false;
                    }

                    if (add == true) {
                        _files.Add(new GfFileEntry {
                            IsDir = isDir,
                            Str = new TextContainer(filename)
                        });

                        _curFile++;
                    }

                    filename = dir.GetNextFilenameInDir();
                }

                // _numFiles is the number of added entries, so it matches _files.Count.
                _numFiles = _curFile;
            }

            dir.CleanupAfterGettingFilenamesInDir();
            dir.CloseDir();

            dir.IncludeParentDirectory(false);
            _curFile = -1;

            // Rows are ordered by IsDir from high to low, which puts ".." (2) first, then folders
            // (1), then files (0). Each group is ordered by name with the default string comparer.
            if (_numFiles > 0 && _files.Count > 0) {
                // Sort Directories first
                _files = _files.OrderByDescending(x => x.IsDir)
                               .ThenBy(x => x.Str.GetTextOrNull()).ToList();
            }

            // Set how many strings for the file panel
            _filesButton.PanelSetTextsCallback(_numFiles, _numFilesPerPage, FilesFillCB);
            // After a new listing no row is selected; PanelAllowNoPos in Start permits position
            // -1.
            _filesButton.PanelSetPos(-1, 0, 0);

            UpdateFilesPanel();

            // _curFile is -1 at this point, so OK is disabled unless dir-only mode keeps it
            // enabled.
            UpdateEditButtons();
        }

        /// <summary>
        /// Colours every row: isDir 2 is folded to 1 so ".." uses the folder colour. The edit
        /// palette is used while edit mode is on.
        /// </summary>
        private void UpdateFilesPanel() {
            if (_useColours) {
                ColourRGBA[] fileColour = new ColourRGBA[2]
                 { new ColourRGBA(FILE_COLOUR, 1.0f),
                   new ColourRGBA(DIR_COLOUR, 1.0f) };

                ColourRGBA[] editFileColour = new ColourRGBA[2]
                 { new ColourRGBA(FILE_COLOUR_B, 1.0f),
                   new ColourRGBA(DIR_COLOUR_B, 1.0f) };

                for (int i = 0; i < _numFiles; i++) {
                    sbyte isDir = 0;

                    if (_files[i].IsDir != 0) {
                        isDir = 1;
                    }

                    if (_editModeOn) {
                        _filesButton.PanelSetEntryColour(i, editFileColour[isDir]);
                    } else {
                        _filesButton.PanelSetEntryColour(i, fileColour[isDir]);
                    }
                }
            }
        }

        /// <summary>
        /// Outside edit mode this only sets whether OK is enabled. In edit mode it counts the
        /// selected files, folders and ".." rows, and enables each edit button by the rules below.
        /// </summary>
        private void UpdateEditButtons() {
            if (!_editModeOn) {
                bool enableOk = true;

                if (_files == null || _curFile < 0 || _curFile >= _numFiles) {
                    enableOk = false;
                }

                // OK is changed here only when both OK and Cancel exist.
                if (_okButton != null && _cancelButton != null) {
                    _okButton.Enable(enableOk);
                }

                if (_wantDirOnly && _okButton != null) {
                    // Always enabled
                    _okButton.Enable();
                }

                return;
            }

            if (!_useEditButtons || _editButton == null || _filesButton == null ||
                    _files == null) {

                return;
            }

            int filesSelected = 0;
            int dirsSelected = 0;
            bool upOneDirSelected = false;

            int num = _filesButton.PanelGetNumSelectedItems();

            for (int i = 0; i < num; i++) {
                int item = _filesButton.PanelGetNthSelectedItemNum(i);

                if (item >= 0 && item < _numFiles) {
                    GfFileEntry entry = (GfFileEntry)_files[item];

                    if (entry.IsDir == 2) {
                        upOneDirSelected = true;
                    } else if (entry.IsDir == 1) {
                        dirsSelected++;
                    } else {
                        filesSelected++;
                    }
                }
            }

            _editButton.Enable();

            // Move and Copy need at least one file and no folder or ".." in the selection.
            if (_editButtons[EbCut] != null) {
                _editButtons[EbCut].Enable(!upOneDirSelected && dirsSelected == 0 && filesSelected >= 1);
            }

            if (_editButtons[EbCopy] != null) {
                _editButtons[EbCopy].Enable(!upOneDirSelected && dirsSelected == 0 && filesSelected >= 1);
            }

            // Paste needs the source folder entry plus at least one item: a count of 2 or more.
            if (_editButtons[EbPaste] != null) {
                _editButtons[EbPaste].Enable(_clipboard.Count >= 2 && _clipboardSet != 0);
            }

            // Delete allows exactly one folder alone, or one or more files alone. Two folders, or
            // a folder mixed with files, keep it disabled.
            if (_editButtons[EbDelete] != null) {
                _editButtons[EbDelete].Enable(!upOneDirSelected &&
                                              ((dirsSelected == 1 && filesSelected == 0) ||
                                              (dirsSelected == 0 && filesSelected >= 1)));
            }

            // Rename needs exactly one file or exactly one folder.
            if (_editButtons[EbRename] != null) {
                _editButtons[EbRename].Enable(!upOneDirSelected && (
                                              (dirsSelected == 1 && filesSelected == 0) ||
                                              (filesSelected == 1 && dirsSelected == 0)));
            }

            if (_editButtons[EbNewDir] != null) {
                _editButtons[EbNewDir].Enable();
            }
        }

        private TextContainer DriveFillCB(int num, Button button) {
            if (button == null) {
                Log.Error("No button");
                return new TextContainer("XX1");
            }

            return DriveFillCB(num);
        }

        /// <summary>
        /// Text for drives panel row num: special indexes give folder names. Other indexes below
        /// MAX_DRIVES return the stored _drivesStrs entry, and all others return "?".
        /// </summary>
        public TextContainer DriveFillCB(int num) {
            if (Platform.CanAccessDesktopFolder() && num == _driveDesktop) {
                return new TextContainer("Desktop");
            }

            if (Platform.CanAccessDocumentsFolder() && num == _driveDocuments) {
                return new TextContainer("Documents");
            }

            if (Platform.CanAccessDownloadsFolder() && num == _driveDownloads) {
                return new TextContainer("Downloads");
            }

            if (num == _drivePictures) {
                return new TextContainer("Photos");
            }

            if (num < 0 || num >= MAX_DRIVES) {
                return new TextContainer("?");
            }

            return _drivesStrs[num];
        }

        private TextContainer FilesFillCB(int num, Button button) {
            if (button == null) {
                Log.Error("No button");
                return new TextContainer("XX1");
            }

            return FilesFillCB(num);
        }

        /// <summary>
        /// Text for files panel row num. An index out of range gives empty text. ".." shows "( Up
        /// )", or "( UP )" without colours. Without colours folders are shown in parentheses, and
        /// with colours only their colour marks them.
        /// </summary>
        public TextContainer FilesFillCB(int num) {
            if (_files == null || num < 0 || num >= _numFiles) {
                return new TextContainer("");
            }

            if (_files[num].IsDir == 2) {
                if (_useColours) {
                    return new TextContainer("( Up )");
                }

                return new TextContainer("( UP )");
            }

            if (_files[num].IsDir != 0) {
                if (_useColours) {
                    return _files[num].Str;
                }

                return new TextContainer("( " + _files[num].Str.ToString() + ")");
            }

            return _files[num].Str;
        }

        public bool SetFilesPanelPosToStringIfExists(string str) {
            if (_filesButton == null) {
                return false;
            }

            return _filesButton.PanelSetPosToString(str);
        }

        /// <summary>
        /// Registered only when window-wide key capture is on. It gets this object from the
        /// window's context and forwards the key.
        /// </summary>
        private bool WindowKeyDownCB(Key key, Engine.GUI.Window windowp) {
            if (windowp == null) {
                Log.Error("No window");
                return false;
            }

            GetFile data = (GetFile)windowp.GetContext(true);

            if (data == null) {
                Log.Error("No window data");
                return false;
            }

            return data.WindowKeyDownCB(key);
        }

        /// <summary>
        /// Keys are forwarded only when the window has no active button. Then the files button is
        /// activated and handles the key.
        /// </summary>
        public bool WindowKeyDownCB(Key key) {
            if (_window == null || _filesButton == null) {
                return false;
            }

            Button bs = _window.GetActiveButton(false);

            if (bs != null) {
                return false;
            }

            if (bs != _filesButton) {
                _filesButton.Activate();
            }

            return _filesButton.HandleKeyDown(key);
        }

        private void DriveCB(int sel, Button button) {
            if (button == null) {
                Log.Error("No button");
                return;
            }

            DriveCB(sel);
        }

        /// <summary>
        /// The sel argument is not used; the choice is read from the drives panel position. Special
        /// rows change _startDir. Any other row keeps the current folder but still lists it again.
        /// The depth resets to 0 after the listing.
        /// </summary>
        public void DriveCB(int sel) {
            if (_drivesButton == null) {
                return;
            }

            int sel2 = _drivesButton.PanelGetPos();

            if (sel2 < 0 || sel2 >= _numDrives) {
                return;
            }

            if (sel2 == _drivePictures) {
                _startDir = SystemFolders.GetUserPhotosDirectory();
            } else if (Platform.CanAccessDownloadsFolder() && sel2 == _driveDownloads) {
                _startDir = SystemFolders.GetDownloadsDirectory();
            } else if (Platform.CanAccessDesktopFolder() && sel2 == _driveDesktop) {
                _startDir = SystemFolders.GetDesktopDirectory();
            } else if (Platform.CanAccessDocumentsFolder() && sel2 == _driveDocuments) {
                _startDir = SystemFolders.GetDocumentsDirectory();
            }

            UpdateFiles();

            /* Reset the dir depth */
            _dirDepth = 0;

            if (_newDirOrDriveSelFunc != null) {
                _newDirOrDriveSelFunc(DirOrDriveResult.DriveChosen, _userData);
            }
        }

        private void FilesCB(int sel, sbyte fromMousePress, Button button) {
            if (button == null) {
                Log.Error("No button");
                return;
            }

            FilesCB(sel, fromMousePress);
        }

        /// <summary>
        /// In double-click mode only a panel value of 1 opens or accepts the row, and any other
        /// value just selects it. Without double-click mode every callback opens or accepts.
        /// </summary>
        public void FilesCB(int sel, sbyte fromMousePress) {
            if (_useDoubleClick) {
                if (sel == 1) {
                    DoDirOrFileSelect(true, fromMousePress);
                } else {
                    DoDirOrFileSelect(false, fromMousePress);
                }
            } else {
                DoDirOrFileSelect(true, fromMousePress);
            }
        }

        private bool FilesKeyDownCB(Key key, Button button) {
            if (button == null) {
                Log.Error("No button");
                return false;
            }

            return FilesKeyDownCB(key);
        }

        public bool FilesKeyDownCB(Key key) {
            return false;
        }

        /// <summary>
        /// Central click handling. With processFile false, a file finishes with Selected and a
        /// folder raises DirSelected. With true, a folder is entered (or left for "..") and a file
        /// is accepted. In edit mode, clicks only update the edit buttons.
        /// </summary>
        private void DoDirOrFileSelect(bool processFile, sbyte fromMousePress) {
            if (_filesButton == null) {
                return;
            }

            if (_editModeOn) {
                UpdateEditButtons();
                return;
            }

            // OK is disabled on each click until a file is accepted below; dir-only mode keeps it
            // enabled.
            if (_wantDirOnly) {
                if (_okButton != null) {
                    _okButton.Enable();
                }
            } else {
                if (_okButton != null) {
                    _okButton.Disable();
                }
            }

            // Every click asks Tick to refresh the preview.
            _updatePreview = 1;

            int sel = _filesButton.PanelGetPos();

            if (sel < 0) {
                return;
            }

            if (_files == null || sel < 0 || sel >= _numFiles) {
                return;
            }

            if (!processFile) {
                if (_files[sel].IsDir == 0) {
                    _curFile = sel;
                    UpdateEditButtons();
                    Finish(Result.Selected);
                    return;
                } else {
                    if (_newDirOrDriveSelFunc != null) {
                        _newDirOrDriveSelFunc(DirOrDriveResult.DirSelected, _userData);
                    }
                    return;
                }
            }

            // Saved so the previous folder can be restored if the new path turns out not to exist.
            string dir = _startDir;

            if (_files[sel].IsDir != 0) {
                sbyte result = 0;

                // MoveUpADir lists the folder itself, so result becomes non-zero and the listing
                // below is skipped.
                if (_files[sel].IsDir == 2) { // Go up a directory
                    if (MoveUpADir()) {
                        result = 1;
                    } else {
                        result = -1;
                    }
                } else {
                    // A "/" is added unless the path already ends in a divider: "/data" and "a"
                    // give "/data/a", while "C:\" and "a" give "C:\a".
                    int lenS = _startDir.Length;

                    if (lenS > 0 && !_startDir[lenS - 1].IsPathDivider()) {
                        _startDir += "/";
                    }

                    _startDir += _files[sel].Str.ToString();
                }

                if (_startDir.Length < 1 || !File.DirectoryExists(_startDir)) {
                    _startDir = dir;
                    return;
                }

                // The clicked row is stored for the current depth before going deeper. At depth 0
                // with row 3, _panelPosAtDepth[0] becomes 3 and the depth becomes 1.
                if (result == 0) {
                    if (_dirDepth < MAX_SAVE_DEPTHS) {
                        _panelPosAtDepth[_dirDepth] = sel;
                    }

                    _dirDepth++;
                    UpdateFiles();
                    if (_newDirOrDriveSelFunc != null) {
                        _newDirOrDriveSelFunc(DirOrDriveResult.DirChosen, _userData);
                    }
                    return;
                }
            } else { // A file
                // For a file, OK is enabled. A mouse press value of 2 finishes with Ok; otherwise
                // the file-selected callback gets the full path. Without an OK button the choice
                // finishes at once.
                _curFile = sel;

                UpdateEditButtons();

                if (_okButton != null) {
                    /* Make the okay button available */
                    _okButton.Enable();

                    if (processFile && fromMousePress == 2) {
                        Finish(Result.Ok);
                    } else if (_fileSelFunc != null) {
                        _fileSelFunc(GetFilename(), _userData);
                    }
                } else {
                    Finish(Result.Ok);
                }
            }
        }

        /// <summary>
        /// Goes up one folder. Returns false after snapping to the root: root "/data" (5
        /// characters) and start "/data/" (6 characters) give "/data". Returns true after removing
        /// the last part: "/data/a/b" gives "/data/a". With an empty root, "/" snaps to "".
        /// </summary>
        public bool MoveUpADir() {
            int lenS = _startDir.Length;
            int lenR = _rootDir.Length;

            if (lenS <= lenR + 1) {
                _startDir = _rootDir;
                _dirDepth = 0;
                UpdateFiles();

                if (_newDirOrDriveSelFunc != null) {
                    _newDirOrDriveSelFunc(DirOrDriveResult.DirChosen, _userData);
                }

                return false;
            }

            int num = 0;
            int last = -1;

            // Finds the last divider. The part after it is removed below.
            for (int i = 0; i < lenS; i++) {
                if (_startDir[i].IsPathDivider()) {
                    last = i;
                    num++;
                }
            }

            if (num <= 0) {
                _startDir = _rootDir;
                _dirDepth = 0;
                UpdateFiles();

                if (_newDirOrDriveSelFunc != null) {
                    _newDirOrDriveSelFunc(DirOrDriveResult.DirChosen, _userData);
                }

                return false;
            }

            _startDir = _startDir.Substring(0, last);

            // "C:\x" would become "C:", so the backslash is added back to keep the drive root
            // "C:\".
            if (_startDir.Length == 2 && _startDir[1] == ':') {
                _startDir += ("\\");
            }

            // The saved row for the new depth is selected again through DoDirOrFileSelect(false,
            // 0), which raises DirSelected for a folder. A negative depth is clamped to 0 and
            // selects nothing.
            _dirDepth--;
            int newSel = -1;

            if (_dirDepth >= 0) {
                if (_dirDepth < MAX_SAVE_DEPTHS) {
                    newSel = _panelPosAtDepth[_dirDepth];
                }
            } else {
                _dirDepth = 0;
            }

            UpdateFiles();

            if (newSel >= 0 && newSel < _numFiles &&
                    _files[newSel].IsDir != 0 && _filesButton != null) {

                _filesButton.PanelSetPos(newSel, 0, 0);
                _filesButton.PanelCenterToPosIfPossible();
                DoDirOrFileSelect(false, 0);
            } else {
                if (_newDirOrDriveSelFunc != null) {
                    _newDirOrDriveSelFunc(DirOrDriveResult.DirChosen, _userData);
                }
            }

            UpdateEditButtons();

            return true;
        }

        /// <summary>
        /// Both buttons need a CallbackInfo with a button; otherwise an internal error is logged
        /// and no result is sent.
        /// </summary>
        private void OkCB(MWin mwinP, Button.CallbackInfo ci) {
            if (ci == null || ci.Button == null) {
                Log.ErrorInternalError();
                return;
            }

            Finish(Result.Ok);
        }

        private void CancelCB(MWin mwinP, Button.CallbackInfo ci) {
            if (ci == null || ci.Button == null) {
                Log.ErrorInternalError();
                return;
            }

            Finish(Result.Cancel);
        }

        /// <summary>
        /// Finish only notifies the finish callback; it neither hides nor stops the chooser, so the
        /// caller must do that.
        /// </summary>
        public void Finish(Result result) {
            RestoreCurrentDirectory();

            if (_retFunc != null) {
                _retFunc(result, _userData);
            }
        }

        public void RestoreCurrentDirectory() {
        }

        /// <summary>
        /// Returns folder + "/" + name for the accepted file, for example "/data" and "a.png" give
        /// "/data/a.png", or "" if none. In dir-only mode, with no accepted entry, it takes the
        /// panel position and stores it in _curFile, or returns the current folder.
        /// </summary>
        public string GetFilename() {

            if (_wantDirOnly) {
                if (_files == null || _curFile < 0 || _curFile >= _numFiles) {
                    if (_files != null && _filesButton != null &&
                            _filesButton.PanelGetPos() >= 0 &&
                            _filesButton.PanelGetPos() < _numFiles) {

                        _curFile = _filesButton.PanelGetPos();
                    } else {
                        return GetLastDir();
                    }
                }
            } else {
                if (_files == null || _curFile < 0 || _curFile >= _numFiles) {
                    return "";
                }
            }

            return _startDir + "/" + _files[_curFile].Str;
        }

        /// <summary>
        /// Returns the name only, and "" in dir-only mode or when no file was accepted.
        /// </summary>
        public string GetFilenameNoPath() {
            if (_wantDirOnly) {
                return "";
            }

            if (_files == null || _curFile < 0 || _curFile >= _numFiles) {
                return "";
            }

            return _files[_curFile].Str.GetTextOrNull();
        }

        public string GetLastDir() {
            return _startDir;
        }

        /// <summary>
        /// Returns the current folder when an entry is chosen and "" otherwise. Dir-only mode falls
        /// back like GetFilename and may also update _curFile.
        /// </summary>
        public string GetFilenamesPath() {
            if (_wantDirOnly) {
                if (_files == null || _curFile < 0 || _curFile >= _numFiles) {
                    if (_files != null && _filesButton != null &&
                            _filesButton.PanelGetPos() >= 0 &&
                            _filesButton.PanelGetPos() < _numFiles) {
                        _curFile = _filesButton.PanelGetPos();
                    } else {
                        return GetLastDir();
                    }
                }
            } else {
                if (_files == null || _curFile < 0 || _curFile >= _numFiles) {
                    return "";
                }
            }

            return _startDir;
        }

        public int GetNumFiles() {
            if (_files == null) {
                Log.ErrorNotSetup();
                return 0;
            }

            return _numFiles;
        }

        /// <summary>
        /// Gives the row's name and IsDir. On a bad index it returns null with isDir 0.
        /// </summary>
        public string GetFileEntry(int num, out sbyte isDir) {
            isDir = 0;

            if (_files == null) {
                Log.ErrorNotSetup();
                return null;
            }

            if (num < 0 || num >= _numFiles) {
                Log.Error("Invalid num  [" + num + " ]");
                return null;
            }

            isDir = _files[num].IsDir;

            return _files[num].Str.GetTextOrNull();
        }

        public string GetFileEntryWithPath(int num, out sbyte isDir) {
            isDir = 0;

            if (_files == null) {
                Log.ErrorNotSetup();
                return null;
            }

            if (num < 0 || num >= _numFiles) {
                Log.Error("Invalid num  [" + num + " ]");
                return null;
            }

            isDir = _files[num].IsDir;

            return _startDir + "/" + _files[num].Str.ToString();
        }

        /// <summary>
        /// ".." counts as a folder here.
        /// </summary>
        public int GetNumDirs() {
            if (_files == null) {
                Log.ErrorNotSetup();
                return 0;
            }

            int numDirs = 0;

            for (int i = 0; i < _numFiles; i++) {
                if (_files[i].IsDir != 0) {
                    numDirs++;
                }
            }

            return numDirs;
        }

        /// <summary>
        /// Returns the num-th folder in list order. Since ".." sorts first, it is index 0 whenever
        /// it is listed.
        /// </summary>
        public string GetDirEntry(int num) {
            if (_files == null) {
                Log.ErrorNotSetup();
                return null;
            }

            int numDirs = 0;

            for (int i = 0; i < _numFiles; i++) {
                if (_files[i].IsDir != 0) {
                    if (num == numDirs) {
                        return _files[i].Str.GetTextOrNull();
                    }

                    numDirs++;
                }
            }

            Log.Error("No directory for entry:  [" + num + " ]");

            return null;
        }

        private void EditCB(MWin mwinP, Button.CallbackInfo ci, int userData_1, int userData_2) {
            if (ci == null || ci.Button == null) {
                Log.ErrorInternalError();
                return;
            }

            EditCB();
        }

        /// <summary>
        /// Switches edit mode and hides OK and Cancel while it is on. Entering saves the Edit
        /// button area, shows "Done", turns on multi-select and keeps the current row. Leaving
        /// restores the area, shows "Edit", returns to single select and clears the position.
        /// </summary>
        public void EditCB() {
            if (_editButton == null || _window == null || _filesButton == null) {
                return;
            }

            _editModeOn = !_editModeOn;

            if (_okButton != null) {
                _okButton.Show(!_editModeOn);
            }

            if (_cancelButton != null) {
                _cancelButton.Show(!_editModeOn);
            }

            if (_editModeOn) {
                _editButtonArea.CopyFrom(_editButton._origArea);

                _editButton.SetText("Done");

                int sel = _filesButton.PanelGetPos();
                _filesButton.PanelAllowMultisel(true, true);

                _filesButton.PanelSetPos(sel, 0, 0);
                UpdateFilesPanel();
            } else {
                if (_editButtonArea.W > 0.0f) {
                    _editButton.SetOrigArea(_editButtonArea);
                }

                _editButtonArea = new Dimension(0.0f, 0.0f, 0.0f, 0.0f);

                _editButton.SetText("Edit");
                _filesButton.PanelAllowMultisel(false, false);

                _filesButton.PanelAllowNoPos();
                _filesButton.PanelSetPos(-1, 0, 0);
                UpdateFilesPanel();
            }

            // The loop runs NumEditButtons + 1 times. Every pass removes an existing edit button.
            // In edit mode, passes 0 to 5 add the edit buttons, and the last pass moves the Edit
            // button itself into the slot after them.
            for (int i = 0; i <= NumEditButtons; i++) {
                if (i < NumEditButtons && _editButtons[i] != null) {
                    if (_window != null) {
                        _window.GetFirstGroup().RemoveButton(_editButtons[i]);
                    }

                    _editButtons[i] = null;
                }

                if (_editModeOn) {
                    float x = _editButtonArea.X;
                    float y = _editButtonArea.Y;
                    float w = _editButtonArea.W;
                    float h = _editButtonArea.H;

                    sbyte orient;

                    // orient is 1 for a tablet in portrait, 2 for other devices in portrait, and 0
                    // for landscape.
                    if (_mainProgram.IsOrientationPortraitOrPortraitUpsideDown()) {
                        if (Platform.IsTablet()) {
                            orient = 1;
                        } else {
                            orient = 2;
                        }
                    } else {
                        orient = 0;
                    }

                    if (orient == 1) {
                        const float xgap = 10.0f;
                        // Portrait tablet: one row around x 320. With width 80, i 0 gives 320 -
                        // 3.5×90 + 10 = 15 and i 6 gives 320 + 2.5×90 + 10 = 555.
                        x = 320 + (((float)i) - ((float)NumEditButtons) / 2.0f - 0.5f) *
                            (_editButtonArea.W + xgap) + xgap;
                    } else if (orient == 2) {
                        const float xgap = 10.0f;
                        const float ygap = 5.0f;

                        // Other portrait devices: two rows. Buttons 0 to 3 use three quarters of
                        // the width; with window width 400 and button width 80, i 0 gives 200 -
                        // 2×70 + 10 = 70. The rest keep full width one row lower; i 4 gives 200 -
                        // 1.5×90 + 10 = 75.
                        if (i < 4) {
                            w *= 0.75f;
                            x = (_mwin._window.VirtualSize.W / 2f) +
                                ((float)i - 2f) * (w + xgap) + xgap;
                        } else {
                            x = (_mwin._window.VirtualSize.W / 2f) + ((float)i - 4 - ((float)NumEditButtons) / 4.0f) *
                                (_editButtonArea.W + xgap) + xgap;
                            y += _editButtonArea.H + ygap;
                        }
                    } else {
                        // Landscape: one column, X unchanged. With window height 600 and button
                        // height 40, i 0 gives 300 - 3.5×50 + 10 = 135.
                        const float ygap = 10.0f;
                        y = _mwin._window.VirtualSize.H / 2f +
                            ((float)i - ((float)NumEditButtons) / 2.0f - 0.5f) *
                            (_editButtonArea.H + ygap) + ygap;
                    }

                    // New buttons copy the Edit button's background, font and text colour. The
                    // callback data i comes back as buttonNum in EditButtonsCB.
                    if (i < NumEditButtons && _window != null) {
                        _editButtons[i] = _window.GetFirstGroup().AddButton(
                                    gfEditButtonIds[i],
                                    Button.ButtonType.PushButton,
                                    _editButton._backTexButId,
                                    gfEditButtonTexts[i],
                                    x,
                                    y,
                                    w, h);

                        _editButtons[i].SetCallback(EditButtonsCB, i, 0);
                        _editButtons[i].SetFont(_editButton._fontId);
                        _editButtons[i].SetTextColour(_editButton._textColour);
                    } else {
                        _editButton.SetOrigPos(x, y, w, h);
                    }
                }
            }

            if (_editModeOn) {
                UpdateButtonsTextScaleAndUserData();
            }

            if (_editModeChangedFunc != null) {
                _editModeChangedFunc(_editModeOn, _userData);
            }

            UpdateEditButtons();
        }

        private void EditButtonsCB(MWin mwinP, Button.CallbackInfo ci, int buttonNum, int unused) {
            if (ci == null || ci.Button == null) {
                Log.ErrorInternalError();
                return;
            }

            EditButtonsCB(buttonNum);
        }

        /// <summary>
        /// Move passes false and Copy passes true to CutOrCopyCB; any other number is ignored.
        /// </summary>
        public void EditButtonsCB(int buttonNum) {
            switch (buttonNum) {
            case EbCut:
                CutOrCopyCB(false);
                break;
            case EbCopy:
                CutOrCopyCB(true);
                break;
            case EbPaste:
                PasteCB();
                break;
            case EbDelete:
                DeleteCB();
                break;
            case EbRename:
                RenameCB();
                break;
            case EbNewDir:
                NewDirCB();
                break;
            default:
                break;
            }
        }

        /// <summary>
        /// Rebuilds the clipboard from the selection, with the source folder first, and marks it as
        /// copy (1) or move (2) only if at least one row was added. It then leaves edit mode and
        /// shows instructions, or a short notice once a paste has been done.
        /// </summary>
        private void CutOrCopyCB(bool copy) {
            _clipboard.Clear();
            _clipboardSet = 0;

            if (_filesButton == null || _files == null) {
                return;
            }

            int num = _filesButton.PanelGetNumSelectedItems();

            if (num < 1) {
                return;
            }

            GfFileEntry entry = new GfFileEntry();
            entry.Str = new TextContainer(_startDir);
            entry.IsDir = (sbyte)-1; // Source directory entry

            _clipboard.Add(entry);

            for (int i = 0; i < num; i++) {
                int item = _filesButton.PanelGetNthSelectedItemNum(i);

                if (item >= 0 && item < _numFiles) {
                    _clipboard.Add(_files[item]);
                }
            }

            if (_clipboard.Count >= 2) {
                if (copy) {
                    _clipboardSet = 1;
                } else {
                    _clipboardSet = 2;
                }
            }

            UpdateEditButtons();

            // EditCB switches edit mode, so this call turns it off.
            if (_editModeOn) {
                EditCB();
            }

            if (_clipboardSet != 0) {
                if (!_pasteDone) {
                    if (_clipboardSet == 1) {

                        _mwin.PopupMessage(
                            "Files copied.\n\n" +
                            "Change to a different folder, then select \"Edit\" & \"Paste\" to copy the files.");

                    } else {
                        _mwin.PopupMessage(
                            "Change to a different folder, then select \"Edit\" & \"Paste\" to move the files.");
                    }
                } else {
                    if (_clipboardSet == 1) {
                        _mwin.PopupNoticeForTime("Files copied.", 1.0);
                    } else {
                        _mwin.PopupNoticeForTime("Files ready to be moved.", 1.0);
                    }
                }
            }
        }

        /// <summary>
        /// Works in two passes. Pass 0 checks every item: no folders, every source exists, no name
        /// clash in the target. Any failure stops before anything changes. Pass 1 copies or moves
        /// each file and counts the failures.
        /// </summary>
        private void PasteCB() {
            if (_mwin == null) {
                Log.Error("No mwin");
                return;
            }

            if (_clipboardSet == 0 || _clipboard.Count < 2) {
                _mwin.PopupNoticeForTime("Nothing to paste", 2.0);

                _clipboardSet = 0;
                _clipboard.Clear();
                UpdateEditButtons();
                return;
            }

            GfFileEntry entry = (GfFileEntry)_clipboard[0];

            // Pasting into the source folder is refused, and the clipboard is kept for another
            // try.
            if (entry.Str.Is(_startDir)) {
                _mwin.PopupNoticeForTime("Choose a different folder first.", 2.0);

                return;
            }

            string oldFilename;

            string newFilename;

            int numErrors = 0;
            for (int i = 0; i < 2; i++) {
                if (i == 1) {
                    if (_clipboardSet == 1) {
                        _mwin.PopupNoticeShowItAndRemoveIt(null, "Copying file(s)...");
                    } else {
                        _mwin.PopupNoticeShowItAndRemoveIt(null, "Moving file(s)...");
                    }
                }

                for (int j = 1; j < _clipboard.Count; j++) {
                    GfFileEntry entry2 = (GfFileEntry)_clipboard[j];

                    if (entry2 == null) {
                        continue;
                    }

                    if (entry2.IsDir != 0) {
                        if (i == 0) {
                            _mwin.PopupNoticeForTime(Languages.LSE("Common_Error", "Error"), "Cannot copy or move directories", 2.0);
                            oldFilename = null;
                            newFilename = null;
                            return;
                        }
                    } else {
                        // The source path is the clipboard's folder + "/" + name, and the target
                        // is the current folder + "/" + name.
                        oldFilename = entry.Str.ToString() + "/" + entry2.Str.ToString();
                        newFilename = _startDir + "/" + entry2.Str.ToString();

                        if (i == 0) {
                            if (!File.Exists(oldFilename)) {
                                _mwin.PopupNoticeForTime(Languages.LSE("Common_Error", "Error"), "Files do not exist anymore", 2.0);
                                oldFilename = null;
                                newFilename = null;
                                return;
                            }

                            if (File.Exists(newFilename)) {
                                _mwin.PopupNoticeForTime(Languages.LSE("Common_Error", "Error"), "A file with the same name already exists.", 2.0);
                                oldFilename = null;
                                newFilename = null;
                                return;
                            }
                        } else {
                            // The callback runs for every file, whether or not the copy or move
                            // succeeded.
                            if (_clipboardSet == 1) {
                                if (File.CopyFile(oldFilename, newFilename, true) == false) {
                                    numErrors++;
                                }

                                if (_moveOrCopyFunc != null) {
                                    _moveOrCopyFunc(false, oldFilename, newFilename);
                                }
                            } else if (_clipboardSet == 2) {
                                if (File.MoveFile(oldFilename, newFilename) == false) {
                                    numErrors++;
                                }

                                if (_moveOrCopyFunc != null) {
                                    _moveOrCopyFunc(true, oldFilename, newFilename);
                                }
                            }
                        }
                    }
                }
            }

            oldFilename = null;
            newFilename = null;

            // After a paste the clipboard is cleared, edit mode is left and the folder is listed
            // again. The error notice comes last so it shows over the new listing.
            _clipboardSet = 0;
            _clipboard.Clear();

            if (_editModeOn) {
                EditCB();
            }

            _pasteDone = true;
            UpdateFiles();

            if (numErrors != 0) {
                _mwin.PopupNoticeForTime(Languages.LSE("Common_Error", "Error"), "Some problems occurred during the paste.", 2.0);
            }
        }

        /// <summary>
        /// Runs after the folder delete prompt and deletes the first selected row; DeleteCB made
        /// sure it is the only one and a folder. The folder is listed again either way, and the
        /// clipboard is cleared only on success.
        /// </summary>
        public void AfterDeleteDirectoryPopupCB(MWin.PopupResult popupResult) {
            if (popupResult != MWin.PopupResult.Ok) {
                return;
            }

            sbyte isDir;

            if (File.DeleteDirectory(GetFileEntryWithPath(
                         _filesButton.PanelGetNthSelectedItemNum(0),
                         out isDir)) == false)
            {

                UpdateFiles();
                _mwin.PopupNoticeForTime("Deletion Failed", 2.0);
            } else {
                _clipboardSet = 0;
                _clipboard.Clear();

                UpdateFiles();
            }
        }

        /// <summary>
        /// Runs after the file delete prompt and deletes every selected row. It stops with
        /// "Internal Error (A)" at a row that is not a file. Otherwise it clears the clipboard,
        /// lists the folder again and reports any failures.
        /// </summary>
        public void AfterDeleteFilePopupCB(MWin.PopupResult popupResult) {
            if (popupResult != MWin.PopupResult.Ok) {
                return;
            }

            int num = _filesButton.PanelGetNumSelectedItems();

            if (num < 1) {
                return;
            }

            int errors = 0;

            for (int i = 0; i < num; i++) {
                int item = _filesButton.PanelGetNthSelectedItemNum(i);
                sbyte isDir;

                string filename = GetFileEntryWithPath(item, out isDir);

                if (filename == null || isDir != 0) {
                    _mwin.PopupNoticeForTime("Internal Error (A)", 2.0);
                    return;
                }

                if (File.Delete(filename, true) == false) {
                    errors++;
                }
            }

            _clipboardSet = 0;
            _clipboard.Clear();

            UpdateFiles();

            if (errors > 0) {
                _mwin.PopupNoticeForTime("Some problems occurred during the deletion", 2.0);
            }
        }

        /// <summary>
        /// Checks the selection and opens a yes/no prompt; the deletion happens in the prompt's
        /// callback. A folder must be the only selection and must exist. The first file found opens
        /// the singular or plural prompt and ends the loop.
        /// </summary>
        private void DeleteCB() {
            if (_mwin == null) {
                Log.Error("No mwin");
                return;
            }

            if (_filesButton == null || _files == null) {
                return;
            }

            int num = _filesButton.PanelGetNumSelectedItems();

            if (num < 1) {
                return;
            }

            for (int i = 0; i < num; i++) {
                int item = _filesButton.PanelGetNthSelectedItemNum(i);

                string filename = GetFileEntryWithPath(item, out sbyte isDir);

                // Rejects ".." (2) and the clipboard marker value (-1).
                if (filename == null || isDir >= 2 || isDir < 0) {
                    _mwin.PopupNoticeForTime("Internal Error (A)", 2.0);
                    return;
                }

                if (isDir != 0) {
                    if (!File.DirectoryExists(filename) || num != 1) {
                        _mwin.PopupNoticeForTime("Internal Error (B)", 2.0);
                        return;
                    }

                    _mwin.PopupYesNo(
                            "DELETE FOLDER",
                            "Are you sure you want to delete this folder?\n\nIt must be empty first.",
                            AfterDeleteDirectoryPopupCB);
                } else {
                    if (!File.Exists(filename)) {
                        _mwin.PopupNoticeForTime("Internal Error (C)", 2.0);
                        return;
                    }

                    if (num > 1) {
                        _mwin.PopupYesNo(
                            "DELETE FILES",
                            "Are you sure you want to delete these file?\n\nThis cannot be undone!",
                            AfterDeleteFilePopupCB);
                    } else {
                        _mwin.PopupYesNo(
                            "DELETE FILE",
                            "Are you sure you want to delete this file?\n\nThis cannot be undone!",
                            AfterDeleteFilePopupCB);
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Runs after the rename prompt. It rejects an empty name, a leading '.' and any blocked
        /// character. Then it moves the first selected row to the current folder + "/" + new name,
        /// unless a file or folder with that name already exists.
        /// </summary>
        public void AfterRenamePopupCB(MWin.PopupResult popupResult) {
            if (_mwin == null) {
                Log.Error("No mwin");
                return;
            }

            if (popupResult != MWin.PopupResult.Ok || _newDirName.Value.IsEmpty() ||
                    _newDirName.Value[0] == '.') {
                return;
            }

            int len = _newDirName.Value.Length;

            for (int i = 0; i < len; i++)
            {
                // Each character of the entered name is compared with every character of
                // invalidChars; a single match rejects the whole name.
                string invalidChars = "~`'\"" + '\"' + "{}[]|\\/.|!@#$%^&*()";

                int lenD = invalidChars.Length;

                for (int j = 0; j < lenD; j++) {
                    if (_newDirName.Value[i] == invalidChars[j]) {
                        _mwin.PopupNoticeForTime("Invalid name", 2.0);
                        return;
                    }
                }
            }

            string oldFilename = GetFileEntryWithPath(
                _filesButton.PanelGetNthSelectedItemNum(0),
                out sbyte isDir);

            if (oldFilename == null || oldFilename.IsEmpty() ||
                    isDir < 0 || isDir >= 2) {
                return;
            }

            string newFilename = _startDir;
            newFilename += "/";
            newFilename += (string)_newDirName;

            if (File.Exists(newFilename) || File.DirectoryExists(newFilename)) {
                _mwin.PopupNoticeForTime("File already exists", 2.0);
                return;
            }

            if (File.MoveFile(oldFilename, newFilename) == false) {
                _mwin.PopupNoticeForTime("Rename failed", 2.0);
                return;
            }

            // A rename is reported as a move with the full old and new paths.
            if (_moveOrCopyFunc != null) {
                _moveOrCopyFunc(true, oldFilename, newFilename);
            }

            UpdateFiles();
        }

        /// <summary>
        /// Fills a new holder with the current name of the first selected row and opens a text
        /// prompt. AfterRenamePopupCB handles the result. ".." and invalid rows are ignored.
        /// </summary>
        private void RenameCB() {
            if (_mwin == null) {
                Log.Error("No mwin");
                return;
            }

            _newDirName = new StringHolder(null);

            sbyte isDir = -1;

            string oldFilename = GetFileEntry(
                _filesButton.PanelGetNthSelectedItemNum(0),
                out isDir);

            if (oldFilename == null || oldFilename.IsEmpty() ||
                    isDir < 0 || isDir >= 2) {
                return;
            }

            _newDirName.Value = oldFilename;

            _mwin.PopupGetTextSetTypeKI(Button.TextEditType.String);
            _mwin.PopupGetText(null, "Enter name:", _newDirName,
                               AfterRenamePopupCB);
        }

        /// <summary>
        /// Runs after the new-folder prompt. It checks the name like rename does and creates
        /// current folder + "/" + name if nothing with that name exists, then lists the folder
        /// again.
        /// </summary>
        public void AfterNewDirPopupCB(MWin.PopupResult popupResult) {
            if (_mwin == null) {
                Log.Error("No mwin");
                return;
            }

            if (popupResult != MWin.PopupResult.Ok || _newDirName.Value.IsEmpty() ||
                    _newDirName.Value[0] == '.') {
                return;
            }

            int len = _newDirName.Value.Length;

            for (int i = 0; i < len; i++)
            {
                string invalidChars = "~`'\"" + '\"' + "{}[]|\\/.|!@#$%^&*()";

                int lenD = invalidChars.Length;

                for (int j = 0; j < lenD; j++) {
                    if (_newDirName.Value[i] == invalidChars[j]) {
                        _mwin.PopupNoticeForTime("Invalid folder name", 2.0);
                        return;
                    }
                }
            }

            string dirName = _startDir;
            dirName += "/";
            dirName += (string)_newDirName;

            if (File.Exists(dirName) || File.DirectoryExists(dirName)) {
                _mwin.PopupNoticeForTime("Folder already exists", 2.0);
                return;
            }

            if (!File.CreateDirectory(dirName)) {
                _mwin.PopupNoticeForTime("Creation failed", 2.0);
                return;
            }

            UpdateFiles();
        }

        /// <summary>
        /// Starts from an empty holder, so the prompt opens blank. AfterNewDirPopupCB handles the
        /// result.
        /// </summary>
        private void NewDirCB() {
            if (_mwin == null) {
                Log.Error("No mwin");
                return;
            }

            _newDirName = new StringHolder(null);

            _mwin.PopupGetTextSetTypeKI(Button.TextEditType.String);
            _mwin.PopupGetText(null, "Enter name:", _newDirName,
                               AfterNewDirPopupCB);
        }

        public bool IsOn() {
            return _isOn;
        }

        /// <summary>
        /// Returns false when the chooser is off. In state 1 it clears the preview; for jpg, gif,
        /// bmp, tga or png (any letter case) it shows "Loading", disables the files panel and moves
        /// to 2. In state 2, on the next Tick, the texture is loaded. In state 3 it is attached
        /// with 5-unit borders, or removed if not usable, and the files panel is enabled again.
        /// </summary>
        public bool Tick() {
            if (!_isOn) {
                return false;
            }

            if (_updatePreview != 0) {
                if (_updatePreview == 1) {
                    if (_previewButton != null) {
                        _previewButton.PictureRemoveTextureFromButton();
                    }

                    _previewTex = null;

                    if (_previewButton != null && !_wantDirOnly) {
                        string filename = GetFilename();
                        string ext = null;

                        if (filename.HasContent()) {
                            ext = PathUtilities.GetExtensionFromFilename(
                                    filename, false);
                        }

                        if (ext != null && (ext.Equals("jpg", StringComparison.OrdinalIgnoreCase) ||
                                ext.Equals("gif", StringComparison.OrdinalIgnoreCase) ||
                                ext.Equals("bmp", StringComparison.OrdinalIgnoreCase) ||
                                ext.Equals("tga", StringComparison.OrdinalIgnoreCase) ||
                                ext.Equals("png", StringComparison.OrdinalIgnoreCase))) {

                            _previewButton.PictureRemoveTextureFromButton();
                            _previewButton.SetText("Loading");

                            if (_filesButton != null) {
                                _filesButton.Disable();
                            }

                            _updatePreview = 2;
                        }
                    }
                } else if (_updatePreview == 2) {
                    string imgFile = GetFilename();

                    _previewTex = new Texture(_mainProgram, null, false);

                    // A failed load goes straight back to idle and enables the files panel again.
                    if (_previewTex.Load(imgFile, true, Texture.AlphaType.FromFileOrFull)) {
                        _updatePreview = 3;
                    } else {
                        _previewTex = null;

                        if (_filesButton != null) {
                            _filesButton.Enable();
                        }

                        if (_previewButton != null) {
                            _previewButton.SetText("");
                        }

                        _updatePreview = 0;
                    }
                } else if (_updatePreview == 3) {
                    if (_previewButton != null && _previewTex != null && _previewTex.IsOk()) {
                        _previewButton.PictureAttachTextureToButton(_previewTex);
                        _previewButton.PictureSetBorders(5.0f,
                                    5.0f, 5.0f, 5.0f);
                    } else {
                        if (_previewButton != null) {
                            _previewButton.PictureRemoveTextureFromButton();
                        }
                        _previewTex = null;
                    }

                    if (_filesButton != null) {
                        _filesButton.Enable();
                    }

                    if (_previewButton != null) {
                        _previewButton.SetText("");
                    }

                    _updatePreview = 0;
                }
            }

            return true;
        }

        /// <summary>
        /// Resets the title, start folder (to the root), extensions, and the dir-or-drive and
        /// finish callbacks. It drops every button reference and empties the clipboard. The root,
        /// other callbacks and options are kept, but SetupButtons must run again before the next
        /// Start.
        /// </summary>
        public void Stop() {
            SetTitle("Select File");
            SetStartDir(null);
            SetFileExtensionsToSearchFor(null);
            SetNewDirOrDriveSelectedCB(null);
            SetFinishCB(null);

            // The preview texture is removed from the button only while the button belongs to this
            // MWin and that MWin is on.
            if (_previewButton != null && _mwin != null) {
                if (_previewButton._mwin == _mwin && _mwin.IsOn()) {
                    _previewButton.PictureRemoveTextureFromButton();
                }
            }

            _previewTex = null;

            _coll = null;
            _window = null;
            _titleButton = null;
            _dirButton = null;
            _drivesButton = null;
            _filesButton = null;
            _okButton = null;
            _cancelButton = null;
            _previewButton = null;

            _editButton = null;
            for (int i = 0; i < NumEditButtons; i++) {
                _editButtons[i] = null;
            }

            _editModeOn = false;

            _dirDepth = 0;

            _clipboardSet = 0;
            _clipboard.Clear();

            if (_isOn) {
                RestoreCurrentDirectory();
            }

            FreeMemory();

            _isOn = false;
        }

        private void FreeMemory() {
            _files.Clear();
            _numFiles = 0;
        }
    } // class
} // namespace
