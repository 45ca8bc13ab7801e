/*
 * Wraps MonoGame's shared MediaPlayer for background music. It keeps one loaded Song, plus a local
 * playing flag that stands in for the player's own state. Songs load through LoadMusicFromFile,
 * either by content-pipeline asset name or by file path, and any earlier song is stopped and
 * dropped first. StartMusic, StopMusic and IsMusicPlaying check the on/off switch and the loaded
 * song before touching MediaPlayer. The system type and 3D flag are stored and reported but play
 * no part in music playback here.
 */
using System;
using Microsoft.Xna.Framework;
using System.IO;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Audio;

namespace Engine
{
public class SoundEngine
{
public enum SystemType
{
NotSetup,
Main,
};



public const int NUM_SOUND_SYSTEMS = 1;





// Standard:
public SoundEngine(Program program, SystemType soundSystem, bool enable_3d, bool enableFreqOperations, bool
 wantBufferPlayPosControl, string sampleFileForFormat)
{

_program = program;
_soundSystem = soundSystem;
_3DEnabled = enable_3d;
Setup(sampleFileForFormat);
}



bool Setup(string sampleFileForFormat = null)
{

return true;
}





/// <summary>
/// Returns true at once when the current system matches the one last loaded. Otherwise it records
/// the system, resets through Exit (which sets the current system back to NotSetup) and runs Setup.
/// On the first call the last-loaded field still holds its default, NotSetup, so the work runs.
/// </summary>
public bool ChangeSystem(string sampleFileForFormat = null)
{
if(_soundSystem == _lastSoundSystemLoaded && _lastSoundSystemLoaded != SystemType.NotSetup)
	{
	return true; // Already done.
	}
_lastSoundSystemLoaded = _soundSystem;
Exit();

return Setup(sampleFileForFormat);
}







public bool LoadMusicFromContentFile(string fileName)
{
if(PathUtilities.GetExtensionFromFilename(fileName, false).HasContent())
	{ // Just in case the user still has the extension... since that's how it was originally.
	return LoadMusicFromFile(PathUtilities.GetFilenameWithoutExtensionWithPath(fileName, false), true); 
	}
return LoadMusicFromFile(fileName, true);
}


public bool LoadMusicFromNormalFile(string fileName)
{
return LoadMusicFromFile(fileName, false);
}


bool LoadMusicFromFile(string fileName, bool isContent)
{
if(!fileName.HasContent())
	{
	Log.Error("No asset name set");
	return false;
	}
if(_musicSong != null)
	{
	Log.WarningAlreadySetup();
	// The old song is stopped before it is dropped, since _musicPlaying is cleared next.
	StopMusic();
	_musicSong = null;
	}
_musicPlaying = false;
try
	{
	if(isContent)
		{
		if(fileName.StartsWith("Content/"))
			{
			// Content names are relative to the content root, so a leading "Content/" (8
			// characters) is cut: "Content/music/theme" becomes "music/theme".
			fileName = fileName.Substring(8);
			}
		_musicSong = _program.GetContentManager().Load<Song>(fileName);
		}
	else
		{
		if(!File.Exists(fileName, false))
			{
			Log.Error("File does not exist: " + fileName);
			return false;
			}
		// The stream itself is never read; opening it makes a file that cannot be opened throw
		// here, and the catch below logs it.
		using(new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
			{
			_musicSong = Song.FromUri(PathUtilities.GetFilenameWithoutPathWithoutExtension(fileName), new Uri(fileName, UriKind.Relative));
			}
		}
	if(_musicSong == null)
		{
		Log.Error("Music load failed: " + fileName);
		return false;
		}
	return true;
	}
catch(Exception ex)
	{
	Log.Exception(ex);
	return false;
	}
}




public void SetMusicVolume(float volume)
{
// MediaPlayer is shared, so this volume applies to whatever it plays, not only to this engine's
// song.
MediaPlayer.Volume = volume;
}





public void UnloadMusic()
{
if(_musicSong == null)
	{
	Log.WarningNotSetup();
	return; // Nothing to do.
	}
if(_musicPlaying)
	{ // Stop it first... just in case.
	StopMusic();
	}
_musicSong = null;
}






public bool StartMusic(bool loop = false)
{
if(!AreSoundsOn())
	{
	return false;
	}

if(_musicSong == null)
	{
	Log.ErrorNotSetup();
	return false;
	}
if(_musicPlaying)
	{
	Log.Error("Already playing. Stopping...");
	StopMusic();
	}
try
	{
	MediaPlayer.Play(_musicSong);
	// Repeat is set after Play and cleared in the catch, so a failed start does not leave looping
	// switched on for later songs.
	MediaPlayer.IsRepeating = loop;
	_musicPlaying = true;
	return true;
	}
catch(Exception ex)
	{
	MediaPlayer.IsRepeating = false; // Just in case...
	Log.Exception(ex);
	return false;
	}
}





public void StopMusic()
{
if(!_musicPlaying)
	{
	return;
	}
if(!AreSoundsOn())
	{
	return;
	}
if(_musicSong == null)
	{
	Log.ErrorNotSetup();
	_musicPlaying = false;
	return;
	}
try
	{
	MediaPlayer.Stop();
	_musicPlaying = false;
	}
catch(Exception ex)
	{
	Log.Exception(ex);
	}
}




public bool IsMusicPlaying()
{
// Reports the local flag rather than MediaPlayer's state, so a song that has finished on its own
// still reads as playing until StopMusic or a new load clears the flag.
if(!_musicPlaying)
	{
	return false;
	}
if(!AreSoundsOn())
	{
	return false;
	}
if(_musicSong == null)
	{
	Log.ErrorNotSetup();
	_musicPlaying = false;
	return false;
	}
return true;
}







public bool IsSetup()
{
if(_soundSystem == SystemType.NotSetup)
	{
	return false;
	}
return true;
}





public SystemType GetSoundSystem()
{
return _soundSystem;
}






public void Enable3dSound(bool enable)
{
_3DEnabled = enable;
}




public bool Is3DEnabled()
{
return _3DEnabled;
}





public bool SetOverallVolume(float volume)
{
Log.ErrorNotImplemented();
return false;
}





public void TurnOn()
{
_soundsOn = true;
}





public void TurnOff()
{
// Stopping has to happen before _soundsOn is cleared, because StopMusic returns early once sounds
// are off and the music would keep going.
if(IsMusicPlaying())
	{
	StopMusic();
	}
_soundsOn = false;
}





public bool AreSoundsOn()
{
return _soundsOn;
}



public void Exit()
{
_soundSystem = SystemType.NotSetup;
}





Program _program;
SystemType _soundSystem;
bool _3DEnabled;
bool _soundsOn = true;

SystemType _lastSoundSystemLoaded;

Song _musicSong; // For controlling music only.
bool _musicPlaying;
} // End of class.
} // End of namespace.
