using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Engine;
using static BrasaRix.Modules.Sets;
using static Engine.Platform;
using static Engine.Program;

namespace BrasaRix.Modules
{
	public class Sets
	{
		[Obfuscation(ApplyToMembers = false)]
		public struct SetsOptions
		{
			[Obfuscation] public bool Setup;
			[Obfuscation] public short CurSetDesktop;
			[Obfuscation] public sbyte WhichDesktop;

			[Obfuscation]
			public sbyte WhichMobile;

			[Obfuscation]
			public short CurSetPhone;

			[Obfuscation]
			public short CurSetTablet;

			[Obfuscation]
			public bool UsingCustomPhoto;
			[Obfuscation] public string ImageSearchPath;
			public void SetDefault() { this = GetDefaultOptions(); }
			public void SetDefaultIfNotOk() { if (!Setup) this = GetDefaultOptions(); }
		}

		public const int NUM_DEFAULT_SETS_DESKTOP = 9;

		public static SetsOptions GetDefaultOptions()
		{
			return new()
			{
				CurSetDesktop = 1,
				CurSetTablet = 29,
				CurSetPhone = 1,
				Setup = true,
			};
		}

		public const int MAX_SETS_DESKTOP = 50;
		public const int NUM_SET_TEXTURES_DESKTOP = 31;

		public class TextureDesktop
		{
			public string Name;
			public string Filename;
		}

		public const int NUM_TABLE_SHAPES = 12;

		public class SetDesktop
		{
			public ColourRGB BgCol1 = Colour.Black;
			public ColourRGB BgCol2 = Colour.Black;
			public short BgType;
			public string BgFilename;
			public string BgStdTextureName;
			public short BgGradientType;
			public short BgXTiling;
			public short BgYTiling;
			public ColourRGB TableCol1 = Colour.Black;
			public ColourRGB TableCol2 = Colour.Black;
			public short TableType;
			public string TableFilename;
			public string TableStdTextureName;
			public short TableGradientType;
			public short TableShape;
			public short TableXTiling;
			public short TableYTiling;

			public float TableExtraWidth;
			public float TableExtraHeight;

			public bool TableLit;
			public float TablePlayingSizeWidth;
			public float TablePlayingSizeHeight;
			public SetDesktop(bool setDefaultValues = false) { if (setDefaultValues) SetDefaultValues(); }

			public void SetDefaultValues()
			{
				TableType = 1;
				TableStdTextureName = "Blinds";
				TableCol1 = new(0.5f, 0.5f, 0.75f);
				TableCol2 = new(0.5f, 0.5f, 0.5f);
				TableGradientType = 0;
				TableLit = true;
			}

			public bool IsTableShown() { return (TableType > 0); }
			public void CopyFrom(in SetDesktop d) { Utilities.DuckCopyShallowSlow(this, d); }
		};

		private Program _program;
		private string _oldPrefsName;
		public SetsOptions Options;
		private bool _updatedMobile;
		public const float MIN_TABLE_PLAYING_SIZE_MULT = 0.4f;
		private readonly Vector3 _boardNormal = new Vector3(0, 0, -1);
		private const int TL_X_DIVS = 5;
		private const int TL_Y_DIVS = 4;
		private Dimension _boardTableDimMobile;
		private bool _boardTableFillViewportMobile;
		public Texture BoardMainTexMobile;
		public Texture BoardBgTexMobile;
		private int _boardTexErrorMessageCount;

		public struct NameEntryMobile
		{
			public string Name;
		}

		public List<NameEntryMobile> SetsListMobile = new();
		public const string BACKGROUNDS_TABLET_HD_DIR = "Content/Backgrounds/Tablet/HD";
		public const string BACKGROUNDS_TABLET_LQ_DIR = "Content/Backgrounds/Tablet/LQ";
		public const string BACKGROUNDS_HANDHELD_DIR = "Content/Backgrounds/Phone";
		public const string BACKGROUNDS_FILE_EXT = ".xnb";

		public Sets(Program program, string oldPrefsName)
		{
			_program = program;
			Log.Assert(_program != null, "No program");
			_oldPrefsName = oldPrefsName;
			BoardOnConstruction();
			_updatedMobile = false;
			SetsListMobile.Clear();
			Options = GetDefaultOptions();
		}

		~Sets()
		{
			SetsListMobile.Clear();
			BoardOnDestruction();
		}

		public int GetNumSetsMobile(int setNum)
		{
			if (!Platform.IsMobile())
			{
				Log.Error("Should not be called.");
				return 0;
			}

			return SetsListMobile.Count;
		}

		public string GetNameMobile(int setNum)
		{
			if (!Platform.IsMobile())
			{
				Log.Error("Should not be called.");
				return null;
			}

			if (!_updatedMobile) { UpdateSetsListMobile(); }
			if (setNum < 0 || setNum >= SetsListMobile.Count) { return null; }
			if (SetsListMobile[setNum].Name.IsEmpty())
			{
				Log.ErrorInternalError();
				return null;
			}

			return SetsListMobile[setNum].Name;
		}

		public string GetFilenameMobile(int setNum)
		{
			if (!Platform.IsMobile())
			{
				Log.Error("Should not be called.");
				return null;
			}

			if (!_updatedMobile) { UpdateSetsListMobile(); }
			if (setNum < 0 || setNum >= SetsListMobile.Count) { return null; }
			if (SetsListMobile[setNum].Name.IsEmpty())
			{
				Log.ErrorInternalError();
				return null;
			}

			if (IsHDTablet()) { return (BACKGROUNDS_TABLET_HD_DIR + "/" + SetsListMobile[setNum].Name + BACKGROUNDS_FILE_EXT); }

			if (IsLQTablet()) { return (BACKGROUNDS_TABLET_LQ_DIR + "/" + SetsListMobile[setNum].Name + BACKGROUNDS_FILE_EXT); }

			return (BACKGROUNDS_HANDHELD_DIR + "/" + SetsListMobile[setNum].Name + BACKGROUNDS_FILE_EXT);
		}

		private bool DirListCBMobile(int fileNum, string fileName, string path)
		{
			int l = fileName.Length;
			if (l < 5) { return false; }
			fileName.Substring(l - BACKGROUNDS_FILE_EXT.Length).Is(BACKGROUNDS_FILE_EXT);

			return true;
		}

		public void UpdateSetsListMobile()
		{
			if (!Platform.IsMobile())
			{
				Log.Error("Should not be called.");
				return;
			}

			SetsListMobile.Clear();
			DirList dl = new();
			if (IsHDTablet())
			{
				if (!dl.OpenDir(BACKGROUNDS_TABLET_HD_DIR, DirListCBMobile, true)) { return; }
			}
			else if (IsLQTablet())
			{
				if (!dl.OpenDir(BACKGROUNDS_TABLET_LQ_DIR, DirListCBMobile, true)) { return; }
			}
			else
			{
				if (!dl.OpenDir(BACKGROUNDS_HANDHELD_DIR, DirListCBMobile, true)) { return; }
			}

			if (!dl.PrepareToGetFilenamesInDir())
			{
				dl.CloseDir();
				return;
			}

			string s;
			do
			{
				s = dl.GetNextFilenameInDir();
				if (s.HasContent())
				{
					int l = s.Length;
					if (l > 4) { s = s.Substring(0, l - 4); }

					if (s.HasContent()) { SetsListMobile.Add(new NameEntryMobile { Name = s }); }
				}
			} while (s.HasContent());

			dl.CleanupAfterGettingFilenamesInDir();
			dl.CloseDir();
			if (GetCurSetVarMobile() < 0 || GetCurSetVarMobile() >= SetsListMobile.Count) { SetCurSetVarMobile((short)(SetsListMobile.Count - 1)); }

			_updatedMobile = true;
		}

		internal short GetCurSetVarMobile()
		{
			if (IsTablet()) { return Options.CurSetTablet; }

			return Options.CurSetPhone;
		}

		internal void SetCurSetVarMobile(short value)
		{
			if (IsTablet()) { Options.CurSetTablet = value; }
			else { Options.CurSetPhone = value; }
		}

		internal short GetCurSetVarDesktop() { return Options.CurSetDesktop; }
		internal void SetCurSetVarDesktop(short value) { Options.CurSetDesktop = value; }

		#region Board
#if ANDROID || IOS
		public static readonly string BOARD_TEX_PRE = Platform.AssetsFolderName + "/Boards";
#else
		public static readonly string BOARD_TEX_PRE = AssetsFolderName + "/Boards";
#endif
		public static readonly string BOARD_TEX_POST = ".jpg";
#if ANDROID || IOS
		public static readonly string BOARD_SHAPE_PRE = Platform.AssetsFolderName + "/Boards/BoardShape";
#else
		public static readonly string BOARD_SHAPE_PRE = AssetsFolderName + "/Boards/BoardShape";
#endif
		public static readonly string BOARD_SHAPE_POST = ".png";

		private void BoardOnConstruction()
		{
			BoardMainTexMobile = new(_program);
			BoardBgTexMobile = new(_program);
			_boardTableDimMobile = new(0, 0, 1, 1);
			_boardTableFillViewportMobile = false;
		}

		private void BoardOnDestruction()
		{
			BoardMainTexMobile = null;
			BoardBgTexMobile = null;
		}

		public void BoardSetTableDimensions(Layout layoutOverwrite, float x, float y, float w, float h, bool centerHorz, bool centerVert)
		{
			if (_program.IsLayoutMobile(layoutOverwrite))
			{
				_boardTableFillViewportMobile = false;
				_boardTableDimMobile.X = x;
				_boardTableDimMobile.Y = y;
				_boardTableDimMobile.W = w;
				_boardTableDimMobile.H = h;

				if (centerHorz) { _boardTableDimMobile.X -= _boardTableDimMobile.W / 2; }

				if (centerVert) { _boardTableDimMobile.Y -= _boardTableDimMobile.H / 2; }
			}
		}

		public void BoardSetDimensionsToFillViewport(Layout layoutOverwrite)
		{
			if (_program.IsLayoutMobile(layoutOverwrite)) { _boardTableFillViewportMobile = true; }
			else { Log.ErrorNotImplemented(); }
		}

		public bool BoardSetupTableAndBackgroundTexturesQuality(sbyte texQuality)
		{
			return true;
		}

		public bool BoardLoadTable()
		{
			if (Platform.IsMobile())
			{
				if (BoardMainTexMobile == null)
				{
					Log.Error("No mobile tex.");
					return false;
				}

				UpdateSetsListMobile();
				if (GetCurSetVarMobile() < 0 || GetCurSetVarMobile() >= SetsListMobile.Count) { SetCurSetVarMobile(0); }

				BoardMainTexMobile.Destroy();
				string s = null;
				if (Options.UsingCustomPhoto)
				{
					s = _program.GetAppDataFolder(true) + "/SelectedBoard.tga";
					if (!File.Exists(s, true))
					{
						Options.UsingCustomPhoto = false;
						return BoardLoadTable(); // Start again.
					}
				}
				else { s = GetFilenameMobile(GetCurSetVarMobile()); }

				if (s == null || s.IsEmpty())
				{
					Log.Error("No filename.");
					return false;
				}

				if (!BoardMainTexMobile.Load(s, false, Texture.AlphaType.FromFileOrFull)) { return false; }
				// Don't bother loading BoardBgTexMobile ever. Don't have to say no if it fails to load.

				BoardUpdateTablePosition();

				if (!BoardMainTexMobile.IsOk())
				{
					Log.ErrorNotSetup();
					BoardMainTexMobile.Destroy();
					return false;
				}
			}

			return true;
		}

		public void BoardUpdateTablePosition()
		{
			if (Platform.IsMobile())
			{
				if (BoardMainTexMobile == null)
				{
					Log.Error("No mobile tex.");
					return;
				}

				if (_boardTableFillViewportMobile) { BoardMainTexMobile.SetPosition(0, 0, 640, 480); }
				else { BoardMainTexMobile.SetPositionPure(_boardTableDimMobile); }
			}
		}

		public void BoardRender()
		{
			if (Platform.IsMobile())
			{
				if (BoardMainTexMobile != null && BoardMainTexMobile.IsOk())
				{
					if (_boardTableFillViewportMobile)
					{
						bool prepared = _program._graphics.PrepareFor2DIfNeeded(true);
						bool began = _program._graphics.BeginRenderingIfNeeded();
						BoardMainTexMobile.Draw();
						if (began) { _program._graphics.EndRendering(); }

						if (prepared) { _program._graphics.RestoreAfter2D(); }
					}
					else
					{
						bool began = _program._graphics.BeginRenderingIfNeeded();
						BoardMainTexMobile.DrawPure();
						if (began) { _program._graphics.EndRendering(); }
					}
				}
				else
				{
					if (_boardTexErrorMessageCount < 10)
					{
						Log.Error("Board main tex not ok.");
						_boardTexErrorMessageCount++;
					}

					_program._graphics.ClearScreenBuffer();
				}
			}
		}

		public void BoardDestroyGraphics()
		{
			if (BoardMainTexMobile != null) { BoardMainTexMobile.Destroy(); }
		}
		#endregion
	}
}
