/*
 * Runs a particle emitter on the CPU. Create copies a ParticleSystemParms into a fixed pool of
 * Particle structs. TickUpdate advances the live particles and refills dead slots. Render then
 * pushes the live ones into a QuadList and draws them with the chosen blend state. A slot is free
 * when its Age is at most P_DEATH_AGE; CreateParticle fills it with a randomized life, colour,
 * alpha, size, spawn point and velocity, each with a per-second rate toward its end value, and
 * UpdateParticle applies those rates each tick. Create must run first, then CreateGraphics if the
 * device was not ready, and AfterParameterChanges after any edit to the parms.
 */
using System;
using Microsoft.Xna.Framework;

namespace Engine
{
    /// <summary>
    /// Instances start unusable: ResetVars leaves _created false and no pool, so each call that
    /// needs particles first checks _created and _particles, then logs or returns a failure value
    /// instead of working.
    /// </summary>
    public class Particles
    {
        /// <summary>
        /// Bounds passed to Misc.KeepInRangeFloat in CreateParticle to clamp each new particle's
        /// randomized lifetime, size and speed.
        /// </summary>
        public const float P_MIN_LIFETIME = 0.001f;
        public const float P_MAX_LIFETIME = 10000.0f;
        public const float P_MIN_SIZE = 0.0001f;
        public const float P_MAX_SIZE = 10000.0f;
        public const float P_MIN_SPEED = 0.001f;
        public const float P_MAX_SPEED = 10000.0f;

        /// <summary>
        /// Values of ParticleSystemParms.TickMethod, read by TickUpdate to decide whether a call
        /// updates, creates, or does both.
        /// </summary>
        public const int PS_CREATE_ONLY = 0;
        public const int PS_UPDATE_ONLY = 1;
        public const int PS_CREATE_AND_UPDATE = 2;

        /// <summary>
        /// Age that marks a pool slot as free. TickUpdate and RenderParticles treat Age &gt;
        /// P_DEATH_AGE as alive, and UpdateParticle writes this value when a particle reaches its
        /// DyingAge.
        /// </summary>
        public const float P_DEATH_AGE = -1.0f;

        /// <summary>
        /// Holds every setting of one emitter. Create keeps its own copy, and GetParms hands that
        /// copy out for live edits.
        /// </summary>
        public class ParticleSystemParms
        {
            public enum BLEND_TYPE : sbyte { SUBTRACT = 2 }   //values of BlendType
            public enum SHAPE : sbyte { SPHERE = 0 }          //values of Shape; 0 is the one spread on all three axes

            //Initialization
            public int InitCreateNum;      //Number of particles to create when initializing
            /// <summary>
            /// Used as the base count on each regular creation pass in TickUpdate; InitCreateNum
            /// replaces it when TickUpdate gets a nonzero createOnly.
            /// </summary>
            public int TickCreateNum;      //Number of particles to create at tick

            public sbyte TickMethod;       //0 = Create Only; 1 = Update Only; 2 = Create and Update

            //Visual

            /// <summary>
            /// If is null then particles are drawn as points with alpha and size
            /// </summary>
            public Texture Texture;        //if Texture is null, then particles are drawn as points with alpha and size

            /// <summary>
            /// When false and BlendType is not 1, RenderParticles tints quads with ColourOnlyAlpha,
            /// which is white with the particle's alpha, so the randomized RGB is not shown.
            /// </summary>
            public bool UseColour;         //check if Texture is null and not less if you want to use colours too
            public bool BlendIn;           //should the particles fade in? 
            public sbyte BlendType;        //How are the particles blended with the background

            //Life, Speed, and Visibility
            public uint ParticlesPerSec;   //Particles per second to create
            /// <summary>
            /// Minimum seconds between creation passes in TickUpdate. It has no effect while
            /// _lastCreate is still 0.
            /// </summary>
            public float ParticlesRate;    //At least after x seconds should we create new particles
            public float LifeMin;          //Min particle life
            public float LifeMax;          //Max particle life
            /// <summary>
            /// Overwritten by every CreateParticle call with a fresh pick between LifeMin and
            /// LifeMax, before the life randomizer is added.
            /// </summary>
            public float LifeUse;          //Use this for the lifetime
            /// <summary>
            /// Multiplies each new particle's direction vector, after a random offset is added and
            /// the sum is clamped to P_MIN_SPEED..P_MAX_SPEED.
            /// </summary>
            public float Speed;            //Velocity per second
            public bool HasAttraction;     //Does it attract to center
            /// <summary>
            /// Each axis flag set here lets UpdateParticle pull the particle toward Location on
            /// that axis; axes left false get no pull.
            /// </summary>
            public BVector3d AttractAxis;  //Has attraction axis
            /// <summary>
            /// Each particle picks its AttractionPercent between these. It is the velocity gained
            /// per second along the unit vector toward Location.
            /// </summary>
            public float AttractionPercentMin;
            public float AttractionPercentMax;

            public ColourRGB StartColour;  //Colour of particles
            public ColourRGB EndColour;    //Colour of particles
            public ColourRGB StartColour2; //Colour of particles
            public ColourRGB EndColour2;   //Colour of particles
            /// <summary>
            /// With the flag clear, each start component is StartColour plus a random offset. With
            /// it set, the base is picked per component between StartColour and StartColour2, in
            /// whichever order puts the smaller value first.
            /// </summary>
            public bool StartCol2Unlocked; //if not set then make StartColour2 = StartColour
            public bool EndCol2Unlocked;   //if not set then make EndColour2 = EndColour
            public float StartAlpha;       //Alpha of particles
            public float EndAlpha;         //Alpha of particles
            public float StartSize;        //Size of particles in units
            public float EndSize;          //Size of particles in units

            //Position
            public sbyte Shape;       //point(0), circle(1), circle edge(2), rect(3), x_line(4), y_line(5,) xz_line(6) yz_line(7) entries(8)
            /// <summary>
            /// Divides every spread offset in CreateParticle, so larger values keep spawns closer
            /// to the base point. CreateParticle refuses to run when it is zero or negative.
            /// </summary>
            public float SpreadFactor;
            public float SpreadMin;   //for rectangle, this is the x, for everything else this is min spread
            public float SpreadMax;   //for rectangle, this is the y, for everything else this is max spread
            /// <summary>
            /// Tilt in degrees away from the X axis that a new velocity may take; CreateParticle
            /// converts it to radians.
            /// </summary>
            public float Angle;      //The direction angle (-Angle to Angle)(XZ)
            /// <summary>
            /// Emitter position. CreateParticle spawns particles around it and UpdateParticle uses
            /// it as the attraction target.
            /// </summary>
            public Vector3 Location;    //Used when emitting particles

            public bool UsingVelocity;
            public Math.Range3Var Velocity; //Velocity of the particles

            public bool UsingGravity;
            /// <summary>
            /// When active, each particle picks a vector from this range, and UpdateParticle adds
            /// that vector to its velocity every second.
            /// </summary>
            public Math.Range3Var Gravity;  //0: depth, 1: sideways, 2: up-down

            public bool UsingRotation;
            /// <summary>
            /// Per-second yaw, pitch and roll applied to the particle's position. Vector3.Transform
            /// rotates about the world origin, so particles circle the origin rather than Location.
            /// </summary>
            public Math.Range3Var Rotation;

            public bool UsingRotation2;
            /// <summary>
            /// Visual spin of each quad about its own centre; the angle grows as Rot2Val times the
            /// particle's Age.
            /// </summary>
            public Math.Range3Var Rotation2;

            public bool UsingVelocityRotation;
            /// <summary>
            /// Per-second rotation applied to the velocity vector. It bends the path without moving
            /// the particle directly.
            /// </summary>
            public Math.Range3Var VelocityRotation;

            public bool UsingTrig;           //If any trig funcs are being used
            /// <summary>
            /// Codes handled by CreateParticle are 1 sine, 2 cosine, 3 tangent, 4 sine squared and
            /// 5 negative sine squared; 0 turns the axis off. AfterParameterChanges sets UsingTrig
            /// from these.
            /// </summary>
            public sbyte[] TrigFuncs = new sbyte[3];           //Trig function to apply on particles x, y, z
            public float[] TrigAngs = new float[3];            //Trig angles to apply on particles x, y, z
            /// <summary>
            /// Only the Min component of each axis is read. TickUpdate advances TrigAngs by it per
            /// second, and CreateParticle scales the trig result by the Min of TrigAngMult.
            /// </summary>
            public Math.Range3Var TrigAngInc;        //angle incremement
            public Math.Range3Var TrigAngMult;       //value multiplier for function

            //extra
            public bool Draw_2D;           //Some particles must be drawn flat-on
            public bool DrawTwoSidedPolys; //Can be drawn either with two-sided polygons, or even display culled (GL_CULL_FACE), with most of the settings off, if there is a lot of opaque particles far back
            /// <summary>
            /// Filled by SetParmsSpreadEntries, which also derives the bounding box below. Shape 8
            /// maps a random entry into the spread range using that box.
            /// </summary>
            public IVector2d[] SpreadEntries;
            public int SpreadEntriesMinX, SpreadEntriesWidth, SpreadEntriesMinY, SpreadEntriesHeight;

            /// <summary>
            /// After the member-wise copy, the two three-element arrays and SpreadEntries are
            /// replaced with new arrays, so this object does not share those arrays with psp.
            /// psp.TrigFuncs and psp.TrigAngs must hold at least three elements.
            /// </summary>
            public void CopyFrom(ParticleSystemParms psp)
            {
                Utilities.DuckCopyShallowSlow(this, psp);

                //trig functions
                this.TrigFuncs = new sbyte[3];
                for (int i = 0; i < 3; i++)
                {
                    TrigFuncs[i] = psp.TrigFuncs[i];
                }

                this.TrigAngs = new float[3];
                for (int i = 0; i < 3; i++)
                {
                    TrigAngs[i] = psp.TrigAngs[i];
                }

                // A null source list stays null; otherwise each entry is rebuilt through the
                // IVector2d constructor.
                this.SpreadEntries = null;
                if (psp.SpreadEntries != null)
                {
                    this.SpreadEntries = new IVector2d[psp.SpreadEntries.Length];
                    for (int i = 0; i < psp.SpreadEntries.Length; i++)
                    {
                        this.SpreadEntries[i] = new IVector2d(psp.SpreadEntries[i]);
                    }
                }               
            }
        }

        /// <summary>
        /// One pool slot. Fields named Counter are changes per second, set at creation so the value
        /// reaches its end target at DyingAge; for example, Size 1, EndSize 3 and DyingAge 4 give
        /// SizeCounter 0.5.
        /// </summary>
        public struct Particle
        {
            /// <summary>
            /// UpdateParticle copies CurLocation here before moving it, so this holds the position
            /// from one tick earlier.
            /// </summary>
            public Vector3 PrevLocation;   //current and previous location
            public Vector3 CurLocation;    //current and previous location
            public Vector3 CurVelocity;    //current velocity

            /// <summary>
            /// Per-particle picks from the Gravity and Velocity ranges. VelVal scales the direction
            /// components, and GravVal is added to the velocity every second.
            /// </summary>
            public Vector3 GravVal;        //Gravity value for the particles
            public Vector3 VelVal;         //Velocity value for the particles

            /// <summary>
            /// Colour carries RGB plus the displayed alpha. ColourOnlyAlpha is white with the same
            /// alpha, for untinted drawing.
            /// </summary>
            public ColourRGBA Colour;          //current colour including BlendAlpha
            public ColourRGBA ColourOnlyAlpha; //current colour including only Alpha
            public ColourRGBA ColourCounter;   //current colour counter

            /// <summary>
            /// While set, alpha comes from BlendAlpha, which rises by one per second until it
            /// reaches StartAlpha.
            /// </summary>
            public BoolOneByte BlendingIn;   //Are we currently blending alpha/this particle in?
            public float BlendAlpha;       //Blending Alpha value
            public float Alpha;            //Current Alpha value
            public float AlphaCounter;     //Current alpha counter

            public float Size;             //Size value
            public float SizeCounter;      //Size counter

            public float Age;              //Age of particle
            public float DyingAge;         //how old will it be before it dies?

            public float AttractionPercent;//Attract to center percent

            public Vector3 RotVal;        //rotation values
            public Vector3 VelRotVal;     //velocity rotation values
            public Vector3 Rot2Val;       //rotation values for visual
        }

        /// <summary>
        /// Pool capacity. CreateGraphics may lower it to 32767, and every pool loop runs to this
        /// value, not to the array length.
        /// </summary>
        private int _maxParticles;
        private ParticleSystemParms _parms;
        private Particle[] _particles;
        private bool _created;

        private bool _stopped;
        private uint _particlesNumAlive; //Number of particles alive (After update)
        /// <summary>
        /// Only the update branch of TickUpdate moves this, so timeSinceLast is measured from the
        /// last update pass.
        /// </summary>
        private float _lastUpdate;       //Last time particles were updated
        private float _lastCreate;       //Last time particles were created
        /// <summary>
        /// Fractional particle count left over between creation passes and carried into the next
        /// one, so low rates still emit over time.
        /// </summary>
        private float _emissionResidue;

        /// <summary>
        /// Random spreads added through Misc.RandFloat to life, colour, alpha and size; ResetVars
        /// sets them to zero.
        /// </summary>
        private float _lifeCounter; //life randomizer
        private float[] _colourCounter = new float[3]; //colour randomizer
        private float _alphaCounter; //alpha randomizer
        private float _sizeCounter; //size randomizer

        /// <summary>
        /// Emitter position at the last spawn. CreateParticle uses it to spread spawns along the
        /// path the emitter moved since then.
        /// </summary>
        private Vector3 _prevLocation;

        private float _speedCounter; //speed randomizer

        /// <summary>
        /// Scratch vectors reused by UpdateParticle for the attraction target and direction.
        /// </summary>
        private Vector3 _particlesAttractLocation;
        private Vector3 _particlesAttractNormal;

        /// <summary>
        /// Limits the "No spread entries" error to three logs. ResetVars does not clear it.
        /// </summary>
        private int _createParticleShowedMessage; //show message only 3 times

        private Program _program;
        private QuadList _quadList;

        public bool IsCreated()
        {
            if (_created) { return true; }
            return false;
        }

        /// <summary>
        /// Returns the live copy, not a new one. Edits change the running system, and
        /// AfterParameterChanges must follow range edits to refresh the Using flags.
        /// </summary>
        public ParticleSystemParms GetParms()
        {
            return _parms;
        }

        /// <summary>
        /// Vector3 is a struct, so the caller receives a value copy.
        /// </summary>
        public Vector3 GetPrevLocationCopy()
        {
            return _prevLocation;
        }

        public int GetMaxParticles()
        {
            return _maxParticles;
        }

        /// <summary>
        /// Asserts that the pool exists unless canBeNull is true. The returned array is the live
        /// pool.
        /// </summary>
        public Particle[] GetParticles(bool canBeNull=false)
        {
            Log.Assert(canBeNull || this._particles != null, "");
            return _particles;
        }

        /// <summary>
        /// Builds one particle from the parms and from the emitter's movement since the last spawn.
        /// timeCounter is the tick length, must be positive, and is used to spread the spawn point
        /// along that movement. On any failed check it logs and returns a default Particle, whose
        /// Age is 0.
        /// </summary>
        public Particle CreateParticle(float timeCounter)
        {
            if (!_created || _particles == null)
            {
                Log.Error("Bad Parent");
                return new Particle();
            }
            if (_parms.SpreadFactor <= 0.0f)
            {
                Log.Error("Parent spread factor <= 0");
                return new Particle();
            }
            if (timeCounter <= 0.0f)
            {
                Log.Error("time counter<= 0");
                return new Particle();
            }

            Vector3 tempVec3;
            float fTemp1, fTemp2, spd;
            Particle p = new Particle();

            //Misc stuff            
            p.Age = 0.0f;

            // Lifetime is a pick between LifeMin and LifeMax plus the life randomizer, clamped to
            // P_MIN_LIFETIME..P_MAX_LIFETIME. Every rate computed below divides by DyingAge.
            _parms.LifeUse = Misc.RandRangeFloat(_parms.LifeMin, _parms.LifeMax);
            p.DyingAge = _parms.LifeUse + Misc.RandFloat(_lifeCounter);
            Misc.KeepInRangeFloat(ref p.DyingAge, P_MIN_LIFETIME, P_MAX_LIFETIME);

            if (p.DyingAge <= 0.0f)
            {
                p.DyingAge = 0.01f; //zero life not allowed
            }

            // Each optional range is sampled only when its Using flag is set. Otherwise the value
            // stays zero, so adding it in UpdateParticle has no effect.
            if (_parms.UsingGravity) { p.GravVal = Engine.Math.GetVector3FromRandRange3Var(_parms.Gravity); }
            else { p.GravVal = Vector3.Zero; }

            if (_parms.UsingVelocity) { p.VelVal = Engine.Math.GetVector3FromRandRange3Var(_parms.Velocity); }
            else { p.VelVal = Vector3.Zero; }

            if (_parms.UsingRotation) { p.RotVal = Engine.Math.GetVector3FromRandRange3Var(_parms.Rotation); }
            else { p.RotVal = Vector3.Zero; }

            if (_parms.UsingVelocityRotation) { p.VelRotVal = Engine.Math.GetVector3FromRandRange3Var(_parms.VelocityRotation); }
            else { p.VelRotVal = Vector3.Zero; }

            if (_parms.UsingRotation2) { p.Rot2Val = Engine.Math.GetVector3FromRandRange3Var(_parms.Rotation2); }
            else { p.Rot2Val = Vector3.Zero; }

            //Colour
            for (int i = 0; i < 3; i++) //for each colour
            {                
                // Start colour for each RGB component; StartCol2Unlocked chooses how the base
                // value is picked.
                if (!_parms.StartCol2Unlocked) //if we are using the same colour
                {
                    p.Colour.SetComponent(i, _parms.StartColour.GetComponent(i) + Misc.RandFloat(_colourCounter[i]));
                }
                else //we are using two random colours
                {
                    float col1;

                    if (_parms.StartColour.GetComponent(i) < _parms.StartColour2.GetComponent(i))
                    {
                        col1 = Misc.RandRangeFloat(_parms.StartColour.GetComponent(i), _parms.StartColour2.GetComponent(i));
                    }
                    else
                    {
                        col1 = Misc.RandRangeFloat(_parms.StartColour2.GetComponent(i), _parms.StartColour.GetComponent(i));
                    }

                    //then randomize
                    p.Colour.SetComponent(i, col1 + Misc.RandFloat(_colourCounter[i]));
                }

            }
            p.Colour.A = 1.0f; //due to how colour contr[0] works, this will always be at maximum
            // ColourOnlyAlpha starts white, and later only its alpha changes.
            p.ColourOnlyAlpha.SetWhite();

            //keep in 0.0f to 1.0f range
            p.Colour.Clamp();

            //colour counter
            for (int i = 0; i < 3; i++) //for each colour
            {              
                // Per-second rate that moves each component from its clamped start to the end
                // colour over DyingAge. For example, start 0.2, end 0.8 and DyingAge 2 give 0.3
                // per second.
                if (!_parms.EndCol2Unlocked) //if we are using the same colour
                {
                    p.ColourCounter.SetComponent(i, (_parms.EndColour.GetComponent(i) - p.Colour.GetComponent(i)) / p.DyingAge);
                }
                else //we are using two random colours
                {
                    float frnd;

                    if (_parms.EndColour.GetComponent(i) < _parms.EndColour2.GetComponent(i))
                    {
                        frnd = Misc.RandRangeFloat(_parms.EndColour.GetComponent(i), _parms.EndColour2.GetComponent(i));
                    }
                    else
                    {
                        frnd = Misc.RandRangeFloat(_parms.EndColour2.GetComponent(i), _parms.EndColour.GetComponent(i));
                    }

                    //then randomize
                    p.ColourCounter.SetComponent(i, (frnd - p.Colour.GetComponent(i)) / p.DyingAge);
                }    
            }

            //Alpha
            p.Alpha = _parms.StartAlpha + Misc.RandFloat(_alphaCounter);
            Misc.KeepInRangeFloat(ref p.Alpha, 0.0f, 1.0f);
            
            // Alpha uses the same scheme. UpdateParticle adds this rate per second once any
            // blend-in has finished.
            p.AlphaCounter = (_parms.EndAlpha - p.Alpha) / p.DyingAge;

            //Size
            p.Size = _parms.StartSize + Misc.RandFloat(_sizeCounter);
            Misc.KeepInRangeFloat(ref p.Size, P_MIN_SIZE, P_MAX_SIZE);
            
            p.SizeCounter = (_parms.EndSize - p.Size) / p.DyingAge;
    
            //Calculate last position
            tempVec3.X = (_parms.Location.X - _prevLocation.X) / timeCounter;
            tempVec3.Y = (_parms.Location.Y - _prevLocation.Y) / timeCounter;
            tempVec3.Z = (_parms.Location.Z - _prevLocation.Z) / timeCounter;

            // tempVec3 is the emitter's motion per second since _prevLocation, and the particle
            // starts at a random point along that motion. _prevLocation is set to Location after
            // each particle, so only the first particle of a pass gets this spread.
            p.CurLocation.X = _prevLocation.X + (tempVec3.X * Misc.RandFloat(timeCounter));
            p.CurLocation.Y = _prevLocation.Y + (tempVec3.Y * Misc.RandFloat(timeCounter));
            p.CurLocation.Z = _prevLocation.Z + (tempVec3.Z * Misc.RandFloat(timeCounter));

            //Position
            if (_parms.Shape == 0) //Point, no size
            {
                // Shape 0 offsets all three axes independently within the spread range, which
                // fills a box around the base point.
                p.CurLocation.X += Misc.RandRangeFloat(_parms.SpreadMin, _parms.SpreadMax) / _parms.SpreadFactor;
                p.CurLocation.Y += Misc.RandRangeFloat(_parms.SpreadMin, _parms.SpreadMax) / _parms.SpreadFactor;
                p.CurLocation.Z += Misc.RandRangeFloat(_parms.SpreadMin, _parms.SpreadMax) / _parms.SpreadFactor;
            }
            else if (_parms.Shape == 1 || _parms.Shape == 2) //Circle location around middle
            {
                float farc;
                float dist;

                // Shapes 1 and 2 work in the XY plane, at a random angle with radius (SpreadMax -
                // SpreadMin) / SpreadFactor. Shape 2 keeps that full radius, which gives an edge;
                // shape 1 takes a random distance from Misc.RandFloat of it.
                dist = (_parms.SpreadMax - _parms.SpreadMin) / _parms.SpreadFactor;
                farc = Misc.RandFloat(6.2831855f);

                if (_parms.Shape == 1)
                {
                    //Random distance within the radius
                    dist = Misc.RandFloat(dist);
                }

                p.CurLocation.X += (float)System.Math.Cos(farc) * (dist);
                p.CurLocation.Y += (float)System.Math.Sin(farc) * (dist);
            }
            else if (_parms.Shape == 3) //rectangle location, _parms.SpreadMin/Max are width/height
            {
                // RandomNumber(4) chooses a side, and any result other than 0, 1 or 2 takes the
                // last branch. Either X is fixed at SpreadMin or SpreadMax with Y random, or the
                // reverse, so particles land on the outline of a square spanning
                // SpreadMin..SpreadMax on both axes.
                int fs = Utilities.RandomNumber(4);

                if (fs == 0)
                {
                    p.CurLocation.X += (_parms.SpreadMin) / _parms.SpreadFactor;
                    p.CurLocation.Y += Misc.RandRangeFloat(_parms.SpreadMin, _parms.SpreadMax) / _parms.SpreadFactor;
                }
                else if (fs == 1)
                {
                    p.CurLocation.X += (_parms.SpreadMax) / _parms.SpreadFactor;
                    p.CurLocation.Y += Misc.RandRangeFloat(_parms.SpreadMin, _parms.SpreadMax) / _parms.SpreadFactor;
                }
                else if (fs == 2)
                {
                    p.CurLocation.X += Misc.RandRangeFloat(_parms.SpreadMin, _parms.SpreadMax) / _parms.SpreadFactor;
                    p.CurLocation.Y += (_parms.SpreadMin) / _parms.SpreadFactor;
                }
                else
                {
                    p.CurLocation.X += Misc.RandRangeFloat(_parms.SpreadMin, _parms.SpreadMax) / _parms.SpreadFactor;
                    p.CurLocation.Y += (_parms.SpreadMax) / _parms.SpreadFactor;
                }
            }
            else if (_parms.Shape == 4)
            {
                //x
                p.CurLocation.X += Engine.Misc.RandRangeFloat(_parms.SpreadMin, _parms.SpreadMax, true) / _parms.SpreadFactor;
            }
            else if (_parms.Shape == 5)
            {
                //y
                p.CurLocation.Y += Engine.Misc.RandRangeFloat(_parms.SpreadMin, _parms.SpreadMax, true) / _parms.SpreadFactor;
            }
            else if (_parms.Shape == 6)
            {
                //xz
                p.CurLocation.X += Engine.Misc.RandRangeFloat(_parms.SpreadMin, _parms.SpreadMax, true) / _parms.SpreadFactor;
                // Shape 6 offsets X and Z independently, giving a flat patch in the XZ plane;
                // shape 7 below does the same in YZ.
                p.CurLocation.Z += Engine.Misc.RandRangeFloat(_parms.SpreadMin, _parms.SpreadMax, true) / _parms.SpreadFactor;
            }
            else if (_parms.Shape == 7)
            {
                //yz
                p.CurLocation.Y += Engine.Misc.RandRangeFloat(_parms.SpreadMin, _parms.SpreadMax, true) / _parms.SpreadFactor;
                p.CurLocation.Z += Engine.Misc.RandRangeFloat(_parms.SpreadMin, _parms.SpreadMax, true) / _parms.SpreadFactor;
            }
            else if (_parms.Shape == 8)
            {
                // Shape 8 needs at least two entries and a box with nonzero width and height. Each
                // entry's place in the box becomes a fraction mapped onto SpreadMin..SpreadMax: a
                // box from X 2 with width 8 and entry X 6 give 0.5, and with a spread range of -4
                // to 4 the result is 0.5*8-4 = 0 before SpreadFactor. Both axes map onto the same
                // range, so the result fills a square whatever the box's proportions.
                if ((_parms.SpreadEntries != null) && (_parms.SpreadEntries.Length > 1) && (_parms.SpreadEntriesWidth > 0) && (_parms.SpreadEntriesHeight > 0))
                {
                    int fs = Utilities.RandomNumber(_parms.SpreadEntries.Length);

                    float xfrac = _parms.SpreadEntries[fs].X - _parms.SpreadEntriesMinX;
                    xfrac /= _parms.SpreadEntriesWidth;

                    float yfrac = _parms.SpreadEntries[fs].Y - _parms.SpreadEntriesMinY;
                    yfrac /= _parms.SpreadEntriesHeight;

                    float multval = _parms.SpreadMax - _parms.SpreadMin;

                    p.CurLocation.X += (((xfrac * multval) + _parms.SpreadMin) / _parms.SpreadFactor);
                    p.CurLocation.Y += (((yfrac * multval) + _parms.SpreadMin) / _parms.SpreadFactor);
                }
                else if (_createParticleShowedMessage < 3)
                {
                    // When no entries are usable the position gets no offset, and the error is
                    // logged at most three times over the instance's life.
                    Log.Error("No spread entries");
                    _createParticleShowedMessage++;
                }
            }
            
            //Save prev location
            _prevLocation.X = _parms.Location.X;
            _prevLocation.Y = _parms.Location.Y;
            _prevLocation.Z = _parms.Location.Z;

            //Velocity
            fTemp1 = Misc.RandFloat(6.2831855f); //angle
            // fTemp1 is a random angle around the X axis, and fTemp2 is a random tilt away from
            // it, converted from degrees. With a tilt of 0 the direction lies wholly on X, and a
            // tilt of 90 lies in the YZ plane; VelVal then scales each axis.
            fTemp2 = Misc.RandFloat(_parms.Angle) * 0.017453292f; //angle

            p.CurVelocity.X = (float)(System.Math.Cos(fTemp2) * (p.VelVal.X));
            p.CurVelocity.Y = (float)(System.Math.Sin(fTemp2) * System.Math.Cos(fTemp1) * (p.VelVal.Y));
            p.CurVelocity.Z = (float)(System.Math.Sin(fTemp2) * System.Math.Sin(fTemp1) * (p.VelVal.Z));
    
            //Speed
            spd = ((_parms.Speed + Misc.RandFloat(_speedCounter)));
            Misc.KeepInRangeFloat(ref spd, P_MIN_SPEED, P_MAX_SPEED);
            p.CurVelocity.X *= spd;
            p.CurVelocity.Y *= spd;
            p.CurVelocity.Z *= spd;

            //Attraction
            p.AttractionPercent = Misc.RandRangeFloat(_parms.AttractionPercentMin, _parms.AttractionPercentMax);

            //Trig
            if (_parms.UsingTrig)
            {
                // Trig offsets shift the spawn point on each axis by the function of that axis's
                // shared TrigAngs angle, times the Min of TrigAngMult. TickUpdate advances those
                // angles, so successive spawns trace a wave; for example, function 1, angle π/2
                // and multiplier 3 add 3 to that axis.
                for (int i = 0; i < 3; ++i)
                {                    
                    if (_parms.TrigFuncs[i] > 0)
                    {
                        float fTrigVal = 0.0f;

                        switch (_parms.TrigFuncs[i])
                        {
                            case 1: //sine
                            case 4: //sine squared
                            case 5: //negative sine squared
                                fTrigVal = (float)System.Math.Sin(_parms.TrigAngs[i]);
                                // Codes 4 and 5 square the sine, and 5 then negates it. Code 1
                                // stays a plain sine because it is below 4.
                                if (_parms.TrigFuncs[i] >= 4) //Sine squared
                                {
                                    fTrigVal *= fTrigVal;
                                    if (_parms.TrigFuncs[i] == 5)
                                    {
                                        fTrigVal = -fTrigVal;
                                    }
                                }
                                break;
                            case 2: //cosine
                                fTrigVal = (float)System.Math.Cos(_parms.TrigAngs[i]);
                                break;
                            case 3: //tangent
                                fTrigVal = (float)System.Math.Tan(_parms.TrigAngs[i]);
                                break;
                        }
                        fTrigVal *= _parms.TrigAngMult.GetComponent(i).Min;
                        switch (i)
                        {
                            case 0:
                                p.CurLocation.X += fTrigVal;
                                break;
                            case 1:
                                p.CurLocation.Y += fTrigVal;
                                break;
                            case 2:
                                p.CurLocation.Z += fTrigVal;
                                break;
                        }
                    }
                }
            }

            //blending
            p.BlendingIn = (BoolOneByte)_parms.BlendIn;
            // Blend-in starts from zero alpha, and BlendingIn copies the parms flag.
            p.BlendAlpha = 0;

            return p;
        }
        

        /// <summary>
        /// Advances one particle by timeCounter seconds and returns whether it is still alive.
        /// Ageing comes first: a particle whose Age reaches DyingAge is marked free with
        /// P_DEATH_AGE, and nothing else changes.
        /// </summary>
        public bool UpdateParticle(ref Particle p, float timeCounter)
        {
            if (!_created || _particles == null)
            {
                Log.Error("Bad Parent");
                return false;
            }

            p.Age += timeCounter;
            if (p.Age >= p.DyingAge)
            {
                p.Age = P_DEATH_AGE;
                return false;
            }

            // Position moves with the velocity from before this tick; gravity then changes the
            // velocity for the next tick.
            p.PrevLocation.X = p.CurLocation.X;
            p.PrevLocation.Y = p.CurLocation.Y;
            p.PrevLocation.Z = p.CurLocation.Z;

            p.CurLocation.X += p.CurVelocity.X * timeCounter;
            p.CurLocation.Y += p.CurVelocity.Y * timeCounter;
            p.CurLocation.Z += p.CurVelocity.Z * timeCounter;

            p.CurVelocity.X += p.GravVal.X * timeCounter;
            p.CurVelocity.Y += p.GravVal.Y * timeCounter;
            p.CurVelocity.Z += p.GravVal.Z * timeCounter;

            if (_parms.HasAttraction)
            {
                // The pull runs from the particle to Location on the enabled axes only, and is
                // normalized so that AttractionPercent alone sets its strength. For example,
                // AttractionPercent 2 over a 0.5 s tick adds 1 unit of speed toward Location.
                _particlesAttractLocation.X = this._parms.Location.X;
                _particlesAttractLocation.Y = this._parms.Location.Y;
                _particlesAttractLocation.Z = this._parms.Location.Z;

                if (_parms.AttractAxis.X)
                {
                    _particlesAttractNormal.X = _particlesAttractLocation.X - p.CurLocation.X;
                }
                else { _particlesAttractNormal.X = 0.0f; }
                if (this._parms.AttractAxis.Y)
                {
                    _particlesAttractNormal.Y = _particlesAttractLocation.Y - p.CurLocation.Y;
                }
                else { _particlesAttractNormal.Y = 0.0f; }
                if (this._parms.AttractAxis.Z)
                {
                    _particlesAttractNormal.Z = _particlesAttractLocation.Z - p.CurLocation.Z;
                }
                else { _particlesAttractNormal.Z = 0.0f; }

                //Normalize for scaling
                _particlesAttractNormal.Normalize();
                
                p.CurVelocity.X += (_particlesAttractNormal.X * p.AttractionPercent) * timeCounter;
                p.CurVelocity.Y += (_particlesAttractNormal.Y * p.AttractionPercent) * timeCounter;
                p.CurVelocity.Z += (_particlesAttractNormal.Z * p.AttractionPercent) * timeCounter;
            }

            if (_parms.UsingRotation)
            {
                // Yaw, pitch and roll here are RotVal per second times the tick, and the matrix
                // turns CurLocation about the world origin.
                Matrix fMat = Matrix.CreateFromYawPitchRoll(p.RotVal.X * timeCounter, p.RotVal.Y * timeCounter, p.RotVal.Z * timeCounter);               
                p.CurLocation = Vector3.Transform(p.CurLocation, fMat);
            }

            if (_parms.UsingVelocityRotation)
            {
                // The velocity is turned by the same per-tick scheme. A pure rotation keeps the
                // speed unchanged.
                Matrix fMat2 = Matrix.CreateFromYawPitchRoll(p.VelRotVal.X * timeCounter, p.VelRotVal.Y * timeCounter, p.VelRotVal.Z * timeCounter);
                p.CurVelocity = Vector3.Transform(p.CurVelocity, fMat2);
            }

            //colour and other attrs
            p.Colour.R += p.ColourCounter.R * timeCounter;
            p.Colour.G += p.ColourCounter.G * timeCounter;
            p.Colour.B += p.ColourCounter.B * timeCounter;

            // Colour above and size here follow their per-second rates; alpha is handled below,
            // depending on blend-in.
            p.Size += p.SizeCounter * timeCounter;

            if ((bool)p.BlendingIn)
            {
                p.BlendAlpha += timeCounter;

                // When blend-in reaches StartAlpha, alpha passes to the normal rate, which is
                // recomputed over the remaining life so it still ends at EndAlpha. For example,
                // StartAlpha 0.5 is reached after 0.5 s, and with DyingAge 3 the rate becomes
                // (EndAlpha - 0.5) / 2.5.
                if (p.BlendAlpha >= _parms.StartAlpha)
                {
                    p.BlendingIn = (BoolOneByte)false;
                    p.Alpha = p.BlendAlpha;
                    if (p.DyingAge > p.Age) //dying age could potentially equal age
                    {
                        p.AlphaCounter = (_parms.EndAlpha - p.Alpha) / (p.DyingAge - p.Age);
                    }
                }

                p.Colour.A = p.BlendAlpha;
                p.ColourOnlyAlpha.A = p.BlendAlpha;
            }
            else //not blending in
            {
                p.Alpha += p.AlphaCounter * timeCounter;
                p.Colour.A = p.Alpha;
                p.ColourOnlyAlpha.A = p.Alpha;
            }

            //keep in 0.0f to 1.0f range
            p.Colour.Clamp();

            return true;
        }

        /// <summary>
        /// Only stores the program; the system has no pool until Create.
        /// </summary>
        public Particles(Program program)
        {
            _program = program;
            ResetVars();
        }

        /// <summary>
        /// Returns every field to the uncreated state and installs a fresh, empty
        /// ParticleSystemParms. It does not release the quad list, so Destroy handles that before
        /// calling it.
        /// </summary>
        public void ResetVars()
        {
            _particles=null;
            _maxParticles = 0;

            _parms = new ParticleSystemParms();

            _particles = null;
            _created = false;

            _stopped = false;
            _particlesNumAlive = 0;
            _lastUpdate = 0.0f;
            _lastCreate = 0.0f;
            _emissionResidue = 0.0f;

            _lifeCounter = 0.0f;
            for (int iter = 0; iter < 3; iter++)
            {
                _colourCounter[iter] = 0.0f;
            }            
            _alphaCounter = 0.0f;
            _sizeCounter = 0.0f;

            _prevLocation = Vector3.Zero;

            _speedCounter = 0.0f;

            _particlesAttractLocation = Vector3.Zero;
            _particlesAttractNormal = Vector3.Zero;

        }

        /// <summary>
        /// Call after program full graphics init
        /// </summary>
        /// <param name="maxParticles"></param>
        /// <param name="psp">Must be allocated. This is copied so it can be released after</param>
        /// <param name="releaseIfNeeded"></param>
        /// <returns></returns>
        public bool Create(int maxParticles, ParticleSystemParms psp, bool releaseIfNeeded)
        {
            // All checks run before any state changes, so a failed Create leaves an existing
            // system as it was.
            if (psp == null) { Log.Error("No parms"); return false; }
            if (maxParticles <= 0) { Log.Error("Bad num max particles [" + maxParticles.ToString() + "]"); return false; }
            if (_created && !releaseIfNeeded) { Log.Error("System already created"); return false; }

            // Destroy ends in ResetVars, which is why the parms and location are set after it.
            if (_created) { Destroy(true); }

            _parms = new ParticleSystemParms();
            _parms.CopyFrom(psp);

            _maxParticles = maxParticles;
            // Seeding _prevLocation with the start location keeps the first spawns from being
            // spread along a path from the origin.
            _prevLocation = psp.Location;

            this._particles = new Particle[maxParticles];

            _created = true;

            // All slots start free, and then the Using flags are derived from the copied ranges.
            InitAllParticles();

            AfterParameterChanges();

            //graphic quad list
            if (_program._graphics != null && _program._graphics.IsGraphicsDeviceReady())
            {
                // Without a ready device no quad list is built, and CreateGraphics must be called
                // before Render can draw anything.
                CreateGraphics();
            }

            return true;
        }

        /// <summary>
        /// Marks every slot up to _maxParticles free by resetting it to a default Particle with Age
        /// P_DEATH_AGE.
        /// </summary>
        public bool InitAllParticles()
        {
            if (!_created || _particles == null)
            {
                Log.ErrorNotSetup();
                return false;
            }

            for (int iter = 0; iter < _maxParticles; iter++)
            {
                _particles[iter] = new Particle();
                _particles[iter].Age = P_DEATH_AGE;
            }

            return true;
        }

        /// <summary>
        /// Refreshes the derived Using flags from the current ranges and TrigFuncs, and does
        /// nothing before Create. Any nonzero TrigFuncs entry, including a negative one, turns
        /// UsingTrig on.
        /// </summary>
        public void AfterParameterChanges()
        {
            if (!_created) { return; }

            _parms.UsingGravity = Math.CheckIfRange3VarActive(_parms.Gravity);
            _parms.UsingVelocity = Math.CheckIfRange3VarActive(_parms.Velocity);
            _parms.UsingRotation = Math.CheckIfRange3VarActive(_parms.Rotation);
            _parms.UsingRotation2 = Math.CheckIfRange3VarActive(_parms.Rotation2);
            _parms.UsingVelocityRotation = Math.CheckIfRange3VarActive(_parms.VelocityRotation);

            if (_parms.TrigFuncs[0] == 0 && _parms.TrigFuncs[1] == 0 && _parms.TrigFuncs[2] == 0)
            {
                _parms.UsingTrig = false;
            }
            else { _parms.UsingTrig = true; }
        }

        /// <summary>
        /// Drops the pool, and with graphicsAlso the quad list too, then resets everything. It can
        /// also be called on an instance that was never created.
        /// </summary>
        public void Destroy(bool graphicsAlso)
        {
            if (!_created && _particles != null)
            {
                Log.Error("Particles exist, but not created");
                //still release
            }

            _particles = null;

            if (graphicsAlso)
            {
                DestroyGraphics();
            }
            else //sometimes a bit of additional cleanup
            {
                // Without graphicsAlso, a quad list that is still live is dropped without its
                // Destroy call, and the error is logged.
                if (_quadList != null)
                {
                    Log.Error("Quad list was not released.");
                    _quadList = null; //Quad list must be destoryed before this is called. Can't let it be as it will be confused later
                }

            }

            ResetVars();
        }

        /// <summary>
        /// Builds a quad list with one quad per pool slot; an existing list is destroyed first.
        /// </summary>
        public bool CreateGraphics()
        {
            if (_maxParticles <= 0) { Log.ErrorNotSetup(); return false; }
            if (_quadList != null) { Log.Error("Quad list already exists."); DestroyGraphics(); }

            if (_maxParticles > 32767) //can't be bigger, due to conversion of this num to short vals. Perhaps allocate memory differently, but really thousands of particle systems are pointless
            {
                Log.Error("Too many particles. Reducing...");
                // Only _maxParticles is lowered. The pool array keeps its length, and pool loops
                // then use only its first 32767 slots.
                _maxParticles = 32767;
            }

            _quadList = new QuadList(_program, QuadList.Type.PosColTex, (short)_maxParticles, null);

            return true;
        }

        public void DestroyGraphics()
        {
            if (this._quadList != null)
            {
                this._quadList.Destroy();
                this._quadList = null;
            }
        }

        /// <summary>
        /// Runs one frame at absolute time: it advances the trig angles, updates live particles,
        /// then spawns new ones. It returns -1 if not created, 0 when an update-only system has no
        /// live particles, and 1 otherwise. A createOnly of 1 skips updating and forces a spawn
        /// pass that starts from InitCreateNum; other nonzero values also skip updating and use
        /// InitCreateNum, but spawn only if TickMethod allows.
        /// </summary>
        public sbyte TickUpdate(float time, sbyte createOnly)
        {
            if (!_created || _particles == null) { return -1; }

            int iter;
            uint numToCreate;
            float timeSinceLast;
            float numCreateTemp;

            if (createOnly != 0)
            {
                numCreateTemp = _parms.InitCreateNum;
            }
            else
            {
                numCreateTemp = _parms.TickCreateNum;
            }

            // timeSinceLast is measured from _lastUpdate, which only the update branch below
            // moves.
            timeSinceLast = time - _lastUpdate;

            //Angles
            for (int i = 0; i < 3; ++i)
            {
                if (_parms.TrigFuncs[i] > 0)
                {
                    // Angles wrap into 0..2π once per call; for example, 6.0 plus 0.5 gives 6.5,
                    // which becomes about 0.217.
                    _parms.TrigAngs[i] += ((_parms.TrigAngInc.GetComponent(i).Min * timeSinceLast));
                    
                    if (_parms.TrigAngs[i] > 6.2831855f)
                    {
                        _parms.TrigAngs[i] -= 6.2831855f;
                    }
                    else if (_parms.TrigAngs[i] < 0.0f)
                    {
                        _parms.TrigAngs[i] += 6.2831855f;
                    }
                }
            }

            //Update old particles
            if (createOnly == 0 && (_parms.TickMethod == PS_UPDATE_ONLY || _parms.TickMethod == PS_CREATE_AND_UPDATE))
            {
                // The alive count is rebuilt from zero, so it counts only particles that survived
                // this update.
                this._lastUpdate = time;
                this._particlesNumAlive = 0;
                
                //update and count number of particles alive
                for (iter = 0; iter < _maxParticles; iter++)
                {
                    // Free slots are skipped, and UpdateParticle frees any particle that reaches
                    // its dying age.
                    if (_particles[iter].Age > P_DEATH_AGE)
                    {
                        if (UpdateParticle(ref _particles[iter], timeSinceLast))
                        {
                            _particlesNumAlive++;
                        }
                    }
                }

                // Returns 0 when an update-only pass leaves no living particles. Systems that also
                // create particles go on to the creation step so an empty system can refill.
                if (_particlesNumAlive == 0 && _parms.TickMethod == PS_UPDATE_ONLY)
                {
                    return 0;
                }
            }

            //create new particles
            if (createOnly == 1 || _parms.TickMethod == PS_CREATE_ONLY || _parms.TickMethod == PS_CREATE_AND_UPDATE)
            {
                bool doParticle = true;
                // ParticlesRate holds back spawning only after the first pass, because _lastCreate
                // starts at 0.
                if (_lastCreate > 0.0f)
                {
                    if (time - _lastCreate < _parms.ParticlesRate) //Particle rate not exceeded yet
                    {
                        doParticle = false;
                    }
                }

                if (doParticle)
                {
                    _lastCreate = time;               

                    // Fractional counts carry over between passes. With TickCreateNum 0,
                    // ParticlesPerSec 30, timeSinceLast 0.05 and residue 0.4 the total is 1.9, so
                    // one particle spawns and 0.9 carries over; the total is capped at
                    // _maxParticles first.
                    numCreateTemp += (float)_parms.ParticlesPerSec * timeSinceLast + _emissionResidue;
                    if (numCreateTemp > _maxParticles)
                    {
                        numCreateTemp = _maxParticles;
                    }
                    numToCreate = (uint)(numCreateTemp);

                    if (!_stopped)
                    {
                        _emissionResidue = numCreateTemp - numToCreate;
                    }
                    else //stopped
                    {
                        // While stopped, the whole count, already capped at _maxParticles, is held
                        // as residue and nothing spawns.
                        _emissionResidue = numCreateTemp;
                        numToCreate = 0;
                    }

                    // When nothing spawns, the previous location still follows the emitter, so the
                    // next spawn's path covers only the latest tick.
                    if (numToCreate < 1)
                    {
                        _prevLocation.X = _parms.Location.X;
                        _prevLocation.Y = _parms.Location.Y;
                        _prevLocation.Z = _parms.Location.Z;
                    }
                    else //Make particles
                    {
                        // Free slots are filled in index order until the count is used up or the
                        // pool ends. Requests beyond the free slots are dropped.
                        for (iter = 0; iter < _maxParticles; iter++)
                        {
                            if (numToCreate == 0) { break; }
                            if (_particles[iter].Age <= P_DEATH_AGE)
                            {
                                _particles[iter] = CreateParticle(timeSinceLast);
                                numToCreate--;
                            }
                        }
                    }
                }
            }

            return 1;
        }

        /// <summary>
        /// Sets up render state for this emitter, draws it, and restores what it changed. It
        /// returns false without drawing when the device is not ready or the system is not created.
        /// </summary>
        public bool Render()
        {
            if (_program._graphics == null || !_program._graphics.IsGraphicsDeviceReady()) { return false; }
            if (!_created || _particles == null) { return false; }

            //backup
            bool depthChanged = false;
            bool lightingChanged = false;

            // Depth is turned off only for 3D particles. The helpers report whether they changed
            // anything, so only changed settings are restored below.
            if (!_parms.Draw_2D)
            {
                depthChanged = _program._graphics.TurnOffDepthBufferIfNeeded();
            }
            lightingChanged = _program._graphics.TurnOffLightingIfNeeded();

            bool twoSidedBackup = _program._graphics.AreTwoSidedPolygonsOn();

            if (_parms.DrawTwoSidedPolys != twoSidedBackup)
            {
                _program._graphics.ShowTwoSidedPolygons(_parms.DrawTwoSidedPolys);
            }

            //blending - do once before beginning
            switch (_parms.BlendType)
            {
                // BlendType picks the blend state. Any value outside 0 to 5 logs an error, and
                // drawing goes ahead with whatever state is already set.
                case 0: //plus
                    _program._graphics.EnableBlendingType(Graphics.BlendStateType.SourceAlpha_One); //(premultipliedAlpha can)
                    break;
                case 1: //plus destination
                    _program._graphics.EnableBlendingType(Graphics.BlendStateType.DestinationColour_One); //(premultipliedAlpha can)
                    break;
                case 2: //subtract
                    _program._graphics.EnableBlendingType(Graphics.BlendStateType.InverseDestinationColour_SourceColor); //(premultipliedAlpha can)
                    break;
                case 3: //subtract fog
                    _program._graphics.EnableBlendingType(Graphics.BlendStateType.Zero_InverseSourceColor); //(premultipliedAlpha can)
                    break;
                case 4: //over
                    _program._graphics.EnableBlendingType(Graphics.BlendStateType.SourceAlpha_InverseSourceAlpha); //(is_premultipliedAlpha can be true or false)
                    break;
                case 5: //additive
                    _program._graphics.EnableBlendingType(Graphics.BlendStateType.SourceAlphaSaturate_InverseSourceAlpha); //(is_premultipliedAlpha can be true or false)
                    break;
                default:
                    Log.Error("Unsupported blend type: " + _parms.BlendType.ToString());
                    break;
            }

            _program._graphics.BeginRendering(false, false);
            RenderParticles();
            _program._graphics.EndRendering();

            if (_parms.DrawTwoSidedPolys != twoSidedBackup)
            {
                _program._graphics.ShowTwoSidedPolygons(twoSidedBackup);
            }

            // Blending is disabled afterwards, whatever its state was before Render.
            _program._graphics.DisableBlending();

            //restore
            if (!_parms.Draw_2D)
            {
                if (depthChanged)
                {
                    _program._graphics.TurnOnDepthBuffer();
                }
            }

            if (lightingChanged)
            {
                _program._graphics.TurnOnLighting();
            }

            return true;
        }

        /// <summary>
        /// Writes each live particle into the quad at the same index as its pool slot, then draws
        /// the whole list. The texture is swapped only when it differs from the list's current one.
        /// </summary>
        private void RenderParticles()
        {
            if (_quadList == null) { Log.ErrorNotSetup(); return; }

            //Set texture, if used
            if (_parms.Texture != null)
            {
                if (_quadList.GetTexture() != _parms.Texture)
                {
                    _quadList.SetTexture(_parms.Texture);
                }
            }
            else //set to null if used
            {
                if (_quadList.GetTexture() != null) { _quadList.SetTexture(null); }
            }

            TexCoords tcs=new TexCoords(0,0,1,1);

            for (int iter = 0; iter < _maxParticles; iter++)
            {
                ref Particle cp = ref _particles[iter];
                // ts is half the size, so a particle of Size 2 at X 5 spans X 4 to 6.
                float ts = cp.Size / 2;

                //If this is blending alpha in
                if ((bool)cp.BlendingIn)
                {
                    // The displayed alpha is written back into the pool for every slot, live or
                    // free.
                    cp.Colour.A = cp.BlendAlpha;
                    cp.ColourOnlyAlpha.A = cp.BlendAlpha;
                }
                else //use normal alpha
                {
                    cp.Colour.A = cp.Alpha;
                    cp.ColourOnlyAlpha.A = cp.Alpha;
                }

                if (cp.Age > P_DEATH_AGE)
                {
                    if (_parms.Draw_2D) //no XZ for this - it's all facing camera
                    {
                        _quadList.SetQuadPosition3D(iter, Texture.Axis.XY, cp.CurLocation.X - ts, (cp.CurLocation.Y - ts), cp.CurLocation.Z, cp.CurLocation.X + ts, cp.CurLocation.Y + ts, cp.CurLocation.Z);
                        _quadList.SetQuadTextureCoordinates(iter, tcs);                        
                    }
                    else //For 3d
                    {
                        // The 3D branch passes the Y + ts corner first and the 2D branch passes Y
                        // - ts first, so the two modes give the Y corners in opposite order.
                        _quadList.SetQuadPosition3D(iter, Texture.Axis.XY, cp.CurLocation.X - ts, (cp.CurLocation.Y + ts), cp.CurLocation.Z, cp.CurLocation.X + ts, cp.CurLocation.Y - ts, cp.CurLocation.Z);
                        _quadList.SetQuadTextureCoordinates(iter, tcs);
                    }

                    if (_parms.UsingRotation2)
                    {
                        // Rotation2 angles grow with Age. Each corner that reports wasSet is moved
                        // to the particle centre, rotated, and moved back, so the quad spins in
                        // place.
                        Matrix m = MatrixExtensions.CreateRotationXYZ(cp.Rot2Val.X * cp.Age, cp.Rot2Val.Y * cp.Age, cp.Rot2Val.Z * cp.Age);
                       
                        for (int c = 0; c < 4; c++)
                        {
                            bool wasSet;
                            ref Vector3 v = ref _quadList.GetQuadVertexPosition(iter, c, out wasSet);
                            if (wasSet)
                            {
                                v -= cp.CurLocation;
                                v = Vector3.Transform(v, m);
                                v += cp.CurLocation;
                            }
                        }
                    }

                    //Colour
                    if (_parms.BlendType == 1) //Need premult alpha
                    {
                        // BlendType 1 premultiplies RGB by alpha; for example, (1, 0.5, 0) at
                        // alpha 0.5 becomes (0.5, 0.25, 0).
                        _quadList.SetQuadColour(iter, new Color( cp.Colour.R * cp.Colour.A, cp.Colour.G * cp.Colour.A, cp.Colour.B * cp.Colour.A, cp.Colour.A ));
                    }
                    else if (_parms.UseColour)
                    {
                        _quadList.SetQuadColour(iter, cp.Colour);
                    }
                    else
                    {
                        _quadList.SetQuadColour(iter, cp.ColourOnlyAlpha);
                    }
                }                
            }

           _quadList.Render();
        }


        /// <summary>
        /// Copies the entries into psp and records their bounding box for Shape 8. Null or empty
        /// input clears the list and leaves the stored box unchanged.
        /// </summary>
        public static void SetParmsSpreadEntries(ParticleSystemParms psp, IVector2d[] entries)
        {
            if (psp == null) { return; }

            if (entries == null || entries.Length == 0)
            {
                psp.SpreadEntries = null;
                return;
            }

            psp.SpreadEntries = new IVector2d[entries.Length];
            Array.Copy(entries, psp.SpreadEntries, entries.Length);

            // The box starts inverted at ±10000, so the first entry sets both bounds. Entries (2,
            // 3) and (10, 7) give MinX 2, Width 8, MinY 3 and Height 4; a single entry gives width
            // and height 0, which Shape 8 rejects.
            int xMin = 10000, xMax = -10000, yMin = 10000, yMax = -10000;
            for (int iter = 0; iter < psp.SpreadEntries.Length; iter++)
            {
                if (psp.SpreadEntries[iter].X < xMin) { xMin = psp.SpreadEntries[iter].X; }
                if (psp.SpreadEntries[iter].X > xMax) { xMax = psp.SpreadEntries[iter].X; }
                if (psp.SpreadEntries[iter].Y < yMin) { yMin = psp.SpreadEntries[iter].Y; }
                if (psp.SpreadEntries[iter].Y > yMax) { yMax = psp.SpreadEntries[iter].Y; }
            }
            psp.SpreadEntriesMinX = xMin;
            psp.SpreadEntriesWidth = xMax - xMin;
            psp.SpreadEntriesMinY = yMin;
            psp.SpreadEntriesHeight = yMax - yMin;
        }

    }
}
