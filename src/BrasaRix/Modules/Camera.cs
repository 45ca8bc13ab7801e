using System;
using Microsoft.Xna.Framework;
using Engine;
using Math = Engine.Math;

namespace BrasaRix.Modules
{
	// a set of methods to help with 3d cameras
public class Camera
{
	/// <summary>
	/// Speeds in this class and SlideVars are units per second; Tick scales them by _fpsInverse.
	/// </summary>
	public class MoveVars
	{
		public Vector3 Speed = Vector3.Zero;
	}
	
	public class ZoomVars
	{
		/// <summary>
		/// Fraction of the path per second; e.g. 0.5 finishes in 2 seconds.
		/// </summary>
		public float Speed;
		public float Trav;
		/// <summary>
		/// Runs from 0 to 1, not 0 to 100.
		/// </summary>
		public float PercTravelled;
		public Vector3 FromPoint = Vector3.Zero;
		public Vector3 ToPoint = Vector3.Zero;
	}
	
	public class SlideVars
	{
		public Vector3 Speed = Vector3.Zero;
	}
	
	private Program _program;
	private bool _setupView;
	/// <summary>
	/// These three flags record what SetupView switched, so RestoreView undoes only those.
	/// </summary>
	private bool _restoredAfter_2d;	// restore2DAfterIfNeeded() returned true (so added it - so lets remove it)
	private bool _turnedOffLighting;	// turnOffLightingIfNeeded() returned true (so added it - so lets remove it)
	private bool _turnedOn_2Sided;		// showTwoSidedPolygons() returned true (so added it - so lets remove it)
	public float _nearPlane, _farPlane, _aspect;
	/// <summary>
	/// The projection found before SetupView changed it; RestoreView puts it back.
	/// </summary>
	private float _saveAspect;
	private float _saveNearPlane;
	private float _saveFarPlane;
	public Vector3 _lookFrom;
	public Vector3 _lookAt;
	
	private bool _moving;
	private MoveVars _moveVars;
	
	private bool _zooming;
	private ZoomVars _zoomVars;
	
	private bool _sliding;
	private SlideVars _slideVars;
	
	// quad special setting
	public void SetNearAndFarPlanes(float nearPlane, float farPlane)
	{
		// Takes effect only at the next SetupView.
		_nearPlane = nearPlane;
		_farPlane = farPlane;
	}
	
	// quad special setting
	public void SetAspect(float aspect)
	{
		_aspect = aspect;
	}
	
	// setter
	public void SetLookFrom(float x, float y, float z)
	{
		_lookFrom = new Vector3(x, y, z);
	}
	
	// setter
	public void SetLookAt(float x, float y, float z)
	{
		_lookAt = new Vector3(x, y, z);
	}
	
	public void StopZooming()
	{
		_zooming = false;
	}
	
	public void StopSliding()
	{
		_sliding = false;
	}	
	
	// getters
	
	public ref Vector3 GetLookAtPoint() { return ref _lookAt; }
	
	public ref Vector3 GetLookFromPoint() { return ref _lookFrom; }
	
	//////////////////////////////////////////////////////////////////
	
	// ctor
	public Camera(Program program)
	{
		_program = program;
		_nearPlane = 0;
		_farPlane = 0;
		_aspect = 0;
		_lookFrom = new Vector3(0, -1, 100);
		_lookAt = new Vector3(0, 0, 0);	// straight on
		
		_setupView = false;
		_restoredAfter_2d = false;
		_turnedOffLighting = false;
		_turnedOn_2Sided = false;
		_saveAspect = 0;
		_saveNearPlane = 0;
		_saveFarPlane = 0;
		
		_moving = false;
		_moveVars = new MoveVars();
		_zooming = false;
		_zoomVars = new ZoomVars();
		_sliding = false;
		_slideVars = new SlideVars();
	}
	
	// dtor
	~Camera()
	{
	}
	
	/////////////////////////////////////////////////////////////////////
	
	// perspective and orientation - call before render
	public bool SetupView()
	{
		// uses _nearPlane and _farPlane - must call SetNearAndFarPlanes() before this to set
		
		if (_setupView)
		{
			Log.ErrorAlreadySetup();
			return true;
		}
		
		// not headless
		if (_program._graphics == null)
		{
			return false;
		}
		
		// need to be in 3d 4 look to be set
		_restoredAfter_2d = _program._graphics.RestoreAfter2DIfNeeded();
		_turnedOffLighting = _program._graphics.TurnOffLightingIfNeeded();
		_turnedOn_2Sided = _program._graphics.ShowTwoSidedPolygonsIfNeeded(true);
					
		// set perspective values
		_saveAspect = _program._graphics.GetPerspectiveAspect();
		_program._graphics.GetPerspectiveNearAndFarPlanes(out _saveNearPlane, out _saveFarPlane);
		
		// any changed
		if (_aspect != _saveAspect || _nearPlane != _saveNearPlane || _farPlane != _saveFarPlane)
		{
			// changed aspect - dont call update
			if (_aspect != _saveAspect)
			{
				_program._graphics.SetPerspectiveAspect(_aspect, false);
			}
			
			// changed near or far
			if (_nearPlane != _saveNearPlane || _farPlane != _saveFarPlane)
			{
				_program._graphics.SetPerspectiveNearAndFarPlanes(_nearPlane, _farPlane, false);
			}
			
			// update projection
			_program._graphics.UpdateProjectionMatrix();
		}
		
		// set lookAt values
		_program._graphics.SetupLookAtViewForOrientation(_lookFrom, _lookAt);
		
		// ok
		_setupView = true;
		
		return true;
	}
	
	// restore previous situation
	public void RestoreView()
	{
		if (_program._graphics == null)
		{
			if (_setupView)
			{
				Log.ErrorInternalError();
				_setupView = false;
			}
			return;
		}
		
		// Calling without a matching SetupView logs an error and changes nothing.
		if (!_setupView)
		{
			Log.ErrorNotSetup();
			return;
		}
		
		// restore perspective
		if (_saveAspect != _aspect || _saveNearPlane != _nearPlane || _saveFarPlane != _farPlane)
		{
			if (_saveAspect != _aspect)
			{
				_program._graphics.SetPerspectiveAspect(_saveAspect, false);
			}
			
			if (_saveNearPlane != _nearPlane || _saveFarPlane != _farPlane)
			{
				_program._graphics.SetPerspectiveNearAndFarPlanes(_saveNearPlane, _saveFarPlane, false);
			}
			
			// update projection
			_program._graphics.UpdateProjectionMatrix();
		}
		
		// remove 2 sided if added it
		_program._graphics.ShowTwoSidedPolygonsIfNeeded(_turnedOn_2Sided);
		
		// remove switch traces
		if (_restoredAfter_2d == true)
		{
			// gl can handle
			if (_turnedOffLighting)
			{
				_program._graphics.PrepareFor2D(true);
			}
			else
			{
				_program._graphics.PrepareFor2D();
			}
		}
		else if (_turnedOffLighting)
	 	{
			_program._graphics.TurnOnLighting();
		}
		
		//////////////////////////////////////////////////////////////
		
		// ok
		_setupView = false;
	}	
	
	//////////////////////////////////////////////////////////////////
	
	// move
	public void Move(Vector3 pos)
	{
		_lookFrom.X += pos.X;
		_lookFrom.Y += pos.Y;
		_lookFrom.Z += pos.Z;
	}
	
	// constant move
	public void StartMoving(Vector3 speed)
	{
		_moving = true;
		_moveVars.Speed = speed;
	}
	
	// zoom
	public void ZoomToLevel(float perc)
	{
		_lookFrom = Math.GetPointAlongLine(_lookFrom, _lookAt, perc / 100);
	}	
	
	/// <summary>
	/// The path is fixed here, so changing _lookAt during the zoom does not move the end point.
	/// </summary>
	public void StartZooming(float endPerc, float zoomSpeed)
	{
		_zooming = true;
		_zoomVars.Speed = zoomSpeed;
		_zoomVars.FromPoint = _lookFrom;
		
		Vector3 p = Math.GetPointAlongLine(_lookFrom, _lookAt, endPerc / 100);
		_zoomVars.ToPoint = p;
		_zoomVars.PercTravelled = 0;
	}
	
	// 2d slide
	public void Slide(float? x, float? y, float? z)
	{
		if (x.HasValue)
		{
			_lookFrom.X += x.Value;
			_lookAt.X += x.Value;
		}
		if (y.HasValue)
		{
			_lookFrom.Y += y.Value;
			_lookAt.Y += y.Value;
		}
		if (z.HasValue)
		{
			_lookFrom.Z += z.Value;
			_lookAt.Z += z.Value;
		}
	}	
	
	// constant move
	public void StartSliding(Vector3 speed)
	{
		_sliding = true;
		_slideVars.Speed = speed;
	}	
	
	public void StartSliding(float x, float y, float z)
	{
		_sliding = true;
		_slideVars.Speed.SetFrom(x, y, z);
	}

	//////////////////////////////////////////////////////////////////
	
	// tick CB - run an anim
	public void Tick()
	{
		if (_moving)
		{
			// move amount - using fpsLerp
			if (_moveVars.Speed.X != 0)
			{
				_lookFrom.X += _moveVars.Speed.X * _program._fpsInverse;
			}
			if (_moveVars.Speed.Y != 0)
			{
				_lookFrom.Y += _moveVars.Speed.Y * _program._fpsInverse;
			}
			if (_moveVars.Speed.Z != 0)
			{
				_lookFrom.Z += _moveVars.Speed.Z * _program._fpsInverse;
			}
		}
		
		// zoom
		if (_zooming)
		{
			// set from->to
			_lookFrom = Math.GetPointAlongLine(_zoomVars.FromPoint, _zoomVars.ToPoint, _zoomVars.PercTravelled);
			
			// increment
			_zoomVars.PercTravelled += (_zoomVars.Speed * _program._fpsInverse);
			
			// if finished, stop
			if (_zoomVars.PercTravelled >= 1)
			{
				// truncate position
				_lookFrom = _zoomVars.ToPoint;
				
				// stop
				_zooming = false;
			}
		}
		
		// slide
		if (_sliding)
		{
			// move amount - using fpsLerp
			if (_slideVars.Speed.X != 0)
			{
				_lookFrom.X += _slideVars.Speed.X * _program._fpsInverse;
				_lookAt.X += _slideVars.Speed.X * _program._fpsInverse;
			}
			if (_slideVars.Speed.Y != 0)
			{
				_lookFrom.Y += _slideVars.Speed.Y * _program._fpsInverse;
				_lookAt.Y += _slideVars.Speed.Y * _program._fpsInverse;
			}
			if (_slideVars.Speed.Z != 0)
			{
				_lookFrom.Z += _slideVars.Speed.Z * _program._fpsInverse;
				_lookAt.Z += _slideVars.Speed.Z * _program._fpsInverse;
			}
		}
	}
	
	// tick - actions to animators
	public void Update()
	{
	}
}
}
