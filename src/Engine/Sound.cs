using System;
using Microsoft.Xna.Framework.Audio;

namespace Engine
{
/// <summary>
/// One loaded sound effect with a fixed number of instances, so the same sound can overlap
/// itself. Instances are addressed by index, 0 to GetMaxInstances() - 1.
/// </summary>
public class Sound
{
public Sound(Program program, SoundEngine soundEngine, bool is3D)
{
_program = program;
_soundEngine = soundEngine;
}


/// <summary>
/// Content names are loaded through the content manager, relative to its root, as music is;
/// other names are read as wave files.
/// </summary>
public bool LoadSoundFromFile(string fileName, bool isContent, int numInstances)
{
Destroy();
try
	{
	if(isContent)
		{
		_effect = _program.GetContentManager().Load<SoundEffect>(fileName.StartsWith("Content/") ? fileName.Substring(8) : fileName);
		}
	else
		{
		_effect = SoundEffect.FromFile(fileName);
		}
	_instances = new SoundEffectInstance[System.Math.Max(1, numInstances)];
	for(int i = 0; i < _instances.Length; i++)
		{
		_instances[i] = _effect.CreateInstance();
		}
	return true;
	}
catch(Exception ex)
	{
	Log.Exception(ex, "(" + fileName + ")");
	Destroy();
	return false;
	}
}


public void Destroy()
{
if(_instances != null)
	{
	foreach(SoundEffectInstance instance in _instances)
		{
		instance?.Dispose();
		}
	}
_instances = null;
_effect = null;
}


public int GetMaxInstances()
{
return _instances == null ? 0 : _instances.Length;
}


public bool Play(int instance)
{
return Start(instance, false);
}


public bool PlayLooped(int instance)
{
return Start(instance, true);
}


bool Start(int instance, bool loop)
{
if(!_soundEngine.AreSoundsOn())
	{
	return false;
	}
if(instance < 0 || instance >= GetMaxInstances())
	{
	Log.Error("Bad sound instance: " + instance);
	return false;
	}
try
	{
	SoundEffectInstance i = _instances[instance];
	i.Stop();
	i.IsLooped = loop;
	i.Play();
	return true;
	}
catch(Exception ex)
	{
	Log.Exception(ex);
	return false;
	}
}


public void SetVolume(float volume, int instance)
{
if(instance >= 0 && instance < GetMaxInstances()) { _instances[instance].Volume = volume; }
}


public void SetVolumeForAllInstances(float volume)
{
for(int i = 0; i < GetMaxInstances(); i++) { SetVolume(volume, i); }
}


/// <summary>
/// Pitch is the engine's playback rate, 1 being normal; MonoGame takes octaves, -1..1.
/// </summary>
public void SetPitch(float pitch, int instance)
{
if(instance >= 0 && instance < GetMaxInstances()) { _instances[instance].Pitch = System.Math.Clamp((float)System.Math.Log2(pitch), -1f, 1f); }
}


public void SetPitchForAllInstances(float pitch)
{
for(int i = 0; i < GetMaxInstances(); i++) { SetPitch(pitch, i); }
}


public float GetPitch(int instance)
{
if(instance < 0 || instance >= GetMaxInstances())
	{
	return 1.0f;
	}
return (float)System.Math.Pow(2, _instances[instance].Pitch);
}


Program _program;
SoundEngine _soundEngine;
SoundEffect _effect;
SoundEffectInstance[] _instances;
} // End of class.
} // End of namespace.
