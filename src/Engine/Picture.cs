using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Newtonsoft.Json;
using System.Reflection;

namespace Engine
{
	public class Picture
	{
		public delegate string TEXTURE_FILE_OVERWRITE_CB(string path, string filename);

		// transition
		public enum TransType
		{
			FIXED = 0,
			LOOP,
			PING_PONG,
			SIN,
			RANDOM
		}

		private Program _program;
		private string _path; // path to pic
		private bool _graphicsCreated;
		private Dimension _drawArea; // the screen coordinates to draw in
		private const sbyte SET_SETUP_OK = 101;
		private const sbyte STAGE_SETUP_OK = 102;
		private static TEXTURE_FILE_OVERWRITE_CB? _textureFileOverwriteCB = null;

		///////////////////////////////////////////////////////////////////////////
		public class PictureTexture
		{
			public string path;
			public string filename;
			public Texture? texp;
		}

		private List<PictureTexture> _textures = new List<PictureTexture>();

		///////////////////////////////////////////////////////////////////////////
		public class PictureStagePosVars
		{
			public float transTrav; // between 0.0f and 1.0f
			public sbyte transDir; // -1 means back, 1 means onward
			public Dimension transCurArea; // calc each trans tick
			public Vector2 transRandomPos; // for random type picts - changes during trand moves - amount to subtract from mainArea.x and .y for multiple sprites
		}

		public class PictureStageRotVars
		{
			public float angle;
			public float trav;
			public sbyte dir;
		}

		public class PictureStageAlphaVars
		{
			public float[] fullShownTimes; // total time before going to next pic (including fade and pause)
			public float[] fadeInTimes;
			public float[] fadeOutTimes;
			public float[] shownTimes; // the time spent at full alpha
			public float[] pauseTimes; // amount of time blank at end of stage
			public float throbVar; // if throb is used
			public float throbAng; // for sine throb
			public PictureStageAlphaVars()
			{
				fullShownTimes = new float[2]{0f,0f};
				fadeInTimes = new float[2]{0f,0f};
				fadeOutTimes = new float[2]{0f,0f};
				shownTimes = new float[2]{0f,0f};
				pauseTimes = new float[2]{0f,0f};
			}
		}

		public class PictureStageTCVars
		{
			public TexCoords tcCur;
			public TexCoords tvCurXM1; // textured to x-manual tile max 1
			public TexCoords tvCurXM2; // textured to x-manual tile max 2
			public TexCoords tvCurYM1; // textured to y-manual tile max 1
			public TexCoords tvCurYM2; // textured to y-manual tile max 2
			public TexCoords tvCurXYM1; // textured to xy-manual tile max 1
			public TexCoords tvCurXYM2; // textured to xy-manual tile max 2
			public TexCoords tvCurXYM3; // textured to xy-manual tile max 3
			public TexCoords tvCurXYM4; // textured to xy-manual tile max 4

			public void UpdateCurrentTexCoords(in Vector2 manualTile)
			{
				tvCurXM1 = new TexCoords(tcCur.TU1, tcCur.TV1, tcCur.TU1 + manualTile.X, tcCur.TV2);
				tvCurXM2 = new TexCoords(tcCur.TU1 + manualTile.X, tcCur.TV1, tcCur.TU1, tcCur.TV2);
				tvCurYM1 = new TexCoords(tcCur.TU1, tcCur.TV1, tcCur.TU2, tcCur.TV1 + manualTile.Y);
				tvCurYM2 = new TexCoords(tcCur.TU1, tcCur.TV1 + manualTile.Y, tcCur.TU2, tcCur.TV1);
				tvCurXYM1 = new TexCoords(tcCur.TU1, tcCur.TV1, tcCur.TU1 + manualTile.X, tcCur.TV2);
				tvCurXYM2 = new TexCoords(tcCur.TU1 + manualTile.X, tcCur.TV1, tcCur.TU1, tcCur.TV2);
				tvCurXYM3 = new TexCoords(tcCur.TU1, tcCur.TV1 + manualTile.Y, tcCur.TU2, tcCur.TV1);
				tvCurXYM4 = new TexCoords(tcCur.TU1 + manualTile.X, tcCur.TV1 + manualTile.Y, tcCur.TU1, tcCur.TV1);
			}
		}

		public class PictureStageVars
		{
			public PictureStagePosVars pos = new PictureStagePosVars();
			public PictureStageRotVars rot = new PictureStageRotVars();
			public PictureStageAlphaVars alpha = new PictureStageAlphaVars();
			public PictureStageTCVars tcs = new PictureStageTCVars();
		}

		public class PictureStagePos
		{
			public Dimension mainArea; // where the main sprite is
			public TransType transType; // the type of transition
			public float transSpeed; // trans speed
			public float transSpeedMult; // trans speed mult for random changes
			public Dimension transEndArea; // the end area for the transition
			public Dimension transRandomArea; // the area for random moves (min to max)
		}

		public class PictureStageRot
		{
			public bool on; // rotation on
			public sbyte type; // 0 = none, 1 = spin, 2 = respin, 3 = bounce, 4 = reangle
			public float start; // degrees
			public float end;
			public float speed; // degrees per second
			public float speedMult; // multiplied by speed - used for random changes
		}

		public class PictureStageAlpha
		{
			public bool show;
			public float fadeInTime; // time to travel in from blank
			public float fadeOutTime; // time to travel out from full alpha
			public float shownTime; // time to be fully shown
			public float pauseTime; // time blank before starting next stage
			public float level; // Alpha level 0.0 -> 1.0
			public sbyte blendType; // 0 = use default blend state, 1 and up = override
			public bool throbOn; // use throb
			public float throbMinLevel; // throb alpha min
			public float throbSpeed; // throb speed
			public float throbMult; // random change in throb speed
		}

		public class PictureStageTC
		{
			public TexCoords mainTcs;
			public bool tcDefault; // true if TCs are 0.0f and 1.0f
			public TexCoords tc; // tex coords
			public Vector2 tcManualTile; // manual texture tiling
			public sbyte tcXTileType; // 0=normal, 1=repeat2, 2=flip2, 3=rotate180
			public sbyte tcYTileType; // 0=normal, 1=repeat2, 2=flip2, 3=rotate180
			public bool tcMove; // move TCs during stage
			public Vector2 tcSpeed; // speed per second
		}

		// stage - a stage is a listing of a texture and various settings like position and alpha
		public class PictureStage
		{
			public sbyte setupCheckValue; // check value
			public int texNum; // the number of the texture used for this stage
			public bool lockPos; // if stage number # then lock with stage 1
			public bool lockRot; // ^
			public bool lockAlpha; // ^
			public bool lockTcs; // ^
			public PictureStagePos pos = new PictureStagePos();
			public PictureStageRot rot = new PictureStageRot();
			public PictureStageAlpha alpha = new PictureStageAlpha();
			public PictureStageTC tcs = new PictureStageTC();
			public PictureStageVars vars = new PictureStageVars();
		}

		///////////////////////////////////////////////////////////////////////////
		// set - a set is a list of stages
		public class PictureSetVars
		{
			public int curStage; // the current stage being used - to cycle through stages
			public double lastStageChangeTime; // the time the current stage was set to current
			public sbyte dbgSkipLongTimes; // use the lower timings
		};

		public class PictureSet
		{
			public sbyte setupCheckValue; // check value
			public string name; // the set name
			public List<PictureStage> stages = new List<PictureStage>();
			public PictureSetVars vars = new PictureSetVars();
		};

		private List<PictureSet> _sets = new List<PictureSet>();

		///////////////////////////////////////////////////////////////////////////
		///////////////////////////////////////////////////////////////////////////
		public Picture(Program program)
		{
			_program = program;
			Init();
		}

		///////////////////////////////////////////////////////////////////////////
		public static void SetTextureFileOverwriteCB(TEXTURE_FILE_OVERWRITE_CB cb)
		{
			_textureFileOverwriteCB = cb;
		}

		///////////////////////////////////////////////////////////////////////////
		public void Init()
		{
			Free();
			_graphicsCreated = false;
			_drawArea = new Dimension(0.0f, 0.0f, 640.0f, 480.0f);
		}

		///////////////////////////////////////////////////////////////////////////
		public Dimension GetDrawAreaCopy()
		{
			return(_drawArea);
		}

		///////////////////////////////////////////////////////////////////////////
		public bool AreGraphicsCreated()
		{
			return(_graphicsCreated);
		}

		///////////////////////////////////////////////////////////////////////////
		public bool IsSetOk(PictureSet? s, bool allowNoStages = false)
		{
			if(s == null)
			{
				Log.ErrorBadParameters();
				return(false);
			}

			if(s.setupCheckValue != SET_SETUP_OK)
			{
				Log.Error("Check value is " + s.setupCheckValue + ".");
				return(false);
			}

			// allowNoStages lets AllocStage add to a set that is still empty.
			if(!allowNoStages && s.stages.Count < 1)
			{
				Log.Error("No stages [" + s.stages.Count + "].");
				return(false);
			}

			return(true);
		}

		///////////////////////////////////////////////////////////////////////////
		public bool AllocStage(PictureSet set)
		{
			if(!IsSetOk(set, true))
				return(false);

			PictureStage l = new PictureStage();
			l.setupCheckValue = STAGE_SETUP_OK;
			l.texNum = -1;
			set.stages.Add(l);

			return(true);
		}

		///////////////////////////////////////////////////////////////////////////
		public bool IsStageOk(PictureSet s, PictureStage? l)
		{
			if(!IsSetOk(s))
				return(false);

			if(l == null)
			{
				Log.ErrorBadParameters();
				return(false);
			}

			if(l.setupCheckValue != STAGE_SETUP_OK)
			{
				Log.Error("Check value is " + l.setupCheckValue + ".");
				return(false);
			}

			return(true);
		}

		///////////////////////////////////////////////////////////////////////////
		public void FreeSet(int setNum)
		{
			if(setNum < 0 || setNum >= _sets.Count)
			{
				Log.Error("Bad setNum " + setNum + ".");
				return;
			}

			if(!IsSetOk(_sets[setNum]))
				return;

			_sets[setNum].stages.Clear();
		}

		public void FreeSet(PictureSet? s)
		{
			if(!IsSetOk(s))
				return;

			s!.stages.Clear();
		}

		///////////////////////////////////////////////////////////////////////////
		public void Free()
		{
			_textures.Clear();

			// free the sets
			if(_sets.Count > 0)
			{
				for(int i = 0; i < _sets.Count; i++)
					FreeSet(_sets[i]);
			}

			_sets.Clear();
		}

		///////////////////////////////////////////////////////////////////////////
		public void SetPath(string? path)
		{
			_path = path!;
		}

		///////////////////////////////////////////////////////////////////////////
		// saves pic data file to file, passsed textures are in TextureList
		public bool SaveToFile(string? path, string? filename, bool appendExtension)
		{
			if(filename == null || filename.IsEmpty())
			{
				Log.Error("No filename");
				return(false);
			}

			// if a path is passed, set _path
			if(path != null)
				SetPath(path);

			// get a path/filename (with extension of note required) for the ttx
			string? fpfne = null;
			if(path != null && filename != null)
				fpfne = path + "/" + filename;
			else
				fpfne = filename;
			// use the .ttx extension if appendExtension is true
			if(appendExtension)
				fpfne += ".ttx";

			// stable data structure
			FileData fileData = new FileData();
			fileData.DrawArea = new float[]{_drawArea.X, _drawArea.Y, _drawArea.W, _drawArea.H};
			fileData.Textures = new FileDataTexture[_textures.Count];
			for(int i = 0; i < _textures.Count; i++)
			{
				PictureTexture pt = _textures[i];
				fileData.Textures[i] = new FileDataTexture()
				{
					Number = i,
					Path = pt.path!,
					Filename = pt.filename!
				};
			}
			fileData.Sets = new FilePictureSet[_sets.Count];
			for(int i = 0; i < _sets.Count; i++)
			{
				PictureSet set = _sets[i];
				fileData.Sets[i] = new FilePictureSet()
				{
					Name = set.name!
				};
				fileData.Sets[i].Stages = new FilePictureSetStage[set.stages.Count];
				for(int j = 0; j < set.stages.Count; j++)
				{
					PictureStage stage = set.stages[j];
					fileData.Sets[i].Stages[j] = new FilePictureSetStage()
					{
						Number = j,
						TexNum = stage.texNum,
						Locks = new sbyte[]{stage.lockPos.ToSByte(), stage.lockRot.ToSByte(),
							stage.lockAlpha.ToSByte(), stage.lockTcs.ToSByte()},
						MainArea = GetFloatsFromDimension(stage.pos.mainArea),
						TransType = (sbyte)stage.pos.transType,
						TransSpeeds = new float[]{stage.pos.transSpeed, stage.pos.transSpeedMult},
						TransEndArea = GetFloatsFromDimension(stage.pos.transEndArea),
						TransRandomArea = GetFloatsFromDimension(stage.pos.transRandomArea),
						RotFlags = new sbyte[]{stage.rot.on.ToSByte(), stage.rot.type},
						RotValues = new float[]{stage.rot.start, stage.rot.end, stage.rot.speed, stage.rot.speedMult},
						Show = stage.alpha.show.ToSByte(),
						AlphaLevel = stage.alpha.level,
						AlphaBlendType = stage.alpha.blendType,
						AlphaTimes = new float[]{stage.alpha.fadeInTime, stage.alpha.fadeOutTime, stage.alpha.shownTime, stage.alpha.pauseTime},
						AlphaThrobOn = stage.alpha.throbOn.ToSByte(),
						AlphaThrobMinLevel = stage.alpha.throbMinLevel,
						AlphaThrobSpeed = stage.alpha.throbSpeed,
						AlphaThrobMult = stage.alpha.throbMult,
						TCDefault = stage.tcs.tcDefault.ToSByte(),
						TCTC = new float[]{stage.tcs.tc.TU1, stage.tcs.tc.TV1, stage.tcs.tc.TU2, stage.tcs.tc.TV2},
						TCManualTile = GetFloatsFromVector2d(stage.tcs.tcManualTile),
						TCTileType = new float[]{stage.tcs.tcXTileType, stage.tcs.tcYTileType},
						TCMove = stage.tcs.tcMove.ToSByte(),
						TCSpeed = GetFloatsFromVector2d(stage.tcs.tcSpeed)
					};
				}
			}

			// write to file
			if(!File.WriteJsonToFile<FileData>(fpfne, fileData))
				return(false);

			return(true);
		}

		///////////////////////////////////////////////////////////////////////////
		// loads the pic data file, textures are stored in TextureList,
		// textures are not loaded by this function (like in Font), call CreateGraphics()
		// when ready.
		public bool LoadFromFile(string? path, string? filename, bool appendExtension = false)
		{
			// NOTE: remove any existing textures
			DestroyGraphics();

			Init();
			if(filename.IsEmpty())
			{
				Log.Error("No filename");
				return(false);
			}

			// if a path is passed, set _path
			if(path != null)
				SetPath(path);

			// get a path/filename (with extension of note required) for the .ttx
			string? fpfne = null;
			if(path != null && filename != null)
				fpfne = path + "/" + filename;
			else
				fpfne = filename;
			// use the .ttx extension if appendExtension is true
			if(appendExtension)
				fpfne += ".ttx";

			// make sure the file exists
			if(!File.Exists(fpfne, true))
			{
				Free();
				return(false);
			}

			_drawArea = new Dimension(0.0f, 0.0f, 640.0f, 480.0f);

			// get the data from the file
			FileData? fileData = File.ReadJsonFromFile<FileData>(fpfne, true);
			if(fileData == null)
			{
				Free();
				return(false);
			}

			// add info one by one from the data file - if there's a problem, don't keep going
			try
			{
				// Any missing or short array in the file throws here or in
				// GetPictureStageFromFile. The catch then frees everything, so a load is all or
				// nothing.
				_drawArea = new Dimension(fileData.DrawArea[0], fileData.DrawArea[1], fileData.DrawArea[2], fileData.DrawArea[3]);
				if(fileData.Textures != null)
				{
					foreach(FileDataTexture t in fileData.Textures)
					{
						PictureTexture pictureTexture = new PictureTexture()
						{
							path = t.Path,
							filename = t.Filename
						};
						_textures.Add(pictureTexture);
					}
				}
				if(fileData.Sets != null)
				{
					foreach(FilePictureSet set in fileData.Sets)
					{
						// create a new set
						PictureSet pictureSet = new PictureSet();
						// set the name
						pictureSet.name = set.Name;
						// Sets without a name get a name based on their position. Sets that end up
						// with no stages are dropped.
						if(pictureSet.name.IsEmpty())
							pictureSet.name = "Set " + _sets.Count;
						// read the stages
						if(pictureSet.stages != null)
						{
							pictureSet.stages = new List<PictureStage>();
							// set.Stages is assumed present. A null value throws and fails the
							// whole load.
							foreach(FilePictureSetStage stage in set.Stages!)
							{
								PictureStage? pictureStage = GetPictureStageFromFile(stage);
								if(pictureStage != null)
									pictureSet.stages.Add(pictureStage);
							}
						}
						// check it out and add to _sets
						if(pictureSet.stages != null && pictureSet.stages.Count > 0)
						{
							ResetSetVars(pictureSet.vars);
							pictureSet.setupCheckValue = SET_SETUP_OK;
							_sets.Add(pictureSet);
						}
					}
				}
				// check for old type files
				if(fileData.Layers != null)
				{
					foreach(FilePictureSetStage layer in fileData.Layers)
					{
						// create a new set
						PictureSet pictureSet = new PictureSet();

						// set the name
						pictureSet.name = layer.Name;
						if(pictureSet.name.IsEmpty())
							pictureSet.name = "Layer " + _sets.Count;

						// read the stages
						PictureStage? pictureStage = GetPictureStageFromFile(layer);
						if(pictureStage != null)
						{
							pictureSet.stages.Add(pictureStage);

							// check it out and add to _sets
							pictureSet.setupCheckValue = SET_SETUP_OK;
							_sets.Add(pictureSet);
						}
					}
				}
			}
			catch(Exception e)
			{
				Log.Exception(e, (string?)null);
				Free();
				return(false);
			}

			// One tick runs right away so current areas and throb values are valid before the
			// first draw.
			Tick();

			return(true);
		}

		//
		private PictureStage? GetPictureStageFromFile(FilePictureSetStage ss)
		{
			// create a new stage
			PictureStage pictureStage = new PictureStage()
			{
				texNum = ss.TexNum,
				lockPos = (ss.Locks != null ? ss.Locks[0].ToBool() : false),
				lockRot = (ss.Locks != null ? ss.Locks[1].ToBool() : false),
				lockAlpha = (ss.Locks != null ? ss.Locks[2].ToBool() : false),
				lockTcs = (ss.Locks != null ? ss.Locks[3].ToBool() : false),
				pos = new PictureStagePos()
				{
					mainArea = GetDimensionFromFloats(ss.MainArea),
					transType = (TransType)ss.TransType,
					transSpeed = ss.TransSpeeds[0],
					transSpeedMult = ss.TransSpeeds[1],
					transEndArea = GetDimensionFromFloats(ss.TransEndArea),
					transRandomArea = GetDimensionFromFloats(ss.TransRandomArea)
				},
				rot = new PictureStageRot()
				{
					on = ss.RotFlags[0].ToBool(),
					type = ss.RotFlags[1],
					start = ss.RotValues[0],
					end = ss.RotValues[1],
					speed = ss.RotValues[2],
					speedMult = ss.RotValues[3]
				},
				alpha = new PictureStageAlpha()
				{
					show = ss.Show.ToBool(),
					level = ss.AlphaLevel,
					blendType = ss.AlphaBlendType,
					fadeInTime = ss.AlphaTimes == null ? 0f : ss.AlphaTimes[0],
					fadeOutTime = ss.AlphaTimes == null ? 0f : ss.AlphaTimes[1],
					shownTime = ss.AlphaTimes == null ? 0f : ss.AlphaTimes[2],
					pauseTime = ss.AlphaTimes == null ? 0f : ss.AlphaTimes[3],
					throbOn = ss.AlphaThrobOn.ToBool(),
					throbMinLevel = ss.AlphaThrobMinLevel,
					throbSpeed = ss.AlphaThrobSpeed,
					throbMult = ss.AlphaThrobMult
				},
				tcs = new PictureStageTC()
				{
					mainTcs = new TexCoords(0f, 0f, 1f, 1f),
					tcDefault = ss.TCDefault.ToBool(),
					tc = new TexCoords(ss.TCTC[0], ss.TCTC[1], ss.TCTC[2], ss.TCTC[3]),
					tcManualTile = GetVector2dFromFloats(ss.TCManualTile),
					tcXTileType = ss.TCTileType != null && ss.TCTileType.Length >= 2 ? (sbyte)ss.TCTileType[0] : (sbyte)0,
					tcYTileType = ss.TCTileType != null && ss.TCTileType.Length >= 2 ? (sbyte)ss.TCTileType[1] : (sbyte)0,
					tcMove = ss.TCMove.ToBool(),
					tcSpeed = GetVector2dFromFloats(ss.TCSpeed)
				},
				vars = new PictureStageVars()
			};

			// check
			if(pictureStage.texNum < -1 || pictureStage.texNum >= _textures.Count)
				pictureStage.texNum = -1;

			ResetStageVars(pictureStage);

			pictureStage.setupCheckValue = STAGE_SETUP_OK;

			return(pictureStage);
		}

		//
		private float[] GetFloatsFromDimension(in Dimension d)
		{
			float[] f = new float[4];
			f[0] = d.X;
			f[1] = d.Y;
			f[2] = d.W;
			f[3] = d.H;
			return(f);
		}

		//
		private float[] GetFloatsFromVector2d(in Vector2 v)
		{
			float[] f = new float[2];
			f[0] = v.X;
			f[1] = v.Y;
			return(f);
		}

		//
		private Dimension GetDimensionFromFloats(float[] array)
		{
			Dimension d = new Dimension(array[0], array[1], array[2], array[3]);
			return(d);
		}

		//
		private Vector2 GetVector2dFromFloats(float[] array)
		{
			Vector2 v = new Vector2(array[0], array[1]);
			return(v);
		}

		///////////////////////////////////////////////////////////////////////////
		// initializes a set with a stage in it - returns true if all goes well
		public bool AddSet(string? name)
		{
			// create a set
			PictureSet s = new PictureSet();

			// give the set a name
			if(name != null && name.HasContent())
				s.name = name;
			else
				s.name = "Set " + _sets.Count;

			// reset the vars
			ResetSetVars(s.vars);
			s.setupCheckValue = SET_SETUP_OK;

			// add to sets
			_sets.Add(s);

			// The new set has its check value set here, so AddStage accepts it and adds the
			// first stage.
			return(AddStage(_sets[_sets.Count - 1]));
		}

		///////////////////////////////////////////////////////////////////////////
		public void ResetSetVars(int setNum)
		{
			if(setNum < 0 || setNum >= _sets.Count)
			{
				Log.Error("Invalid set num " + setNum + ".");
				return;
			}

			ResetSetVars(_sets[setNum].vars);
		}

		private void ResetSetVars(PictureSetVars sv)
		{
			sv.curStage = 0;
			sv.dbgSkipLongTimes = 0;
			sv.lastStageChangeTime = _program._currentTime;
		}

		///////////////////////////////////////////////////////////////////////////
		// adds a stage to a set
		public bool AddStage(PictureSet? set)
		{
			if(set == null || set.setupCheckValue != SET_SETUP_OK)
			{
				Log.ErrorInternalError();
				return(false);
			}

			if(!AllocStage(set))
				return(false);

			PictureStage l = set.stages[set.stages.Count - 1];

			l.texNum = -1;

			// set up position
			l.pos.mainArea = new Dimension(0.0f, 0.0f, 1.0f, 1.0f);

			// set up tcs
			l.tcs.mainTcs = new TexCoords(0.0f, 0.0f, 1.0f, 1.0f);

			// set up rotation
			l.rot.on = false;
			l.rot.type = 0;
			l.rot.start = 0;
			l.rot.end = 0.0f;
			l.rot.speed = 0.0f;
			l.rot.speedMult = 1.0f;

			// set up alpha
			l.alpha.show = true;
			l.alpha.fadeInTime = 0.0f;
			l.alpha.fadeOutTime = 0.0f;
			l.alpha.shownTime = 1.0f;
			l.alpha.pauseTime = 0.0f;
			l.alpha.level = 1.0f;
			l.alpha.blendType = 0;
			l.alpha.throbOn = false;
			l.alpha.throbMinLevel = 0.0f;
			l.alpha.throbSpeed = 0.5f;
			l.alpha.throbMult = 1.0f;

			// set up texture coordinates
			l.tcs.tcDefault = true;
			l.tcs.tc = new TexCoords(0.0f, 0.0f, 1.0f, 1.0f);
			l.tcs.tcManualTile = new Vector2(1.0f, 1.0f);
			l.tcs.tcXTileType = 0;
			l.tcs.tcYTileType = 0;
			l.tcs.tcMove = false;
			l.tcs.tcSpeed = Vector2.Zero;

			// set everything into its current vars allowing for display to begin without Tick being called first
			ResetStageVars(l);

			return(true);
		}

		///////////////////////////////////////////////////////////////////////////
		public void ResetStageVars(PictureStage? l)
		{
			if(l == null)
			{
				Log.ErrorBadParameters();
				return;
			}

			PictureStageVars sv = l.vars;

			// default to start positions
			sv.pos.transTrav = 0.0f;
			sv.pos.transDir = 1;
			// The transition state starts at travel 0, moving forward, at the main area. Rotation
			// starts at the start angle.
			sv.pos.transCurArea = new Dimension(in l.pos.mainArea);
			sv.rot.angle = l.rot.start;
			sv.rot.dir = 1;
			sv.alpha.throbVar = 0.0f;
			sv.alpha.throbAng = 0.0f;

			// set up times (random per stage)
			ResetStageTimeVars(in l.alpha, ref l.vars.alpha);

			// set up texture coordinates
			ResetTextureCoordinates(ref l);

			// set up trans position
			MoveToNextRandomPosition(in l.pos, ref sv.pos);
		}

		// set up times (random per stage)
		public void ResetStageTimeVars(in PictureStageAlpha? a, ref PictureStageAlphaVars? av)
		{
			if(a == null || av == null)
			{
				Log.ErrorBadParameters();
				return;
			}

			for(int b = 0; b < 2; b++)
			{
				av.fadeInTimes[b] = a.fadeInTime;
				av.fadeOutTimes[b] = a.fadeOutTime;
				av.shownTimes[b] = a.shownTime;
				av.pauseTimes[b] = a.pauseTime;
			}

			// Slot 1 holds shortened timings. Anything over 5 is capped at 5, and anything over 10
			// is then divided by 10. Example: 12 becomes 5 and then 0.5, and 7 becomes 5. Slot 0
			// always keeps the authored value.
			if(a.fadeInTime > 5.0f)
				av.fadeInTimes[1] = 5.0f;
			if(a.fadeOutTime > 5.0f)
				av.fadeOutTimes[1] = 5.0f;
			if(a.shownTime > 5.0f)
				av.shownTimes[1] = 5.0f;
			if(a.pauseTime > 5.0f)
				av.pauseTimes[1] = 5.0f;

			if(a.fadeInTime > 10.0f)
				av.fadeInTimes[1] /= 10.0f;
			if(a.fadeOutTime > 10.0f)
				av.fadeOutTimes[1] /= 10.0f;
			if(a.shownTime > 10.0f)
				av.shownTimes[1] /= 10.0f;
			if(a.pauseTime > 10.0f)
				av.pauseTimes[1] /= 10.0f;

			// The full shown time is the sum of all four phases for each slot. Tick and DrawSet
			// index it with dbgSkipLongTimes, which selects slot 0 or 1.
			for(int b = 0; b < 2; b++)
				av.fullShownTimes[b] = av.shownTimes[b] + av.fadeInTimes[b] + av.fadeOutTimes[b] + av.pauseTimes[b];
		}

		///////////////////////////////////////////////////////////////////////////
		public void ResetTextureCoordinates(int setNum, int stageNum)
		{
			if(setNum < 0 || setNum >= _sets.Count)
			{
				Log.Error("Bad set num: " + setNum);
				return;
			}
			if(stageNum < 0 || stageNum >= _sets[setNum].stages.Count)
			{
				Log.Error("Bad stage num: " + stageNum);
				return;
			}
			PictureStage l = _sets[setNum].stages[stageNum];

			// set up texture coordinates
			if(l.tcs.tcDefault)
			{
				// no manual texturing
				l.vars.tcs.tcCur = new TexCoords(0.0f, 0.0f, l.tcs.tcManualTile.X, l.tcs.tcManualTile.Y);
				l.vars.tcs.UpdateCurrentTexCoords(in l.tcs.tcManualTile);
			}
			else
			{
				// manual texturing
				l.vars.tcs.tcCur = new TexCoords(in l.tcs.tc);
				l.vars.tcs.UpdateCurrentTexCoords(in l.tcs.tcManualTile);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		public void ResetTextureCoordinates(ref PictureStage? l)
		{
			if(l == null)
			{
				Log.ErrorBadParameters();
				return;
			}

			// set up texture coordinates
			if(l.tcs.tcDefault)
			{
				// no manual texturing
				l.vars.tcs.tcCur = new TexCoords(0.0f, 0.0f, l.tcs.tcManualTile.X, l.tcs.tcManualTile.Y);
				l.vars.tcs.UpdateCurrentTexCoords(in l.tcs.tcManualTile);
			}
			else
			{
				// manual texturing
				l.vars.tcs.tcCur = new TexCoords(in l.tcs.tc);
				l.vars.tcs.UpdateCurrentTexCoords(in l.tcs.tcManualTile);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		public void MoveToNextRandomPosition(in PictureStagePos? p, ref PictureStagePosVars? pv)
		{
			if(p == null || pv == null)
			{
				Log.ErrorBadParameters();
				return;
			}

			// set up trans position
			if(p.transType != TransType.RANDOM)
				return;

			//
			pv.transRandomPos.X = Misc.RandRangeFloat(p.transRandomArea.X,
				p.transRandomArea.X + p.transRandomArea.W - p.mainArea.W, false);
			pv.transRandomPos.Y = Misc.RandRangeFloat(p.transRandomArea.Y,
				p.transRandomArea.Y + p.transRandomArea.H - p.mainArea.H, false);
		}

		///////////////////////////////////////////////////////////////////////////
		public bool RemoveStage(PictureSet? set, int stageNum)
		{
			if(!IsSetOk(set))
				return(false);

			if(stageNum < 0 || stageNum >= set!.stages.Count)
			{
				Log.Error("Invalid stage num " + stageNum + ".");
				return(false);
			}

			// take note of whether the graphics have been created
			bool gc = AreGraphicsCreated();

			// remove any existing graphics
			DestroyGraphics();

			// Removing the last stage leaves an empty set. Later GetSet and IsSetOk calls report
			// it as having no stages.
			if(set.stages.Count == 1)
				set.stages.Clear();
			else
				set.stages.RemoveAt(stageNum);

			// recreate graphics if they were valid to begin with
			if(gc)
				CreateGraphics();

			return(true);
		}

		///////////////////////////////////////////////////////////////////////////
		public bool RemoveSet(int setNum)
		{
			if(setNum < 0 || setNum >= _sets.Count)
			{
				Log.Error("Invalid set num " + setNum + ".");
				return(false);
			}

			// take note of whether the graphics have been created
			bool gc = AreGraphicsCreated();

			// remove any existing graphics
			DestroyGraphics();

			if(_sets.Count == 1)
			{
				FreeSet(0);
				_sets.Clear();
			}
			else
			{
				FreeSet(setNum);
				_sets.RemoveAt(setNum);
			}

			// recreate graphics if they were valid to begin with
			if(gc)
				CreateGraphics();

			return(true);
		}

		///////////////////////////////////////////////////////////////////////////
		public bool AddTexture(string path, string? filename)
		{
			if(filename == null || filename.IsEmpty())
			{
				Log.Error("No filename");
				return(false);
			}

			string? fpfne = null;
			if(path.HasContent())
				fpfne = path + "/" + filename;
			else if(_path.HasContent())
				fpfne = _path + "/" + filename;
			else
				fpfne = filename;

			if(!File.Exists(fpfne, true))
				return(false);

			PictureTexture pictureTexture = new PictureTexture()
				{
					path = path,
					filename = filename
				};
			_textures.Add(pictureTexture);

			// Reloading is needed so the new texture gets a Texture object if a stage already
			// references its index.
			if(_graphicsCreated)
			{
				DestroyGraphics();
				CreateGraphics();
			}

			return(true);
		}

		///////////////////////////////////////////////////////////////////////////
		public bool RemoveTexture(int texNum)
		{
			if(_textures == null)
			{
				Log.Error("No textures");
				return(false);
			}

			if(texNum < 0 || texNum >= _textures.Count)
			{
				Log.Error("Invalid tex num " + texNum + ".");
				return(false);
			}

			// take note of whether the graphics have been created
			bool gc = _graphicsCreated;

			// remove any existing graphics
			DestroyGraphics();

			// adjust indexes
			for(int i = 0; i < GetNumSets(); i++)
				for(int j = 0; j < GetNumStages(_sets[i]); j++)
				{
					PictureStage s = GetStage(_sets[i], j)!;
					if(s != null)
					{
						if(s.texNum > texNum)
							s.texNum--;
						else if(s.texNum == texNum)
							s.texNum = -1; // no texture
					}
				}

			// remove it
			_textures.RemoveAt(texNum);

			// recreate graphics if they were valid to begin with
			if(gc)
				CreateGraphics();

			return(true);
		}

		///////////////////////////////////////////////////////////////////////////
		public int GetNumTextures()
		{
			return(_textures.Count);
		}

		///////////////////////////////////////////////////////////////////////////
		public PictureTexture? GetTexture(int texNum)
		{
			if(texNum < 0 || texNum >= _textures.Count)
			{
				Log.Error("Invalid tex num " + texNum + ".");
				return(null);
			}

			return(_textures[texNum]);
		}

		///////////////////////////////////////////////////////////////////////////
		public int GetNumSets()
		{
			return(_sets.Count);
		}

		///////////////////////////////////////////////////////////////////////////
		// returns a set
		public PictureSet? GetSet(int setNum)
		{
			if(setNum < 0 || setNum >= _sets.Count)
			{
				Log.Error("Invalid set num " + setNum + ".");
				return(null);
			}

			if(_sets[setNum].stages.Count < 1)
			{
				Log.Error("Set num " + setNum + " has no stages.");
				return(null);
			}

			return(_sets[setNum]);
		}

		///////////////////////////////////////////////////////////////////////////
		public PictureSetVars? GetSetVars(int setNum)
		{
			if(setNum < 0 || setNum >= _sets.Count)
			{
				Log.Error("Invalid set num " + setNum + ".");
				return(null);
			}

			return(_sets[setNum].vars);
		}

		///////////////////////////////////////////////////////////////////////////
		public int GetNumStages(PictureSet? set)
		{
			if(set == null)
			{
				Log.ErrorBadParameters();
				return(0);
			}

			return(set.stages.Count);
		}

		///////////////////////////////////////////////////////////////////////////
		public PictureStage? GetStage(PictureSet? set, int stageNum)
		{
			if(set == null)
			{
				Log.ErrorBadParameters();
				return(null);
			}

			if(stageNum < 0 || stageNum >= set.stages.Count)
			{
				Log.Error("Invalid stage num " + stageNum + ".");
				return(null);
			}

			return(set.stages[stageNum]);
		}

		///////////////////////////////////////////////////////////////////////////
		public PictureStageVars? GetStageVars(PictureSet? set, int stageNum)
		{
			if(set == null)
			{
				Log.ErrorBadParameters();
				return(null);
			}

			if(stageNum < 0 || stageNum >= set.stages.Count)
			{
				Log.Error("Invalid stage num " + stageNum + ".");
				return(null);
			}

			return(set.stages[stageNum].vars);
		}

		///////////////////////////////////////////////////////////////////////////
		public bool CreateGraphics()
		{
			bool ret = true;
			// Having no textures returns early without setting _graphicsCreated.
			if(_textures.Count < 1)
				return(true);

			if(_graphicsCreated)
				Log.Error("Graphics already created (continuing...)");

			for(int i = 0; i < _textures.Count; i++)
			{
				PictureTexture pt = _textures[i];
				if(pt.filename.HasContent())
				{
					// see if the texture has an associated stage for later use
					//
					// loop through the sets
					bool hasStage = false;
					for(int j = 0; j < _sets.Count; j++)
					{
						// get the stage
						PictureSet? set = GetSet(j);
						if(set != null)
						{
							for(int k = 0; k < set.stages.Count; k++)
							{
								PictureStage stage = set.stages[k];
								if(stage.texNum == i)
								{
									bool goodAlpha;
									// A texture is loaded only if some shown stage uses it. A
									// later stage that locks alpha takes its show flag from stage
									// 0.
									if(k == 0 || !stage.lockAlpha)
									{
										goodAlpha = stage.alpha.show;
									}
									else
									{
										// check out the alpha of the first stage
										goodAlpha = set.stages[0].alpha.show;
									}
									// check the alpha level for the stage
									if(goodAlpha)
									{
										// texture count!
										hasStage = true;
										// bail out
										k = set.stages.Count;
										// Setting both loop counters past their ends exits the
										// search for this texture.
										j = _sets.Count;
									}
								}
							}
						}
					}

					// found a stage for this texture
					if(hasStage)
					{
						// load it up
						bool fileIsPCX = false;
						int fn_len = pt.filename.Length;
						// get the last 4 characters for a comparison to ".png" or ".tga"
						if((
							fn_len > 4 && pt.filename.Substring(fn_len-4).Equals(".png", StringComparison.OrdinalIgnoreCase)
							) || (
							fn_len >= 4 && pt.filename.Substring(fn_len-4).Equals(".tga", StringComparison.OrdinalIgnoreCase)
							))
						{
							fileIsPCX = true;
						}

						// create the path/filename string
						string? path = null;
						// When the callback is set, it fully decides the load path. An empty
						// result fails this texture but still sets the graphics flag below.
						if(_textureFileOverwriteCB != null)
						{
							if(pt.path.HasContent())
								path = _textureFileOverwriteCB.Invoke(pt.path!, pt.filename!);
							else if(_path != null)
								path = _textureFileOverwriteCB.Invoke(_path!, pt.filename!);
							else
								path = _textureFileOverwriteCB.Invoke(null, pt.filename!);

							if(path.IsEmpty())
							{
								Log.Error("No file returned for <" + pt.filename + ">");
								ret = false;
							}
						}
						else if(pt.path.HasContent())
							path = pt.path + "/" + pt.filename;
						else if(_path.HasContent())
							path = _path + "/" + pt.filename;
						else
							path = pt.filename;

						if(path.HasContent())
						{
							if(File.Exists(path, true))
							{
								// load it up!
								if(pt.texp == null)
									pt.texp = new Texture(_program!, "Picture", false);
								if(fileIsPCX)
									pt.texp!.Load(path!, true, Texture.AlphaType.FromFile);
								else
									pt.texp!.Load(path!, false, Texture.AlphaType.FromFileOrFull);
								if(!pt.texp!.IsOk())
									ret = false;
							}
							else
								ret = false;
						}
					}
				}
				else
				{
					Log.Error("No texture filename");
					ret = false;
				}
			}

			// This is set even if some loads failed, so DestroyGraphics still frees the textures
			// that did load.
			_graphicsCreated = true;

			return(ret);
		}

		///////////////////////////////////////////////////////////////////////////
		// cleans up graphics created by calling CreateGraphics
		public void DestroyGraphics()
		{
			// The guard makes repeated calls harmless. Texture objects are destroyed and nulled so
			// CreateGraphics makes new ones.
			if(!_graphicsCreated)
				return;

			for(int i = 0; i < _textures.Count; i++)
			{
				PictureTexture pt = _textures[i];
				if(pt.texp != null)
				{
					pt.texp.Destroy();
					pt.texp = null;
				}
			}
			_graphicsCreated = false;
		}

		///////////////////////////////////////////////////////////////////////////
		public void Tick(float speedMult = 1.0f)
		{
			float ti = _program._fpsInverse * speedMult;

			// setNum caches the count so the loop bound is fixed for this tick.
			for(int setNum = _sets.Count, i = 0; i < setNum; i++)
			{
				// get the set
				PictureSet set = _sets[i];
				PictureSetVars sv = set.vars;
				if(sv.curStage >= 0 && sv.curStage < set.stages.Count)
				{
					// get the current stage
					PictureStage l = set.stages[sv.curStage];
					PictureStageVars lv = set.stages[sv.curStage].vars;

					// see if past the total time to show the image then start another
					if(set.stages.Count > 1)
					{
						PictureStageAlphaVars fav;
						// Stages after the first can borrow the parameters and the running state
						// of stage 0 through the lock flags. Shared vars advance once per tick,
						// but only when the current stage uses them.
						if(sv.curStage > 0 && l.lockAlpha)
						{
							fav = set.stages[0].vars.alpha;
						}
						else
						{
							fav = lv.alpha;
						}
						// A stage advances only when the current time passes its start plus the
						// full shown time (fade in + shown + fade out + pause). Stage 0's timings
						// are used when this stage locks alpha. With one stage, the timer never
						// runs and the stage stays put.
						if(_program!._currentTime >= sv.lastStageChangeTime + fav.fullShownTimes[sv.dbgSkipLongTimes])
						{
							// reset the start time of the current stage
							sv.lastStageChangeTime = _program._currentTime;

							// next stage
							sv.curStage++;

							// reset stages
							if(sv.curStage >= set.stages.Count)
								sv.curStage = 0;

							// reset l
							l = set.stages[sv.curStage];
							lv = set.stages[sv.curStage].vars;
						}
					}

					// check out params if not the first stage
					PictureStagePos pp; // position param
					PictureStagePosVars pv;
					PictureStageRot rp; // rotation param
					PictureStageRotVars rv;
					PictureStageAlpha ap; // alpha param
					PictureStageAlphaVars av;
					PictureStageTC tp; // texture coordinates param
					PictureStageTCVars tv;
					if(set.stages.Count > 1 && sv.curStage > 0)
					{
						// check out params
						if(l.lockPos)
						{
							pp = set.stages[0].pos;
							pv = set.stages[0].vars.pos;
						}
						else
						{
							pp = l.pos;
							pv = lv.pos;
						}
						if(l.lockRot)
						{
							rp = set.stages[0].rot;
							rv = set.stages[0].vars.rot;
						}
						else
						{
							rp = l.rot;
							rv = lv.rot;
						}
						if(l.lockAlpha)
						{
							ap = set.stages[0].alpha;
							av = set.stages[0].vars.alpha;
						}
						else
						{
							ap = l.alpha;
							av = lv.alpha;
						}
						if(l.lockTcs)
						{
							tp = set.stages[0].tcs;
							tv = set.stages[0].vars.tcs;
						}
						else
						{
							tp = l.tcs;
							tv = lv.tcs;
						}
					}
					else
					{
						// use the current stage
						pp = l.pos;
						pv = lv.pos;
						rp = l.rot;
						rv = lv.rot;
						ap = l.alpha;
						av = lv.alpha;
						tp = l.tcs;
						tv = lv.tcs;
					}

					// transition
					if(pp.transType != TransType.FIXED)
					{
						if(pp.transType == TransType.LOOP)
						{
							// A loop wraps past 1 by subtracting 1, so any overshoot carries over
							// into the next pass. For example, 1.03 becomes 0.03.
							pv.transTrav += pp.transSpeed * pp.transSpeedMult * ti;
							if(pv.transTrav >= 1.0f)
								pv.transTrav -= 1.0f;
						}
						else if(pp.transType != TransType.RANDOM)
						{
							if(pv.transDir >= 0)
							{
								pv.transTrav += pp.transSpeed * pp.transSpeedMult * ti;
								if(pv.transTrav >= 1.0f)
								{
									pv.transTrav = 1.0f;
									pv.transDir = -1;
								}
							}
							else if(pv.transDir < 0)
							{
								pv.transTrav -= pp.transSpeed * pp.transSpeedMult * ti;
								if(pv.transTrav <= 0.0f)
								{
									pv.transTrav = 0.0f;
									pv.transDir = 1;
								}
							}
						}

						// update the current area
						TickCalcStageTransArea(pp, pv, av);
					}

					// rotation
					if(rp.on)
					{
						if(rp.type > 0)
						{
							if(rp.type <= 2)
							{
								// spin and respin
								rv.angle += rp.speed * rp.speedMult * ti;
								// Type 1 jumps back to the start when it reaches the end. Type 2
								// wraps at 360 and ignores the end value. Both only ever increase,
								// so a negative speed never triggers a reset.
								if(rp.type == 1)
								{
									if(rv.angle >= rp.end)
										rv.angle = rp.start;
								}
								else
								{
									if(rv.angle >= 360.0f)
										rv.angle -= 360.0f;
								}
							}
							else if(rp.type == 3)
							{
								// bounce
								if(rv.dir >= 0)
								{
									rv.angle += rp.speed * rp.speedMult * ti;
									// Bounce works whichever of start and end is larger. When the
									// two are equal, neither branch fires and the angle keeps
									// moving.
									if(rp.end > rp.start && rv.angle >= rp.end)
									{
										rv.angle = rp.end;
										rv.dir = -1;
									}
									else if(rp.start > rp.end && rv.angle >= rp.start)
									{
										rv.angle = rp.start;
										rv.dir = -1;
									}
								}
								else
								{
									rv.angle -= rp.speed * rp.speedMult * ti;
									if(rp.start < rp.end && rv.angle <= rp.start)
									{
										rv.angle = rp.start;
										rv.dir = 1;
									}
									else if(rp.end < rp.start && rv.angle <= rp.end)
									{
										rv.angle = rp.end;
										rv.dir = 1;
									}
								}
							}
							else // if(rp.type == 4)
							{
								// reangle (cute name for sine movement)
								if(rp.end != rp.start)
								{
									// Speed is divided by the span, so trav covers 0 to 1 at speed
									// degrees per second. Example: a span of 90 at 45°/s takes 2
									// seconds one way.
									float d = Math.Fabs(rp.end - rp.start);
									if(rv.dir >= 0)
									{
										rv.trav += rp.speed * rp.speedMult * ti / d;
										if(rv.trav >= 1.0f)
											rv.dir = -1;
									}
									else
									{
										rv.trav -= rp.speed * rp.speedMult * ti / d;
										if(rv.trav <= 0.0f)
											rv.dir = 1;
									}
									float sin_prog;
									// Both halves map trav 0, 0.5 and 1 to 0, 0.5 and 1, which
									// eases the angle between the smaller and larger bound.
									if(rv.trav < 0.5f)
										sin_prog = 0.5f - ((float)System.Math.Sin((1.0f - rv.trav * 2.0f) * 1.5707964f)) * 0.5f;
									else
										sin_prog = ((float)System.Math.Sin((rv.trav - 0.5f) * 2.0f * 1.5707964f)) * 0.5f + 0.5f;
									if(rp.end > rp.start)
										rv.angle = (rp.end - rp.start) * sin_prog + rp.start;
									else
										rv.angle = (rp.start - rp.end) * sin_prog + rp.end;
								}
								else
								{
									rv.angle = rp.start;
								}
							}
						}
						else
						{
							// no rotation - just do it once
							if(rv.angle != rp.start)
								rv.angle = rp.start;
						}
					}

					// check throb
					if(ap.throbOn)
					{
						av.throbVar = Misc.ThrobEffect(ref av.throbAng, ti * ap.throbSpeed * ap.throbMult, out bool reset);
						// The throb output is scaled into the range throbMinLevel..level. Example:
						// with level 1 and min 0.2, a raw 0.5 becomes 0.6.
						av.throbVar = av.throbVar * (ap.level - ap.throbMinLevel) + ap.throbMinLevel;
						// Random-move stages jump to a new random spot each time the throb cycle
						// resets.
						if(reset && pp.transType == TransType.RANDOM)
							MoveToNextRandomPosition(in pp, ref pv);
					}

					// check texture coordinates
					if(tp.tcMove)
					{
						// needs to be moved
						if(tp.tcSpeed.X != 0.0f)
						{
							// move the X axis
							tv.tcCur.TU1 += tp.tcSpeed.X * ti * tp.tcManualTile.X;
							// Default coordinates scroll by wrapping TU1 into 0..1 and keeping the
							// span equal to the tile count. Manual coordinates snap back to the
							// base rectangle once TU1 passes the base TU2.
							if(tp.tcDefault)
							{
								if(tv.tcCur.TU1 >= 1.0f)
									tv.tcCur.TU1 -= 1.0f; // don't bother with left
								else if(tv.tcCur.TU1 < 0.0f)
									tv.tcCur.TU1 += 1.0f;
								tv.tcCur.TU2 = tv.tcCur.TU1 + tp.tcManualTile.X;
							}
							else
							{
								tv.tcCur.TU2 = tv.tcCur.TU1 + (tp.tc.TU2 - tp.tc.TU1) * tp.tcManualTile.X;
								if(tv.tcCur.TU1 > tp.tc.TU2)
								{
									tv.tcCur.TU1 = tp.tc.TU1; // use our base
									tv.tcCur.TU2 = tp.tc.TU2;
								}
							}
						}
						if(tp.tcSpeed.Y != 0.0f)
						{
							// move the Y axis
							tv.tcCur.TV1 += tp.tcSpeed.Y * ti * tp.tcManualTile.Y;
							if(tp.tcDefault)
							{
								if(tv.tcCur.TV1 >= 1.0f)
									tv.tcCur.TV1 -= 1.0f; // don't bother with top
								else if(tv.tcCur.TV1 < 0.0f)
									tv.tcCur.TV1 += 1.0f;
								tv.tcCur.TV2 = tv.tcCur.TV1 + tp.tcManualTile.Y;
							}
							else
							{
								tv.tcCur.TV2 = tv.tcCur.TV1 + (tp.tc.TV2 - tp.tc.TV1) * tp.tcManualTile.Y;
								if(tv.tcCur.TV1 > tp.tc.TV2)
								{
									tv.tcCur.TV1 = tp.tc.TV1; // use our base
									tv.tcCur.TV2 = tp.tc.TV2;
								}
							}
						}
						// The split-tile coordinates are rebuilt from the moved tcCur, so tiled
						// drawing scrolls too.
						tv.UpdateCurrentTexCoords(in tp.tcManualTile);
					}
				}
			}
		}

		///////////////////////////////////////////////////////////////////////////
		public void TickCalcStageTransArea(PictureStagePos? p, PictureStagePosVars? pv, PictureStageAlphaVars? av)
		{
			if(p == null || pv == null)
			{
				Log.ErrorBadParameters();
				return;
			}

			if(p.transType == TransType.SIN)
			{
				// smooth it
				float sin_prog;
				// This uses the same easing as the reangle rotation. Travel 0.25 gives 0.5 -
				// sin(π/4)*0.5.
				if(pv.transTrav < 0.5f)
					sin_prog = 0.5f - ((float)System.Math.Sin((1.0f - pv.transTrav * 2.0f) * 1.5707964f)) * 0.5f;
				else
					sin_prog = ((float)System.Math.Sin((pv.transTrav - 0.5f) * 2.0f * 1.5707964f)) * 0.5f + 0.5f;
				// find the source start/end
				pv.transCurArea = Math.InterpolateTwoDimensions(p.mainArea, p.transEndArea, sin_prog);
			}
			else if(p.transType == TransType.RANDOM)
			{
				// For RANDOM, the size comes from interpolating between mainArea and transEndArea
				// by the throb value. The position comes from the picked random spot, so this
				// needs alpha vars with throb running.
				float r = av!.throbVar;
				Dimension d = Math.InterpolateTwoDimensions(p.mainArea, p.transEndArea, r);
				pv.transCurArea = d;
				pv.transCurArea.X = pv.transRandomPos.X;
				pv.transCurArea.Y = pv.transRandomPos.Y;
			}
			else
			{
				// find the source start/end
				pv.transCurArea = Math.InterpolateTwoDimensions(p.mainArea, p.transEndArea, pv.transTrav);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		// set stage to set
		public void SetCurrentStageInSet(int setNum, int stageNum)
		{
			if(setNum < 0 || setNum >= _sets.Count)
			{
				Log.Error("Bad set num: " + setNum);
				return;
			}

			// lastStageChangeTime is reset so the new stage gets its full fade timing.
			_sets[setNum].vars.curStage = stageNum;
			_sets[setNum].vars.lastStageChangeTime = _program!._currentTime;
		}

		///////////////////////////////////////////////////////////////////////////
		public void SetDrawArea(in Dimension dim)
		{
			_drawArea = dim;
		}

		///////////////////////////////////////////////////////////////////////////
		public void SetDrawArea(float X, float Y, float W, float H)
		{
			_drawArea = new Dimension(X, Y, W, H);
		}

		///////////////////////////////////////////////////////////////////////////
		public void Draw()
		{
			for(int setNum = _sets.Count, set = 0; set < setNum; set++)
			{
				DrawSet(set);
			}
		}

		public void DrawWithAlpha(float alpha)
		{
			for(int setNum = _sets.Count, set = 0; set < setNum; set++)
			{
				DrawSet(set, alpha);
			}
		}

		///////////////////////////////////////////////////////////////////////////
		private void DrawSet(int setNum, float alphaMult = 1.0f)
		{
			PictureSet? set = GetSet(setNum);
			if(set == null)
				return;

			// curStage can be set out of range by SetCurrentStageInSet, which does no bounds
			// check, so the draw is skipped instead of indexing out of range.
			if(_sets[setNum].vars.curStage < 0 || _sets[setNum].vars.curStage >= set.stages.Count)
				return;

			PictureSetVars sv = set.vars;

			// get current pic
			PictureTexture? pt;
			PictureStagePos pp; // position param
			PictureStagePosVars pv; // position variables
			PictureStageRot rp; // rotation param
			PictureStageRotVars rv; // rotation variables
			PictureStageAlpha ap; // alpha param
			PictureStageAlphaVars av; // alpha vars
			PictureStageTC tp; // texture coordinate param
			PictureStageTCVars tv; // texture coordinate vars
			Texture? tex;
			Dimension? dim;

			PictureStage l = set.stages[sv.curStage];
			PictureStageVars lv = set.stages[sv.curStage].vars;
			if(l.texNum < 0)
				return;

			// check alpha of current stage to see if 
			if(set.stages.Count > 1 && sv.curStage > 0)
			{
				if(l.lockAlpha)
				{
					ap = set.stages[0].alpha;
				}
				else
				{
					ap = l.alpha;
				}
			}
			else
			{
				ap = l.alpha;
			}
			if(!ap.show)
				return;

			// check out params
			if(set.stages.Count > 1 && sv.curStage > 0)
			{
				// use stage 0 params
				if(l.lockPos)
				{
					pp = set.stages[0].pos;
					pv = set.stages[0].vars.pos;
				}
				else
				{
					pp = l.pos;
					pv = lv.pos;
				}
				if(l.lockRot)
				{
					rp = set.stages[0].rot;
					rv = set.stages[0].vars.rot;
				}
				else
				{
					rp = l.rot;
					rv = lv.rot;
				}
				if(l.lockAlpha)
				{
					av = set.stages[0].vars.alpha;
				}
				else
				{
					av = lv.alpha;
				}
				if(l.lockTcs)
				{
					tp = set.stages[0].tcs;
					tv = set.stages[0].vars.tcs;
				}
				else
				{
					tp = l.tcs;
					tv = lv.tcs;
				}
			}
			else
			{
				// use the current stage
				pp = l.pos;
				pv = lv.pos;
				rp = l.rot;
				rv = lv.rot;
				av = lv.alpha;
				tp = l.tcs;
				tv = lv.tcs;
			}

			// find the texture
			pt = GetTexture(l.texNum);
			if(pt == null || pt.texp == null)
				return;
			// get the texture
			tex = pt.texp;

			// find the area to draw the pic in
			dim = null;
			// Any transition type other than FIXED draws from the current transition area. An area
			// with zero width or height leaves dim null, which logs "No pos." and skips the draw.
			if(pp.transType > 0)
			{
				if(pv.transCurArea.W > 0.0f && pv.transCurArea.H > 0.0f)
					dim = new Dimension(in pv.transCurArea);
			}
			else
			{
				if(pp.mainArea.W > 0.0f && pp.mainArea.H > 0.0f)
					dim = new Dimension(in pp.mainArea);
			}


			// check out alpha fades
			if(set.stages.Count > 1)
			{
				// check for going from blank
				if(av.fadeInTimes[sv.dbgSkipLongTimes] > 0.0f)
				{
					double fi = sv.lastStageChangeTime + av.fadeInTimes[sv.dbgSkipLongTimes];
					if(_program._currentTime < fi)
						alphaMult *= 1.0f - (float)((fi - _program._currentTime) / av.fadeInTimes[sv.dbgSkipLongTimes]);
				}
				if(av.fadeOutTimes[sv.dbgSkipLongTimes] > 0.0f)
				{
					// The fade-out starts before the pause at the end of the stage. Example:
					// fadeIn 1, shown 2, fadeOut 1, pause 0.5 gives full 4.5, so the fade-out runs
					// from 3.0 to 4.0 and the stage is blank from 4.0 to 4.5.
					double fo = sv.lastStageChangeTime + av.fullShownTimes[sv.dbgSkipLongTimes] -
						av.pauseTimes[sv.dbgSkipLongTimes] - av.fadeOutTimes[sv.dbgSkipLongTimes];
					if(_program._currentTime >= fo)
						alphaMult *= 1.0f - (float)((_program._currentTime - fo) / av.fadeOutTimes[sv.dbgSkipLongTimes]);
				}
				if(av.pauseTimes[sv.dbgSkipLongTimes] > 0.0f)
				{
					double ps = sv.lastStageChangeTime + av.fullShownTimes[sv.dbgSkipLongTimes] - av.pauseTimes[sv.dbgSkipLongTimes];
					// During the pause the stage is drawn fully transparent, whatever the fade
					// results were.
					if(_program._currentTime >= ps)
						alphaMult = 0.0f;
				}
			}

			// set transparency
			if(alphaMult == 1.0f)
			{
				if(ap.throbOn)
					tex.SetTransparency(ap.level * av.throbVar);
				else
					tex.SetTransparency(ap.level);
			}
			else
			{
				if(ap.throbOn)
					tex.SetTransparency(ap.level * av.throbVar * alphaMult);
				else
					tex.SetTransparency(ap.level * alphaMult);
			}

			// set blending
			if(ap.blendType > 0)
			{
				// Values 1–19 pick a blend state and 20 logs an error. Values above 20 fall to
				// default. Blending is turned off again after the draw.
				switch(ap.blendType)
				{
					default: _program._graphics.EnableBlendingType(Graphics.BlendStateType.InverseDestinationAlpha_Zero); break;
					case 1: _program._graphics.EnableBlendingType(Graphics.BlendStateType.SourceAlpha_InverseSourceAlpha); break;
					case 2: _program._graphics.EnableBlendingType(Graphics.BlendStateType.SourceAlpha_SourceAlpha); break;
					case 3: _program._graphics.EnableBlendingType(Graphics.BlendStateType.SourceAlpha_One); break;
					case 4: _program._graphics.EnableBlendingType(Graphics.BlendStateType.SourceAlpha_SourceColor); break;
					case 5: _program._graphics.EnableBlendingType(Graphics.BlendStateType.SourceColor_InverseSourceColor); break;
					case 6: _program._graphics.EnableBlendingType(Graphics.BlendStateType.SourceAlpha_DestinationColor); break;
					case 7: _program._graphics.EnableBlendingType(Graphics.BlendStateType.SourceAlpha_InverseDestinationColor); break;
					case 8: _program._graphics.EnableBlendingType(Graphics.BlendStateType.SourceAlpha_DestinationAlpha); break;
					case 9: _program._graphics.EnableBlendingType(Graphics.BlendStateType.SourceAlpha_InverseDestinationAlpha); break;
					case 10: _program._graphics.EnableBlendingType(Graphics.BlendStateType.SourceAlpha_SourceAlphaSaturation); break;
					case 11: _program._graphics.EnableBlendingType(Graphics.BlendStateType.InverseDestinationAlpha_InverseSourceAlpha); break;
					case 12: _program._graphics.EnableBlendingType(Graphics.BlendStateType.InverseDestinationAlpha_SourceAlpha); break;
					case 13: _program._graphics.EnableBlendingType(Graphics.BlendStateType.InverseDestinationAlpha_One); break;
					case 14: _program._graphics.EnableBlendingType(Graphics.BlendStateType.InverseDestinationAlpha_SourceColor); break;
					case 15: _program._graphics.EnableBlendingType(Graphics.BlendStateType.InverseDestinationAlpha_InverseSourceColor); break;
					case 16: _program._graphics.EnableBlendingType(Graphics.BlendStateType.InverseDestinationAlpha_DestinationColor); break;
					case 17: _program._graphics.EnableBlendingType(Graphics.BlendStateType.InverseDestinationAlpha_InverseDestinationColor); break;
					case 18: _program._graphics.EnableBlendingType(Graphics.BlendStateType.InverseDestinationAlpha_DestinationAlpha); break;
					case 19: _program._graphics.EnableBlendingType(Graphics.BlendStateType.InverseDestinationAlpha_InverseDestinationAlpha); break;
					case 20: Log.Error("Invalid blend num"); break;
				}
			}

			// ready to draw
			if(dim == null)
			{
				Log.Error("No pos.");
				return;
			}

			// convert for draw area
			Dimension d = dim.Value;
			// This maps 0..1 draw-area units to -1..1 clip space. Example: x 0.25, w 0.5 becomes x
			// -0.5, w 1.0.
			dim = new Dimension(d.X * 2.0f - 1.0f, d.Y * 2.0f - 1.0f, d.W * 2.0f, d.H * 2.0f);

			/////////////
			// prepare viewport
			bool fs = _program._graphics.IsViewportFullScreen();
			Viewport? ovp = null;
			if(!fs)
			{
				// save the current viewport
				ovp = _program._graphics.GetCurrentViewportCopy();

				// fit the draw area inside the current viewport
				Viewport cvp = ovp.Value;
				// In windowed mode the draw area is scaled by the window ratio and by the
				// viewport-to-window size, then offset by the viewport origin. The old viewport is
				// restored after drawing.
				float sx = (float)cvp.Width / (float)_program._window.Size.W;
				float sy = (float)cvp.Height / (float)_program._window.Size.H;
				Dimension va = new Dimension(cvp.X + _drawArea.X * _program._window._ratio.X * sx,
					cvp.Y + _drawArea.Y * _program._window._ratio.Y * sy,
					_drawArea.W * _program._window._ratio.X * sx,
					_drawArea.H * _program._window._ratio.Y * sy);
				_program._graphics.SetViewportToSize(in va);
			}
			else
			{
				// change the viewport
				_program._graphics.SetViewportToSizeRatioed(in _drawArea);
			}

			// set the matrix for the sprite
			float hw = dim.Value.W * 0.5f;
			float hh = dim.Value.H * 0.5f;
			// Translation goes to the sprite centre with Y flipped. The unit quad at -0.5..0.5 is
			// scaled, then rotated about its centre, then moved.
			Matrix m = Matrix.CreateTranslation(dim.Value.X + hw, -(dim.Value.Y + hh), 0.0f);
			Matrix sm = Matrix.CreateScale(dim.Value.W, dim.Value.H, 1.0f);
			if(rp.on)
			{
				// rotation (around 0,0)
				m = Matrix.Multiply(Matrix.CreateRotationZ(-rv.angle * 0.017453292f), m);
			}
			m = Matrix.Multiply(sm, m);

			// push
			_program._graphics.PushTransformMatrix();

			// set the matrix
			_program._graphics.SetTransformMatrix(ref m);

			// start the draw
			_program._graphics.BeginRendering(false, false);

			// Only combinations of tile types 0 and 1 are drawn. Other values draw nothing.
			if(tp.tcXTileType == 0 && tp.tcYTileType == 0)
			{
				// draw the texture
				tex.SetTexCoords(tv.tcCur);
				tex.SetPositionPure(-0.5f, -0.5f, 1.0f, 1.0f);
				tex.Draw();
			}
			else if(tp.tcXTileType == 1 && tp.tcYTileType == 0)
			{
				tex.SetTexCoords(tv.tvCurXM1);
				tex.SetPositionPure(-0.5f, -0.5f, 0.5f, 1.0f);
				tex.Draw();
				tex.SetTexCoords(tv.tvCurXM2);
				tex.SetPositionPure(0.0f, -0.5f, 0.5f, 1.0f);
				tex.Draw();
			}
			else if(tp.tcXTileType == 0 && tp.tcYTileType == 1)
			{
				tex.SetTexCoords(tv.tvCurYM1);
				tex.SetPositionPure(-0.5f, -0.5f, 1.0f, 0.5f);
				tex.Draw();
				tex.SetTexCoords(tv.tvCurYM2);
				tex.SetPositionPure(-0.5f, 0.0f, 1.0f, 0.5f);
				tex.Draw();
			}
			else if(tp.tcXTileType == 1 && tp.tcYTileType == 1)
			{
				tex.SetTexCoords(tv.tvCurXYM1);
				tex.SetPositionPure(-0.5f, -0.5f, 0.5f, 0.5f);
				tex.Draw();
				tex.SetTexCoords(tv.tvCurXYM2);
				tex.SetPositionPure(0.0f, -0.5f, 0.5f, 0.5f);
				tex.Draw();
				tex.SetTexCoords(tv.tvCurXYM3);
				tex.SetPositionPure(-0.5f, 0.0f, 0.5f, 0.5f);
				tex.Draw();
				tex.SetTexCoords(tv.tvCurXYM4);
				tex.SetPositionPure(0.0f, 0.0f, 0.5f, 0.5f);
				tex.Draw();
			}

			// end the draw
			_program._graphics.EndRendering();

			// pop
			_program._graphics.PopTransformMatrix();

			// change the viewport back if needed
			if(fs)
				_program._graphics.SetViewportFullScreen();
			else
				_program._graphics.SetViewportToViewportStruct(ovp!.Value);

			// reset blending
			if(ap.blendType > 0)
				_program._graphics.DisableBlending();
		}

		///////////////////////////////////////////////////////////////////////////
		public void DebugSetSkipLongTimes(int setNum = -1, sbyte skip = -1)
		{
			// debug function to make fading faster
			Log.WarningNotImplemented();
		}

		///////////////////////////////////////////////////////////////////////////
		public void Destroy()
		{
			DestroyGraphics();
			Free();
			_path = null!;
		}

		///////////////////////////////////////////////////////////////////////////
		~Picture()
		{
			// The finalizer runs Destroy, which touches graphics objects from the finalizer
			// thread.
			Destroy();
		}

		[ObfuscationAttribute(Exclude = true)]
		private class FileData
		{
			[JsonProperty("Draw Area")]
			public float[] DrawArea; // array of 4
			public FileDataTexture[]? Textures;
			public FilePictureSet[]? Sets;

			// old data files
			public FilePictureSetStage[]? Layers;
		}

		[ObfuscationAttribute(Exclude = true)]
		private class FileDataTexture
		{
			public int Number;
			public string? Path;
			public string? Filename;
		}

		[ObfuscationAttribute(Exclude = true)]
		private class FilePictureSet
		{
			public string? Name;
			public FilePictureSetStage[]? Stages;
		}

		[ObfuscationAttribute(Exclude = true)]
		private class FilePictureSetStage
		{
			public int Number;
			public int TexNum;
			public sbyte[]? Locks;
			[JsonProperty("Main Area")]
			public float[] MainArea; // array of 4
			[JsonProperty("Trans Type")]
			public sbyte TransType;
			[JsonProperty("Trans Speeds")]
			public float[] TransSpeeds; // array of 2
			[JsonProperty("Trans End Area")]
			public float[] TransEndArea; // array of 4
			[JsonProperty("Trans Random Area")]
			public float[] TransRandomArea; // array of 4
			public sbyte[] RotFlags; // array of 2
			public float[] RotValues; // array of 4
			public sbyte Show;
			[JsonProperty("Alpha Level")]
			public float AlphaLevel;
			[JsonProperty("Alpha Blend Type")]
			public sbyte AlphaBlendType;
			[JsonProperty("Alpha Times")]
			public float[] AlphaTimes; // array of 4
			[JsonProperty("Alpha Throb On")]
			public sbyte AlphaThrobOn;
			[JsonProperty("Alpha Throb Min Level")]
			public float AlphaThrobMinLevel;
			[JsonProperty("Alpha Throb Speed")]
			public float AlphaThrobSpeed;
			[JsonProperty("Alpha Throb Mult")]
			public float AlphaThrobMult;
			[JsonProperty("TC Default")]
			public sbyte TCDefault;
			[JsonProperty("TC TC")]
			public float[] TCTC; // array of 4
			[JsonProperty("TC Tile Type")]
			public float[] TCTileType; // array of 2
			[JsonProperty("TC Tile")]
			public float[] TCManualTile; // array of 2
			[JsonProperty("TC Move")]
			public sbyte TCMove;
			[JsonProperty("TC Speed")]
			public float[] TCSpeed; // array of 2

			// old format
			public string? Name;
		}
	}
}
