/*
 * Keeps a list of loaded sounds and hands back each one's list index as its handle, so callers
 * play, pitch and set volume by number. Each entry wraps one Sound with several instances and
 * plays them in turn, so a repeat uses the next instance rather than the one just started. Handles
 * stay valid until RemoveAllSounds or Exit clears the whole list.
 */
using System;
using System.Collections.Generic;

namespace Engine
{
public class SoundSet
{
public SoundSet(Program program, SoundEngine soundEngine)
{
Log.Assert(program != null, "No program.");
Log.Assert(soundEngine != null, "No sound engine.");
_program = program;
_soundEngine = soundEngine;
_entries = new List<SoundEntry>();
}







/// <summary>
/// Each sound is destroyed while it is still reachable from the list. After Clear, old handles
/// refer to nothing, and the next load starts again at 0.
/// </summary>
public void RemoveAllSounds()
{
for(int num = 0; num < _entries.Count; num++)
	{
	if(_entries[num].Sound != null)
		{
		_entries[num].Sound.Destroy();
		}
	}
_entries.Clear();

try
	{
	GC.Collect();
	}
catch
	{
	}
}



public int LoadSoundFromContentFile(string fileName, int numInstances = 1)
{
if(PathUtilities.GetExtensionFromFilename(fileName, false).HasContent())
	{ // Just in case the user still has the extension... since that's how it was originally.
	return LoadSoundFromFile(PathUtilities.GetFilenameWithoutExtensionWithPath(fileName, false), true, numInstances);
	}
return LoadSoundFromFile(fileName, true, numInstances);
}


public int LoadSoundFromNormalFile(string fileName, int numInstances = 1)
{
return LoadSoundFromFile(fileName, false, numInstances);
}



int LoadSoundFromFile(string fileName, bool isContent, int numInstances)
{
SoundEntry entry = new SoundEntry(numInstances);
entry.Sound = new Sound(_program, _soundEngine, false);
// A failed load returns -1 without adding the entry, so handles run from 0 to NumSounds()-1 with
// no gaps; the first success returns 0 and the second returns 1.
if(!entry.Sound.LoadSoundFromFile(fileName, isContent, numInstances))
	{
	return -1;
	}
_entries.Add(entry);
return (_entries.Count - 1);
}




public int NumSounds()
{
return _entries.Count;
}





public bool PlaySound(int num, bool loop = false)
{
if(num < 0 || num >= _entries.Count)
	{
	Log.Error("Bad sound num: " + num + " (" + _entries.Count + ").");
	return false;
	}
if(!loop)
	{
	return _entries[num].Play();
	}
return _entries[num].PlayLooped();
}





public void SetSoundVolume(int num, float volume)
{
if(num < 0 || num >= _entries.Count)
	{
	Log.Error("Bad sound num: " + num + " (" + _entries.Count + ").");
	return;
	}
_entries[num].SetVolume(volume);
}






public float GetSoundPitch(int num)
{
if(num < 0 || num >= _entries.Count)
	{
	Log.Error("Bad sound num: " + num + " (" + _entries.Count + ").");
	return 1.0f;
	}
return _entries[num].GetPitch();
}





public void SetSoundPitch(int num, float pitch)
{
if(num < 0 || num >= _entries.Count)
	{
	Log.Error("Bad sound num: " + num + " (" + _entries.Count + ").");
	return;
	}
_entries[num].SetPitch(pitch);
}







public void Exit()
{
RemoveAllSounds();
}




#region Private Members




Program _program;
SoundEngine _soundEngine;
List<SoundEntry> _entries;

#endregion




#region Private Types




class SoundEntry
{
public SoundEntry()
{
CurrentSoundInstance = 0;
OnlyOneInstance = false;
}


/// <summary>
/// A count of exactly 1 selects the single-instance path, which always uses instance 0 and never
/// moves the rotation counter.
/// </summary>
public SoundEntry(int numSounds)
{
CurrentSoundInstance = 0;
OnlyOneInstance = (numSounds == 1);
}



public bool Play(bool looped = false)
{
if(Sound == null)
	{
	Log.ErrorNotSetup();
	return false;
	}
if(OnlyOneInstance)
	{
	return looped ? Sound.PlayLooped(0) : Sound.Play(0);
	}
if(CurrentSoundInstance < 0 || CurrentSoundInstance >= Sound.GetMaxInstances())
	{
	Log.Error("Bad current sound: " + CurrentSoundInstance);
	CurrentSoundInstance = 0;
	}
if(looped)
	{
	if(!Sound.PlayLooped(CurrentSoundInstance))
		{
		return false;
		}
	}
else
	{
	if(!Sound.Play(CurrentSoundInstance))
		{
		return false;
		}
	}
// The counter advances only after a successful play and wraps at the instance count. With 3
// instances, plays use 0, 1, 2, 0, 1, and a failed play tries the same instance again next time.
CurrentSoundInstance++;
if(CurrentSoundInstance >= Sound.GetMaxInstances())
	{
	CurrentSoundInstance = 0;
	}
return true;
}



public bool PlayLooped()
{
return Play(true);
}





public void SetVolume(float volume)
{
if(OnlyOneInstance)
	{
	if(Sound != null) { Sound.SetVolume(volume, 0); }
	return;
	}
// With several instances the value goes to every one of them, so it holds whichever instance the
// rotation picks next.
if(Sound != null) { Sound.SetVolumeForAllInstances(volume); }
}





public void SetPitch(float pitch)
{
if(OnlyOneInstance)
	{
	if(Sound != null) { Sound.SetPitch(pitch, 0); }
	return;
	}
if(Sound != null) { Sound.SetPitchForAllInstances(pitch); }
}






public float GetPitch()
{
if(Sound == null)
	{
	Log.ErrorNotSetup();
	return 0.0f;
	}
return Sound.GetPitch(0); // Assuming they were all set the same, use the first one.
}





public Sound Sound;
public int CurrentSoundInstance;
public bool OnlyOneInstance;
} // End of class.



#endregion
} // End of class.
} // End of namespace.
