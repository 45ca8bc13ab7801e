/*
 * Wraps one engine particle system configured as a sphere-shaped, subtractively blended effect
 * that loops. Construct it, then call SetupParameters to fill the parameter block and remember a
 * particle percentage, then call CreateSystem to build a Particles instance from those parameters.
 * After that, Tick advances an accumulated time every frame and rebuilds the system once no
 * particle is left alive. Render draws it and can optionally wrap the draw in transform push/pop
 * and 2D preparation. Destroy drops both references, so later calls log not-setup errors.
 */
namespace Solitaire.Core
{
	using Engine;

	//=========================================================================

	public class FoundationEffect
	{
		//---------------------------------------------------------------------

		Program					_program;

		/// <summary>
		/// Null until CreateSystem runs, and replaced by a new instance on every restart.
		/// </summary>
		Particles				_system;
		Particles.ParticleSystemParms
								_parms;

		/// <summary>
		/// Applied only when Render is called with both setupMatrices and useScale set.
		/// </summary>
		Microsoft.Xna.Framework.Vector3
								_scale;

		/// <summary>
		/// Accumulated time passed to TickUpdate, not a per-frame delta; CreateSystem sets it to
		/// 0.1 when started and Tick adds the frame inverse each call.
		/// </summary>
		float					_tickTime;
		/// <summary>
		/// Percentage of the default count of 50, shared by SetupParameters and CreateSystem; zero
		/// or negative means the default is used unchanged.
		/// </summary>
		int						_percNumParticles;

		//---------------------------------------------------------------------

		public bool IsSystemCreated()
		{
			// True only when an instance exists and that instance also reports itself created.
			if (_system != null &&
				_system.IsCreated() == true)
			{
				return true;
			}

			return false;
		}

		//---------------------------------------------------------------------

		public Particles GetSystem()
		{
			if (_system == null)
			{
				Log.ErrorNotSetup();
			}
			return _system;
		}

		//---------------------------------------------------------------------

		public Particles.ParticleSystemParms GetParms()
		{
			if (_parms == null)
			{
				Log.ErrorNotSetup();
			}
			return _parms;
		}

		//=====================================================================

		public FoundationEffect(Program program)
		{
			_program = program;

			_system = null;
			// Allocated here so SetupParameters can run before any system exists.
			_parms = new Particles.ParticleSystemParms();

			_scale = new Microsoft.Xna.Framework.Vector3(0.23538f,0.344663f,0.319444f);
			_tickTime = 0.0f;
			_percNumParticles = 0;
		}

		//---------------------------------------------------------------------

		~FoundationEffect()
		{
			// The finalizer only clears references; it does not call Particles.Destroy.
			Destroy();
		}

		//---------------------------------------------------------------------

		public void Destroy()
		{
			// After this, _parms is null, so SetupParameters and CreateSystem log a not-setup
			// error and return false.
			_system = null;
			_parms = null;
		}

		//---------------------------------------------------------------------

		public bool SetupParameters(int percNumParticles,
									float percLife,
									Texture tex)
		{
			if (_parms == null)
			{
				Log.ErrorNotSetup();
				return false;
			}

			// Stored before anything else so that CreateSystem later sizes the pool with the same
			// percentage.
			_percNumParticles = percNumParticles;


			// A texture that fails IsOk is replaced by null rather than kept.
			if (tex != null &&
				tex.IsOk() == true)
			{
				_parms.Texture = tex;
			}
			else
			{
				_parms.Texture = null;
			}

			_parms.TickMethod = 1;


			const int DEFAULT_INIT_CREATE_NUM = 50;
			const int DEFAULT_TICK_CREATE_NUM = 0;

			if (percNumParticles > 0)
			{
				// Integer arithmetic: 20% gives 50*20/100 = 10, while 1% gives 0, which the next
				// check raises to 1.
				_parms.InitCreateNum = DEFAULT_INIT_CREATE_NUM * percNumParticles / 100;
				if (_parms.InitCreateNum < 1)
				{
					_parms.InitCreateNum = 1;
				}
				// The constant is 0, so both branches set TickCreateNum to 0.
				_parms.TickCreateNum = DEFAULT_TICK_CREATE_NUM / 100;
			}
			else
			{
				_parms.InitCreateNum = DEFAULT_INIT_CREATE_NUM;
				_parms.TickCreateNum = DEFAULT_TICK_CREATE_NUM;
			}

			const float DEFAULT_LIFE = 1.414844f;
			const float DEFAULT_LIFE_2 = 1.414844f;

			// Both bounds scale together; for example, percLife 2.0 sets each to 2.829688. Zero or
			// negative keeps the default.
			if (percLife > 0.0f)
			{
				_parms.LifeMin = DEFAULT_LIFE * percLife;
				_parms.LifeMax = DEFAULT_LIFE_2 * percLife;
			}
			else
			{
				_parms.LifeMin = DEFAULT_LIFE;
				_parms.LifeMax = DEFAULT_LIFE_2;
			}


			_parms.UseColour = true;
			_parms.BlendIn = false;
			_parms.BlendType = (sbyte)Particles.ParticleSystemParms.BLEND_TYPE.SUBTRACT;
			_parms.DrawTwoSidedPolys = false;
			_parms.Draw_2D = false;

			_parms.ParticlesPerSec = 16;
			_parms.ParticlesRate = 0.0f;
			_parms.StartAlpha = 0.0f;
			_parms.EndAlpha = 0.536458f;
			_parms.StartSize = 0.229167f;
			_parms.EndSize = 0.677083f;
			_parms.Shape = (sbyte) Particles.ParticleSystemParms.SHAPE.SPHERE;
			_parms.SpreadFactor = 1.287117f;
			_parms.SpreadMin = -0.5f;
			_parms.SpreadMax = 0.5f;
			_parms.Angle = 360.0f;
			_parms.Speed = 2.5625f;

			_parms.HasAttraction = true;
			_parms.AttractionPercentMin = -0.958549f;
			_parms.AttractionPercentMax = -0.502591f;
			_parms.AttractAxis = new BVector3d(true,true,true);

			_parms.StartColour = new ColourRGB(0.293388f,0.289256f,0.293388f);
			_parms.EndColour = new ColourRGB(0.0f,0.0f,0.0f);
			_parms.StartColour2 = new ColourRGB(0.115702f,0.115702f,0.115702f);
			_parms.EndColour2 = new ColourRGB(0.0f,0.0f,0.0f);
			_parms.StartCol2Unlocked = true;
			_parms.EndCol2Unlocked = false;

			_parms.Location = new Microsoft.Xna.Framework.Vector3(0.0f,0.0f,0.0f);

			_parms.Gravity.R0.Min = 0.0f;
			_parms.Gravity.R0.Max = 0.0f;
			_parms.Gravity.R1.Min = 0.0f;
			_parms.Gravity.R1.Max = 0.0f;
			_parms.Gravity.R2.Min = 0.0f;
			_parms.Gravity.R2.Max = 0.0f;

			_parms.Velocity.R0.Min = 0.0f;
			_parms.Velocity.R0.Max = 0.0f;
			_parms.Velocity.R1.Min = 0.0f;
			_parms.Velocity.R1.Max = 0.0f;
			_parms.Velocity.R2.Min = 0.0f;
			_parms.Velocity.R2.Max = 0.0f;

			_parms.Rotation.R0.Min = 0.0f;
			_parms.Rotation.R0.Max = 0.0f;
			_parms.Rotation.R1.Min = 0.0f;
			_parms.Rotation.R1.Max = 0.0f;
			_parms.Rotation.R2.Min = 0.0f;
			_parms.Rotation.R2.Max = 0.0f;

			_parms.VelocityRotation.R0.Min = 0.0f;
			_parms.VelocityRotation.R0.Max = 0.0f;
			_parms.VelocityRotation.R1.Min = 0.0f;
			_parms.VelocityRotation.R1.Max = 0.0f;
			// ±6.283185 is ±2π, allowing a full turn either way on the third axis only.
			_parms.VelocityRotation.R2.Min = -6.283185f;
			_parms.VelocityRotation.R2.Max = 6.283185f;

			_parms.Rotation2.R0.Min = 0.0f;
			_parms.Rotation2.R0.Max = 0.0f;
			_parms.Rotation2.R1.Min = 0.0f;
			_parms.Rotation2.R1.Max = 0.0f;
			_parms.Rotation2.R2.Min = -6.283185f;
			_parms.Rotation2.R2.Max = 6.283185f;

			// Three entries, all zero as allocated.
			_parms.TrigFuncs = new sbyte[3];

			// Only the Min of each of these ranges is set here.
			_parms.TrigAngInc.R0.Min = 3.930636f;
			_parms.TrigAngInc.R1.Min = 3.98844f;
			_parms.TrigAngInc.R2.Min = 3.930636f;
			_parms.TrigAngMult.R0.Min = 1.763006f;
			_parms.TrigAngMult.R1.Min = 1.676301f;
			_parms.TrigAngMult.R2.Min = 1.589595f;

			return true;
		}

		//---------------------------------------------------------------------

		public bool CreateSystem(bool start,
								 bool releaseIfNeeded)
		{
			if (_parms == null)
			{
				Log.ErrorNotSetup();
				return false;
			}

			// With releaseIfNeeded set, the existing instance is replaced by the next lines
			// without Particles.Destroy being called on it.
			if (_system != null &&
				releaseIfNeeded == false)
			{
				Log.Error("System already created");
				return false;
			}


			_system = null;
			_system = new Particles(_program);

			const int DEFAULT_NUM_PARTICLES = 50;

			if (_percNumParticles > 0)
			{
				// Uses the same percentage rule as InitCreateNum, so the pool and the initial
				// count match; for example, 40% gives 20 for each.
				int num = DEFAULT_NUM_PARTICLES * _percNumParticles / 100;
				if (num < 1)
				{
					num = 1;
				}
				if (_system.Create(num,
									_parms,
									true) == false)
				{
					return false;
				}
			}
			else if (_system.Create(DEFAULT_NUM_PARTICLES,
									_parms,
									true) == false)
			{
				return false;
			}



			// Pre-advances the new system by 0.1, passing 1 as the second argument, where Tick
			// passes 0.
			if (start == true)
			{
				const float START_TIME = 0.1f;

				_system.TickUpdate(START_TIME,
									1);
				_tickTime = START_TIME;
			}

			return true;
		}

		//---------------------------------------------------------------------

		public void RestartSystem()
		{
			// Always discards the current system and starts the new one with the pre-advance.
			CreateSystem(true, true);
		}

		//---------------------------------------------------------------------

		public void Tick(bool doRenderRotTick)
		{
			if (_system == null ||
				_system.IsCreated() == false)
			{
				Log.ErrorNotSetup();
				return;
			}

			// Adds the program's _fpsInverse to the running total on each call, and the total is
			// what TickUpdate receives.
			_tickTime += _program._fpsInverse;

			sbyte numAlive = _system.TickUpdate(_tickTime,
												 0);
			// Rebuilding once every particle has died makes the effect repeat indefinitely.
			if (numAlive == 0)
			{
				RestartSystem();
				return;
			}
		}

		//---------------------------------------------------------------------

		public void Render(bool setupMatrices, // For rendering outside TickRender(), because transforms/projs not set up.
						   bool setup_2D,
						   bool dummyUseTrans,
						   bool useScale)
		{
			if (_system == null ||
				_system.IsCreated() == false)
			{
				Log.ErrorNotSetup();
				return;
			}

			if (setup_2D == true)
			{
				_program._graphics.PrepareFor2D(true);
			}
			if (setupMatrices == true)
			{
				// The push here is paired with the pop after Render so the caller's transform
				// comes back, and the 2D prepare/restore wraps outside that pair.
				_program._graphics.PushTransformMatrix();

				if (useScale == true)
				{
					_program._graphics.SetTransformMatrixScale(_scale);
				}
				else
				{
					_program._graphics.SetTransformMatrixIdentity();
				}
			}
			_system.Render();
			if (setupMatrices == true)
			{
				_program._graphics.PopTransformMatrix();
			}
			if (setup_2D == true)
			{
				_program._graphics.RestoreAfter2D();
			}
		}

		//---------------------------------------------------------------------

		public void DestroySystem()
		{
			if (_system == null)
			{
				Log.ErrorNotSetup();
				return;
			}

			// The _system reference stays set after this call, so IsSystemCreated then depends on
			// what Particles.IsCreated reports.
			_system.Destroy(true);
		}

		//---------------------------------------------------------------------
	}
}
