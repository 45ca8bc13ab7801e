using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.IO;
using static Engine.GUI.Textures;

#if IS_MAUI
using Windows.UI;
#else
using Microsoft.Xna.Framework.Graphics;
#endif

namespace Engine.GUI
{
	public partial class MWin
	{
		public bool SetupDefaultTextures(string path)
		{
			// delete all the default ones
			for (int i = 0; i < Textures.NumStandardTexs; i++)
			{
				_textures.RemoveStandardTextureButton((Textures.StdTex)i);
			}

			for (int i = 0; i < Textures.NumStandardOverlays; i++)
			{
				_textures.RemoveStandardOverlay((Textures.StdOverlay)i);
			}


			// just add these default names

			if (!_textures.AddTexture("StandardButtons", path))
			{
				Log.Error("Could not load texture: " + path);
				return false;
			}

			bool ret = true;

			if (!_textures.AddStandardTextureButton(Textures.StdTex.WinBack, "StdWinBack", "StandardButtons",
				new TexCoords(0.0005f, 0.1265f, 0.4995f, 0.4995f),
				""  // no high version
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true), 2, 0.16f, 12.0f, 2, 0.16f, 12.0f))
			{
				Log.Error("Could not load texbut <StdWinBack>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.WinTitle, "StdWinTitle", "StandardButtons",
				new TexCoords(0.0005f, 0.0005f, 0.4995f, 0.125f), "", new TexCoords(true), "", new TexCoords(true),
				"", new TexCoords(true), 2, 0.16f, 12.0f, 2, 0.20f, 12.0f))
			{
				Log.Error("Could not load texbut <StdWinTitle>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.ButtonHide, "StdButtonHide", "StandardButtons",
				new TexCoords(0.0040f, 0.7667f, 0.2509f, 0.9810f),
				"StandardButtons", new TexCoords(0.0040f, 0.7667f, 0.2509f, 0.9810f), ""
					, new TexCoords(true),
				"", new TexCoords(true),
				2, 0.09f, 6.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdButtonHide>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.ButtonBack, "StdButtonBack", "StandardButtons",
				new TexCoords(0.0015f, 0.1220f, 0.4988f, 0.4990f), ""
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true),
				2, 0.1f, 5.0f, 2, 0.10f, 5.0f))
			{
				Log.Error("Could not load texbut <StdButtonBack>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.ButtonBack2, "StdButtonBack2", "StandardButtons",
				new TexCoords(0.0005f, 0.1266f, 0.4995f, 0.4995f), ""
					, new TexCoords(true)
					, ""
					, new TexCoords(true),
				"", new TexCoords(true), 2, 0.15f, 10.0f, 2, 0.15f, 10.0f))
			{
				Log.Error("Could not load texbut <StdButtonBack2>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.LeftArrow, "StdLeftArrow", "StandardButtons",
				new TexCoords(0.2604f, 0.5066f, 0.3682f, 0.6185f), ""
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdLeftArrow>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.RightArrow, "StdRightArrow", "StandardButtons",
				new TexCoords(0.3797f, 0.5080f, 0.4867f, 0.6173f), ""
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdRightArrow>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.UpArrow, "StdUpArrow", "StandardButtons",
				new TexCoords(0.5053f, 0.5106f, 0.6179f, 0.6218f), ""
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdUpArrow>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.DownArrow, "StdDownArrow", "StandardButtons",
				new TexCoords(0.5075f, 0.6274f, 0.6188f, 0.7363f), ""
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdDownArrow>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.ScrollButton, "StdScrollButton", "StandardButtons",
				new TexCoords(0.0020f, 0.6270f, 0.2490f, 0.7490f), ""
					, new TexCoords(true)
					, ""
					, new TexCoords(true), ""
					, new TexCoords(true),
				2, 0.3f, 10.0f, 2, 0.3f, 10.0f))
			{
				Log.Error("Could not load texbut <StdScrollButton>");
				ret = false;
			}

			if (!_textures.AddStandardTextureButton(Textures.StdTex.ScrollBack, "StdScrollBack", "StandardButtons",
				new TexCoords(0.0020f, 0.502f, 0.2490f, 0.6240f), "StandardButtons",
				new TexCoords(0.0020f, 0.5020f, 0.2490f, 0.6240f), ""
					, new TexCoords(true), "StandardButtons",
				new TexCoords(0.0040f, 0.5020f, 0.2490f, 0.6240f)
				, 2, 0.12f, 3.0f, 2, 0.13f, 2.0f))
			{
				Log.Error("Could not load texbut <StdScrollBack>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.VScrollButton, "StdVScrollButton", "StandardButtons",
				new TexCoords(0.0020f, 0.6300f, 0.2490f, 0.7440f), ""
					, new TexCoords(true)
					, ""
					, new TexCoords(true), ""
					, new TexCoords(true), 2, 0.3f, 10.0f, 2, 0.25f, 3.0f))
			{
				Log.Error("Could not load texbut <StdVScrollButton>");
				ret = false;
			}

			if (!_textures.AddStandardTextureButton(Textures.StdTex.VScrollBack, "StdVScrollBack", "StandardButtons",
				new TexCoords(0.0020f, 0.5020f, 0.2490f, 0.6240f), "StandardButtons",
				new TexCoords(0.0020f, 0.5020f, 0.2490f, 0.6240f), ""
					, new TexCoords(true), "StandardButtons",
				new TexCoords(0.0040f, 0.5020f, 0.2460f, 0.6225f)
				, 2, 0.18f, 7.0f, 2, 0.31f, 4.0f))
			{
				Log.Error("Could not load texbut <StdVScrollBack>");
				ret = false;
			}

			if (!_textures.AddStandardTextureButton(Textures.StdTex.ListOpenMain, "StdListOpenMain", "StandardButtons",
				 new TexCoords(0.5020f, 0.1760f, 0.9990f, 0.1950f), "StandardButtons", new TexCoords(0.5020f, 0.1760f, 0.9990f, 0.1950f),
				 "StandardButtons", new TexCoords(0.5020f, 0.1760f, 0.9990f, 0.1950f),
				 "StandardButtons", new TexCoords(0.5020f, 0.1760f, 0.9990f, 0.1950f), 2, 0.15f, 16.0f, 2, 0.15f, 4.0f))
			{
				Log.Error("Could not load texbut <StdListOpenMain>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.ListOpenTop, "StdListOpenTop", "StandardButtons",
				new TexCoords(0.5020f, 0.1260f, 0.9990f, 0.1760f), "StandardButtons", new TexCoords(0.5020f, 0.1260f, 0.9990f, 0.1760f),
				"StandardButtons", new TexCoords(0.5020f, 0.1260f, 0.9990f, 0.1760f),
				"StandardButtons", new TexCoords(0.5020f, 0.1260f, 0.9990f, 0.1760f), 2, 0.15f, 16.0f, 2, 0.15f, 4.0f))
			{
				Log.Error("Could not load texbut <StdListOpenTop>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.ListOpenBot, "StdListOpenBot", "StandardButtons",
				new TexCoords(0.5020f, 0.1950f, 0.9990f, 0.2450f), "StandardButtons", new TexCoords(0.5020f, 0.1950f, 0.9990f, 0.2450f),
				"StandardButtons", new TexCoords(0.5020f, 0.1950f, 0.9990f, 0.2450f),
				"StandardButtons", new TexCoords(0.5020f, 0.1950f, 0.9990f, 0.2450f), 2, 0.15f, 16.0f, 2, 0.15f, 4.0f))
			{
				Log.Error("Could not load texbut <StdListOpenBot>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.ListOpenSel, "StdListOpenSel", "StandardButtons",
				new TexCoords(0.5020f, 0.1760f, 0.9990f, 0.1950f), "StandardButtons", new TexCoords(0.5020f, 0.1760f, 0.9990f, 0.1950f),
				"StandardButtons", new TexCoords(0.5020f, 0.1760f, 0.9990f, 0.1950f),
				"StandardButtons", new TexCoords(0.5020f, 0.1760f, 0.9990f, 0.1950f), 2, 0.15f, 16.0f, 2, 0.15f, 4.0f))
			{
				Log.Error("Could not load texbut <StdListOpenSel>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.CheckButton, "StdCheckButton", "StandardButtons",
				new TexCoords(0.3760f, 0.6270f, 0.4990f, 0.7460f), ""
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdCheckButton>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.UncheckButton, "StdUnCheckButton", "StandardButtons",
				new TexCoords(0.2510f, 0.6270f, 0.3740f, 0.7460f), ""
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdUnCheckButton>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.TabPanelHeading, "StdTabPanelHeading", "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), ""
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdTabPanelHeading>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.TabPanelVertDiv, "StdTabPanelVertDiv", "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), ""
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdTabPanelVertDiv>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.TabPanelRowBack1, "StdTabPanelRowBack1", "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), ""
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdTabPanelRowBack1>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.TabPanelRowBack2, "StdTabPanelRowBack2", "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), ""
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdTabPanelRowBack2>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.TabPanelRowSel, "StdTabPanelRowSel", "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), ""
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdTabPanelRowSel>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.TabPanelRowEmpty, "StdTabPanelRowEmpty", "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), ""
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdTabPanelRowEmpty>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.BackHeading, "StdBackHeading", "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), ""
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdBackHeading>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.BackMain, "StdBackMain", "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), ""
					, new TexCoords(true)
					, "", new TexCoords(true),
				"", new TexCoords(true), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdBackMain>");
				ret = false;
			}



			if (!_textures.AddStandardTextureButton(Textures.StdTex.PushButton, "StdPushButton", "StandardButtons",
				new TexCoords(0.5010f, 0.0050f, 1.0000f, 0.1192f), "StandardButtons",
				new TexCoords(0.5010f, 0.0050f, 1.0000f, 0.1192f), "StandardButtons",
				new TexCoords(0.5010f, 0.0050f, 1.0000f, 0.1192f),
				"StandardButtons", new TexCoords(0.5010f, 0.0050f, 1.0000f, 0.1192f),
				2, 0.15f, 7.0f, 2, 0.44f, 4.0f))
			{
				Log.Error("Could not load texbut <StdPushButton>");
				ret = false;
			}

			if (!_textures.AddStandardTextureButton(Textures.StdTex.TextEdit, "StdTextEdit", "StandardButtons",
				 new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), "StandardButtons", new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f),
				 "StandardButtons", new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f),
				 "StandardButtons", new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdTextEdit>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.Choice, "StdChoice", "StandardButtons",
				new TexCoords(0.5004f, 0.1218f, 1.0000f, 0.2514f), "StandardButtons",
				new TexCoords(0.5004f, 0.1218f, 1.0000f, 0.2514f), "StandardButtons",
				new TexCoords(0.5004f, 0.1218f, 1.0000f, 0.2514f),
				"StandardButtons", new TexCoords(0.5004f, 0.1218f, 1.0000f, 0.2514f),
				2, 0.1f, 10.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdChoice>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.Panel, "StdPanel", "StandardButtons",
				new TexCoords(0.0040f, 0.5045f, 0.2466f, 0.6203f), "StandardButtons",
				new TexCoords(0.0040f, 0.5045f, 0.2466f, 0.6203f), "StandardButtons",
				new TexCoords(0.0040f, 0.5045f, 0.2466f, 0.6203f),
				"StandardButtons", new TexCoords(0.0040f, 0.5045f, 0.2466f, 0.6203f),
				2, 0.14f, 5.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdPanel>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.Black, "StdBlack", "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f),
				"StandardButtons", new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f),
				0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdBlack>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.White, "StdWhite", "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f),
				"StandardButtons", new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f),
				0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdWhite>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.Progress, "StdProgress", "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f),
				"StandardButtons", new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f),
				0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdProgress>");
				ret = false;
			}


			if (!_textures.AddStandardTextureButton(Textures.StdTex.Outline, "StdOutline", "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f), "StandardButtons",
				new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f),
				"StandardButtons", new TexCoords(0.0060f, 0.0010f, 0.4940f, 0.1250f),
				0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
			{
				Log.Error("Could not load texbut <StdOutline>");
				ret = false;
			}


			for (int i = 0; i < 5; i++)
			{
				if (!_textures.AddStandardOverlay((Textures.StdOverlay)i, StandardOverlayNames[i], "StandardButtons", new TexCoords(false), 0, 0.0f, 0.0f, 0, 0.0f, 0.0f))
				{
					Log.Error("Could not load texbut: " + ((Textures.StdOverlay)i).ToString());
					ret = false;
				}
			}

			if (!ret)
			{
				Log.Error("Problem setting up textures");
				return false;
			}


			for (int i = 0; i < Textures.NumStandardTexs; i++)
			{
				string butid = _textures.GetStandardTexButID((Textures.StdTex)i);
				if (butid.HasContent())
				{
					float Mult = 1.0f;

					_textures.SetTextureButtonStateColourMultiplier(butid, Textures.State.Normal, 0.85f * Mult);
					_textures.SetTextureButtonStateColourMultiplier(butid, Textures.State.High, 1.0f * Mult);
					_textures.SetTextureButtonStateColourMultiplier(butid, Textures.State.Pressed, 0.7f * Mult);
					_textures.SetTextureButtonStateColourMultiplier(butid, Textures.State.Disabled, 0.45f * Mult);
				}
			}




			return true;
		}

		/// <summary>
		/// Loads textures (doesnt reset etc).
		/// </summary>
		/// <param name="fullFileName">This is the filename of the windowspace file. Expects the sub file to be located in the same folder.</param>
		public MwpFile Load(string fullFileName, string contentSubFolder, string mediaSubFolder, bool loadFromContentOnly)
		{
			if (string.IsNullOrEmpty(fullFileName))
			{
				Log.Error("No filename");
				return null;
			}

			bool isContent = File.IsContent(fullFileName);


			// get path
			string path = PathUtilities.GetPathWithoutFilename(fullFileName);

			if (path.HasContent() && !path.EndsWith("/"))
				path += "/";

			string contentSubFolderWithTrailing = "";

			string filename = PathUtilities.GetFilenameWithoutPath(fullFileName);

			if (isContent)
			{
				if (StringExtensions.HasContent(contentSubFolder))
					path = path + contentSubFolder + "/";

				if (StringExtensions.HasContent(contentSubFolder))
					contentSubFolderWithTrailing = contentSubFolder + "/";


				if (StringExtensions.HasContent(mediaSubFolder))
					mediaSubFolder = PathUtilities.MakeFolderDividersStandardAndRemoveTrailing(mediaSubFolder) + "/";
			}

			string text = File.ReadAllText(path + filename);

			if (string.IsNullOrEmpty(text))
			{
				Log.Error("Could not read file.");
				return null;   // back out!!
			}

			try
			{
				MwpFile mwpFile = JsonConvert.DeserializeObject<MwpFile>(text);

				if (mwpFile.Textures != null)
				{
					foreach (KeyValuePair<string, JToken> kvp in mwpFile.Textures)
					{
						if (isContent && StringExtensions.HasContent(mediaSubFolder))
							_textures.AddTexture(kvp.Key, Platform.GetAssetsSubFolderWithFileAppended(contentSubFolderWithTrailing + mediaSubFolder, Path.GetFileName((string)kvp.Value["Filename"])));
						else if (isContent)
							_textures.AddTexture(kvp.Key, Platform.GetAssetsSubFolderWithFileAppended(contentSubFolderWithTrailing, Path.GetFileName((string)kvp.Value["Filename"])));
						else
							_textures.AddTexture(kvp.Key, (string)kvp.Value["Filename"]);
					}
				}


				// first list the things we're dealing with
				if (mwpFile.ButtonStyles != null)
				{
					foreach (KeyValuePair<string, JToken> kvp in mwpFile.ButtonStyles)
					{
						Log.Info("   > " + kvp.ToString());
					}
				}


				if (mwpFile.ExtraTexButs != null)
				{
					if (mwpFile.ExtraTexButs.ExtraTexButs != null)
					{
						foreach (KeyValuePair<string, StdOrUserTexBut> kvp in mwpFile.ExtraTexButs.ExtraTexButs)
						{
							Log.Info("   > " + kvp.ToString());
						}
					}
				}
				// now read the referenced files


				for (int i = 0; i < 4; i++)
				{
					string filenameToLoad;

					if (i == 0)
						filenameToLoad = mwpFile.Settings.StdTexbutsFile;
					else if (i == 1)
						filenameToLoad = mwpFile.Settings.StdOverlaysFile;
					else if (i == 2)
						filenameToLoad = mwpFile.Settings.UserTexbutsFile;
					else // 3
						filenameToLoad = mwpFile.Settings.ExtraTexbutsFile;




					if (!string.IsNullOrEmpty(filenameToLoad))
					{
						string subFile;
						if (isContent)
							subFile = path + Path.GetFileName(filenameToLoad);
						else
							subFile = filenameToLoad;

						string stdTexButText = File.ReadAllText(subFile);

						if (!string.IsNullOrEmpty(stdTexButText))
						{
							Dictionary<string, StdOrUserTexBut> stdTexButs = null;

							if (i == 0)
							{
								mwpFile.StdTexButs = JsonConvert.DeserializeObject<StdTexButsInfo>(stdTexButText);

								if (mwpFile.StdTexButs != null)
									stdTexButs = mwpFile.StdTexButs.StdTexButs;
							}
							else if (i == 1)
							{
								mwpFile.StdOverlays = JsonConvert.DeserializeObject<StdOverlaysInfo>(stdTexButText);

								if (mwpFile.StdOverlays != null)
									stdTexButs = mwpFile.StdOverlays.StdOverlays;
							}
							else if (i == 2)
							{
								mwpFile.UserTexButs = JsonConvert.DeserializeObject<UserTexButsInfo>(stdTexButText);

								if (mwpFile.UserTexButs != null)
									stdTexButs = mwpFile.UserTexButs.UserTexButs;
							}
							else // 3
							{
								mwpFile.ExtraTexButs = JsonConvert.DeserializeObject<ExtraTexButsInfo>(stdTexButText);

								if (mwpFile.ExtraTexButs != null)
									stdTexButs = mwpFile.ExtraTexButs.ExtraTexButs;
							}

							if (stdTexButs != null)
							{
								foreach (KeyValuePair<string, StdOrUserTexBut> kvp in stdTexButs)
								{
									if (!string.IsNullOrEmpty(kvp.Key))
									{
										StdOrUserTexBut butobj = kvp.Value;

										StdOrUserTexButTexState texState_Normal = null;
										StdOrUserTexButTexState texState_High = null;
										StdOrUserTexButTexState texState_Pressed = null;
										StdOrUserTexButTexState texState_Disabled = null;


										try
										{
											texState_Normal = butobj.TexStates["Normal"];
										}
										catch (Exception) { }

										try
										{
											texState_High = butobj.TexStates["High"];
										}
										catch (Exception) { }

										try
										{
											texState_Pressed = butobj.TexStates["Pressed"];
										}
										catch (Exception) { }

										try
										{
											texState_Disabled = butobj.TexStates["Disabled"];
										}
										catch (Exception) { }


										MWinTextureButton texBut = null;

										if (i == 0)
										{
											StdTex? num = GetStandardTexButNumFromName(kvp.Key, true);

											if (num != null)
											{
												if (_textures.AddStandardTextureButton((StdTex)num, kvp.Key,
													texState_Normal != null ? texState_Normal.ID : null,
													texState_High != null ? texState_High.ID : null,
													texState_Pressed != null ? texState_Pressed.ID : null,
													texState_Disabled != null ? texState_Disabled.ID : null))
												{
													texBut = _textures.GetStandardTexBut((StdTex)num, true);
												}
											}
										}
										else if (i == 1)
										{
											StdOverlay? num = GetStandardOverlayFromName(kvp.Key, true);

											if (num != null)
											{
												if (_textures.AddStandardOverlay((StdOverlay)num, kvp.Key,
													texState_Normal != null ? texState_Normal.ID : null,
													texState_High != null ? texState_High.ID : null,
													texState_Pressed != null ? texState_Pressed.ID : null,
													texState_Disabled != null ? texState_Disabled.ID : null))
												{
													texBut = _textures.GetStandardOverlayTexBut((StdOverlay)num, true);
												}
											}
										}
										else
										{
											texBut = _textures.AddTextureButton(kvp.Key,
											texState_Normal != null ? texState_Normal.ID : null,
											texState_High != null ? texState_High.ID : null,
											texState_Pressed != null ? texState_Pressed.ID : null,
											texState_Disabled != null ? texState_Disabled.ID : null);
										}

										if (texBut == null)
											continue;

										texBut.NumDrawX = (int)butobj.NumDraw[0];
										texBut.NumDrawY = (int)kvp.Value.NumDraw[1];

										texBut.DrawXDiv = butobj.Draw[0];
										texBut.DrawYDiv = butobj.Draw[1];
										texBut.XMinSize = butobj.Draw[2];
										texBut.YMinSize = butobj.Draw[3];



										texBut.ExtraWidth = butobj.ExtraSizes[0];
										texBut.ExtraY1 = butobj.ExtraSizes[1];
										texBut.ExtraY2 = butobj.ExtraSizes[2];




										for (int j = 0; j < 4; j++)
										{
											StdOrUserTexButTexState st;

											if (j == 0)
												st = texState_Normal;
											else if (j == 1)
												st = texState_High;
											else if (j == 2)
												st = texState_Pressed;
											else
												st = texState_Disabled;

											if (st != null)
											{
												for (int k = 0; k < 4; k++)
												{
													if (j == 0 || j == k)
													{
														MWinTextureButtonState butState = texBut.States[k];

														butState.TCs.SetFrom(
														st.TCs[1],
														st.TCs[2],
														st.TCs[3],
														st.TCs[4]);

														if (st.Vars[1] > 0)
															butState.HasColMult = true;
														else
															butState.HasColMult = false;

														butState.ColMult.SetFrom(st.Col[0], st.Col[1], st.Col[2], st.Col[3]);
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}


				// first, we can have just a basic window file
				if (StringExtensions.HasContent(mwpFile.Settings.MWinSettingsFiles))
				{
					LoadSettingsFromFile(mwpFile, path, loadFromContentOnly);
				}
				else
				{
					// settings within the same file (which can have multiple settings)

					LoadSettingsFromFileSettings(mwpFile.MWinSettings);
				}

				// load in our font settings
				LoadFontSettingsFromFile(mwpFile, path, loadFromContentOnly);



				return mwpFile;
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
				return null;
			}
		}

		bool LoadSettingsFromFile(MwpFile mwpFile, string path, bool loadFromContentOnly)
		{
			MwpFileSettings settings = mwpFile.Settings;

			if (settings == null)
			{
				Log.Error("No settings.");
				return false;
			}

			string windowSettingsFilename = settings.MWinSettingsFiles;

			if (!windowSettingsFilename.HasContent())
			{
				Log.Error("No file set.");
				return false;
			}


			if (loadFromContentOnly)
			{
				windowSettingsFilename = path + Path.GetFileName(windowSettingsFilename);
			}
			else
			{
				if (string.IsNullOrEmpty(Path.GetDirectoryName(windowSettingsFilename)))
				{
					if (path.HasContent() || File.IsContent(windowSettingsFilename))
					{
						windowSettingsFilename = path + Path.GetFileName(windowSettingsFilename);
					}
					else
					{
						windowSettingsFilename = path + windowSettingsFilename;
					}
				}
			}

			string text = File.ReadAllText(windowSettingsFilename);

			if (text.IsEmpty())
			{
				Log.Error("Could not read file.");
				return false;   // back out!!
			}

			try
			{
				mwpFile.FileSettings = JsonConvert.DeserializeObject<MwpFileSettingsSettingsContainer>(text);
			}
			catch (Exception ex)
			{
				Log.Exception(ex);
				return false;   // back out!!
			}


			LoadSettingsFromFileSettings(mwpFile.FileSettings.MWinSettings);

			// update our values that are set
			UpdateLayoutSettings();

			return true;
		}
	}
}
