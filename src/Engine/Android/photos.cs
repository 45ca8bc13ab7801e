/*
 * Lets the user pick an image with the system chooser, copies it into a given folder and hands
 * back the saved path through polling. Select resets the shared static state and asks Utils for
 * read-storage permission. It starts the picker at once, or from the permission callback when the
 * request is still pending. AfterImageSelectedCB, registered on the BaseActivity, copies the
 * chosen content and records either a file name or a cancel flag. The caller polls
 * GetSelectedFileName until isFinished is true. Because the state is static, a second Select
 * overwrites whatever the first one left behind.
 */
using System;
using Android.App;
using Android.Content;
using Android.Provider;
using Android.Graphics;
using Android.Net;
using Android.Database;
using Android.OS;

namespace Engine.Android
    {
    public static class Photos
        {
            /// <summary>
            /// State shared by Select, the activity-result callback and GetSelectedFileName; each
            /// Select clears the result fields before a new pick.
            /// </summary>
            static string _folderToSaveImage = null;
            static string _pickerTitle = null;
            static string _savedImageFileName = null;
            /// <summary>
            /// Null while the picker is still open, true after a cancel or any failure while
            /// saving, false once _savedImageFileName holds the copied file; the poller decides
            /// everything from this tri-state.
            /// </summary>
            static bool? _wasCancelled = null;

            #region Select

            static Intent _pickerIntent = null;
            /// <summary>
            /// Request code given to StartActivityForResult and compared again in
            /// AfterImageSelectedCB to reject results meant for other requests.
            /// </summary>
            static readonly int _pickerId = 1000;
            static bool? _gotReadExternalStoragePermission = null;
            /// <summary>
            /// Deadline set on the first poll after a successful pick; polls return null until
            /// DateTime.Now passes it.
            /// </summary>
            static DateTime? _selectFileNameTime_Android = null;

            /// <summary>
            /// Returns true when the picker was started or is waiting on a permission answer, false
            /// on an empty folder or a failed start; the outcome must then be polled through
            /// GetSelectedFileName.
            /// </summary>
            public static bool Select(string dialogTitle, string folderToSaveFileTo)
                {
                _folderToSaveImage = null;
                _savedImageFileName = null;
                _wasCancelled = null;

                if (folderToSaveFileTo.IsEmpty())
                    {
                    Log.ErrorBadParameters();
                    return false;
                    }

                _pickerTitle = dialogTitle;
                if (_pickerTitle.IsEmpty())
                    _pickerTitle = "Select an Image";

                _folderToSaveImage = folderToSaveFileTo;
                // Null means the permission dialog is pending and AfterGotPermissionResultCB will
                // start the picker; true and false both start it here, so a refused check does not
                // stop the pick.
                _gotReadExternalStoragePermission = Utils.GetReadExternalStoragePermission(AfterGotPermissionResultCB);
                if (_gotReadExternalStoragePermission == null)
                    return true;
                return StartPicker();
                }

            /// <summary>
            /// Runs when the permission dialog answers; the picker starts whether or not access was
            /// granted.
            /// </summary>
            static void AfterGotPermissionResultCB(bool granted)
                {
                if (granted == false)
                    Log.Warning("Permission was not granted. Continuing anyway...");
                StartPicker();
                }

            static bool StartPicker()
                {
                try
                    {
                    // Clears any old deadline so this pick gets its own delay on the first
                    // successful poll.
                    _selectFileNameTime_Android = null;
                    _pickerIntent = new Intent();
                    _pickerIntent.SetType("image/*");
                    _pickerIntent.SetAction(Intent.ActionGetContent);
                    ((BaseActivity)Utils.GetActivity()).SetOnActivityResultCB(_pickerId, AfterImageSelectedCB);
                    Utils.GetActivity().StartActivityForResult(Intent.CreateChooser(_pickerIntent, _pickerTitle), _pickerId);
                    return true;
                    }
                catch (Exception ex)
                    {
                    Log.Exception(ex);
                    // With the folder cleared, the next GetSelectedFileName call reports finished
                    // and cancelled rather than waiting forever.
                    _folderToSaveImage = null;
                    return false;
                    }
                }

            /// <summary>
            /// Returns null with isFinished false while the pick is in progress. When it finishes,
            /// it returns the saved path, or null with wasCancelled true. The permission flag is
            /// true only when the synchronous check in Select returned true.
            /// </summary>
            public static string GetSelectedFileName(out bool isFinished, out bool wasCancelled, out bool gotReadExternalStoragePermission)
                {
                isFinished = false;
                wasCancelled = false;
                gotReadExternalStoragePermission = false;

                // Without a folder, no pick is running or the start failed, so the call ends as
                // finished and cancelled.
                if (_folderToSaveImage.IsEmpty())
                    {
                    Log.ErrorInternalError();
                    isFinished = true;
                    wasCancelled = true;
                    return null;
                    }

                // The picker has not reported back yet.
                if (_wasCancelled == null)
                    return null;

                if ((_wasCancelled.Value == false))
                    {
                    //  Selected: restore the activity, then wait about 1.5 seconds before finishing.
                    if (_selectFileNameTime_Android == null || DateTime.Now < _selectFileNameTime_Android.Value)
                        {
                        // First poll after success: restore the activity, then hold off for 1.5
                        // seconds. For example, a pick seen at 10:00:00.0 is returned by the first
                        // poll at or after 10:00:01.5.
                        if (_selectFileNameTime_Android == null)
                            {
                            ((BaseActivity)Utils.GetActivity()).RestoreAfterActivityFinishes();
                            _selectFileNameTime_Android = DateTime.Now.AddSeconds(1.5);
                            }
                        return null;
                        }
                    }
                if (_wasCancelled.Value == true)
                    {
                    //  Just cancelled. Restore right away.
                    ((BaseActivity)Utils.GetActivity()).RestoreAfterActivityFinishes();
                    }

                // Cleared so the next Select starts without a stale deadline.
                _selectFileNameTime_Android = null;

                isFinished = true;
                gotReadExternalStoragePermission = _gotReadExternalStoragePermission == true;
                if (_wasCancelled.Value == true)
                    {
                    wasCancelled = true;
                    return null;
                    }
                return _savedImageFileName;
                }

            /// <summary>
            /// Invoked by BaseActivity when the chooser closes. Every failure path sets
            /// _wasCancelled to true so the poller finishes, apart from a wrong request code.
            /// </summary>
            static void AfterImageSelectedCB(int requestCode, global::Android.Net.Uri uri, bool wasCancelled)
                {
                // A mismatched code leaves _wasCancelled as it was, so the poller keeps waiting
                // for the right result.
                if (requestCode != _pickerId)
                    {
                    Log.Error("Request code is " + requestCode + " not " + _pickerId);
                    return;
                    }

                if (wasCancelled == true)
                    {
                    _wasCancelled = true;
                    return;
                    }

                if (_folderToSaveImage == null)
                    {
                    Log.Error("No file folder set.");
                    _wasCancelled = true;
                    return;
                    }

                if (File.DirectoryExists(_folderToSaveImage) == false)
                    {
                    // The folder is checked again after creation, since a true return alone is not
                    // taken as proof that the folder exists.
                    if (File.CreateDirectory(_folderToSaveImage) == false || File.DirectoryExists(_folderToSaveImage) == false)
                        {
                        Log.Error("Could not create folder: " + _folderToSaveImage);
                        _wasCancelled = true;
                        return;
                        }
                    }

                // Copies the picked content into the folder; an empty name means the copy failed
                // and is reported as a cancel.
                string fileName = Utils.SaveAndroidUriToFolder(uri, _folderToSaveImage);
                if (fileName.IsEmpty())
                    {
                    _wasCancelled = true;
                    return;
                    }

                if (File.Exists(fileName) == false)
                    {
                    Log.Error("File cannot be accessed: " + fileName);
                    _wasCancelled = true;
                    return;
                    }

                // The name is stored before _wasCancelled becomes false, so a poll that sees false
                // also finds the path.
                _savedImageFileName = fileName;
                _wasCancelled = false;
                }
            #endregion
        }
    }
