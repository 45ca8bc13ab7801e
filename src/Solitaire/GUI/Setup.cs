/*
 * Builds the look of the game's GUI windows on one MWin. SetupTexturesAndTexButs loads one image
 * into the window's texture store under the name "Buttons". It then registers named texture
 * buttons, standard texture buttons and standard overlays that each take regions of that image,
 * and gives each one a draw style, draw extras and, for some, per-state colour multipliers.
 * SetMWinSettings writes fixed sizes and margins into the window settings for five display
 * layouts. Every step in the first method reports failure only by logging and clearing a shared
 * flag, so the method always runs to its end once its two null checks pass.
 */
using System;
using Engine;
using Engine.GUI;
using Settings = Engine.GUI.MWin.Settings;

namespace Solitaire.GUI
{
    /// <summary>
    /// Static helper with no state of its own. Both methods write straight into the MWin they are
    /// given, so calling one again overwrites what an earlier call set on that window.
    /// </summary>
    public static class Setup
    {
        /// <summary>
        /// Holds the file name of the only image this class loads. It is joined to the optional
        /// content subfolder when the texture is added.
        /// </summary>
        private static class TextureNames
        {
            /// <summary>
            /// Only the file name goes here; SetupTexturesAndTexButs adds any folder prefix. The
            /// texture store is keyed by the separate name "Buttons", not by this file name.
            /// </summary>
            public const string BUTTONS = "Buttons.png";
        }

        /// <summary>
        /// Returns true only if every load, add and setter call reported success; any single
        /// failure makes it false. contentSubFolder may be null, in which case the bare file name
        /// is used. Each entry is created first and then configured by name, so the later setter
        /// calls depend on the names passed to the add calls.
        /// </summary>
        public static bool SetupTexturesAndTexButs(MWin mwinp, string contentSubFolder = null)
        {
            // A null window stops the method at once with false, before anything is loaded or
            // registered.
            if (mwinp == null)
            {
                Engine.Log.Error("No mwinp");
                return false;
            }

            // Every later step goes through _textures, so with no texture store there is nothing
            // to load into and the method returns false without side effects.
            if (mwinp._textures == null)
            {
                Engine.Log.Error("No mwin textures");
                return false;
            }

            // Makes sure a separator ends the prefix before the file name is appended. For
            // example, "Content" becomes "Content/" and the path is "Content/Buttons.png".
            // "Content\\" or "Content/" is kept as it is. An empty string does not end with either
            // separator, so it becomes "/" and gives "/Buttons.png". A null subfolder is not
            // changed, and concatenating null in C# yields just "Buttons.png".
            if (contentSubFolder != null && !contentSubFolder.EndsWith("\\") && !contentSubFolder.EndsWith("/"))
            {
                contentSubFolder += "/";
            }

            // Shared failure flag. Each failed step clears it and execution carries on, so one bad
            // entry does not stop the rest from being registered, and the caller still sees false.
            bool success = true;
            // Passed to AddTexture as its premultiply argument, together with an alpha type of
            // Texture.AlphaType.FromFile.
            const bool premultiply = true;

            //--------------
            // Load all the textures from which the buttons will be made from.
            // Then create entries for all the buttons using the textures.

            // ************************************** Load textures *************************************
            if (!mwinp._textures.AddTexture("Buttons",contentSubFolder + TextureNames.BUTTONS,premultiply,Texture.AlphaType.FromFile))
            {
                // A load failure does not return early. Every entry below still names the
                // "Buttons" texture and is still attempted, so one missing image file can produce
                // a long run of later error lines as well as this one.
                Engine.Log.Error("Could not load texture 'BUTTONS'");
                success = false;
            }

            //--------------
            // ************************************** Create texbuts *************************************
            //
            // Use the textures to create the texture buttons.
            //

            if (mwinp._textures.AddTextureButton("Back1","Buttons",new TexCoords(0.003f,0.003f,0.247f,0.247f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)) == null)
            {
                Engine.Log.Error("Could not load texbut 'Back1'");
                // The same pattern repeats for every step in this method: log a message that names
                // the entry, clear success, and move on. AddTextureButton reports failure by
                // returning null, while the setters return false.
                success = false;
            }

            // SetTexButDrawStyle takes the entry name and then two groups of three values, an
            // integer and two floats. Across this method the integer in each group is 0, 1 or 2.
            // The entry must already exist under this exact name, here the "Back1" just added.
            if (!mwinp._textures.SetTexButDrawStyle("Back1",2,0.09f,9f, 2,0.088f,5.7f))
            {
                Engine.Log.Error("Could not set texbut draw style 'Back1'");
                success = false;
            }

            // SetTexButDrawExtra takes three floats after the name. Back1 uses 8, 4, 4. In the
            // calls in this method the second and third values are always equal.
            if (!mwinp._textures.SetTexButDrawExtra("Back1",8f,4f,4f))
            {
                Engine.Log.Error("Could not set texbut draw extra 'Back1'");
                success = false;
            }

            if (mwinp._textures.AddTextureButton("Back1NoHead","Buttons", new TexCoords(0.003f,0.057f,0.247f,0.2456f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)) == null)
            {
                Engine.Log.Error("Could not load texbut 'Back1NoHead'");
                success = false;
            }

            // Back1NoHead uses Back1's region with its second value raised from 0.003 to 0.057,
            // which cuts a band off one side. Its style matches Back1's except that the last value
            // is 5 instead of 5.7.
            if (!mwinp._textures.SetTexButDrawStyle("Back1NoHead",2,0.09f,9f, 2,0.088f,5f))
            {
                Engine.Log.Error("Could not set texbut draw style 'Back1NoHead'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("Back1NoHead",8f,4f,4f))
            {
                Engine.Log.Error("Could not set texbut draw extra 'Back1NoHead'");
                success = false;
            }

            if (mwinp._textures.AddTextureButton("Back2","Buttons",new TexCoords(0.256f,0.0035f,0.495f,0.2445f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)) == null)
            {
                Engine.Log.Error("Could not load texbut 'Back2'");
                success = false;
            }

            // Back2 takes the neighbouring region, from 0.256 to 0.495 in its first and third
            // values. Its two style groups are identical (2, 0.18, 12).
            if (!mwinp._textures.SetTexButDrawStyle("Back2",2,0.18f,12f, 2,0.18f,12f))
            {
                Engine.Log.Error("Could not set texbut draw style 'Back2'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("Back2",4f,2f,2f))
            {
                Engine.Log.Error("Could not set texbut draw extra 'Back2'");
                success = false;
            }

            if (mwinp._textures.AddTextureButton("Back3","Buttons",new TexCoords(0f,0.002f,0.2485f,0.248f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)) == null)
            {
                Engine.Log.Error("Could not load texbut 'Back3'");
                success = false;
            }

            // Back3 reuses almost the same region as Back1, from 0 to 0.2485 and from 0.002 to
            // 0.248, with smaller style values (0.073/6.3 and 0.068/4.1).
            if (!mwinp._textures.SetTexButDrawStyle("Back3",2,0.073f,6.3f, 2,0.068f,4.1f))
            {
                Engine.Log.Error("Could not set texbut draw style 'Back3'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("Back3",4f,2f,2f))
            {
                Engine.Log.Error("Could not set texbut draw extra 'Back3'");
                success = false;
            }
            // Sets only the Normal state, with 0.597 on the first three colour values and 1 on the
            // fourth. Other states are not set here.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier("Back3",Textures.State.Normal,0.597f,0.597f,0.597f,1f))
            {
                Engine.Log.Error("Could not set colour 'Back3'");
                success = false;
            }

            if (mwinp._textures.AddTextureButton("Back4","Buttons",new TexCoords(0.649f,0.774f,0.7265f,0.8506f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)) == null)
            {
                Engine.Log.Error("Could not load texbut 'Back4'");
                success = false;
            }

            // Back4 takes a small region of about 0.077 by 0.077, from 0.649 to 0.7265 and from
            // 0.774 to 0.8506. Black and StdBlack use almost the same rectangle, so moving this
            // part of the image means updating all three.
            if (!mwinp._textures.SetTexButDrawStyle("Back4",2,0.4f,14f, 2,0.3f,12f))
            {
                Engine.Log.Error("Could not set texbut draw style 'Back4'");
                success = false;
            }

            // Every draw-extra value for Back4 is zero, as for most of the small single-region
            // entries below.
            if (!mwinp._textures.SetTexButDrawExtra("Back4",0f,0f,0f))
            {
                Engine.Log.Error("Could not set texbut draw extra 'Back4'");
                success = false;
            }

            if (mwinp._textures.AddTextureButton("Black","Buttons",new TexCoords(0.649f,0.774f,0.726f,0.851f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)) == null)
            {
                // Black's region, 0.649 to 0.726 and 0.774 to 0.851, is exactly the one StdBlack
                // registers later. Only the style values tell the two apart.
                Engine.Log.Error("Could not load texbut 'Black'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("Black",2,0.08f,3f, 2,0.09f,3f))
            {
                Engine.Log.Error("Could not set texbut draw style 'Black'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("Black",0f,0f,0f))
            {
                Engine.Log.Error("Could not set texbut draw extra 'Black'");
                success = false;
            }

            if (mwinp._textures.AddTextureButton("Black2","Buttons",new TexCoords(0.6615f,0.784f,0.7105f,0.841f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)) == null)
            {
                Engine.Log.Error("Could not load texbut 'Black2'");
                success = false;
            }

            // Black2 takes a region inset inside Black's, from 0.6615 to 0.7105 and from 0.784 to
            // 0.841. Both style groups use integer 1 with zero floats.
            if (!mwinp._textures.SetTexButDrawStyle("Black2",1,0f,0f, 1,0f,0f))
            {
                Engine.Log.Error("Could not set texbut draw style 'Black2'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("Black2",0f,0f,0f))
            {
                Engine.Log.Error("Could not set texbut draw extra 'Black2'");
                success = false;
            }

            if (mwinp._textures.AddTextureButton("Box","Buttons",new TexCoords(0.0045f,0.004f,0.2453f,0.2455f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)) == null)
            {
                Engine.Log.Error("Could not load texbut 'Box'");
                success = false;
            }

            // Box covers nearly the same square as Back1, from 0.0045 to 0.2453 and from 0.004 to
            // 0.2455, but with small style values and no extras.
            if (!mwinp._textures.SetTexButDrawStyle("Box",2,0.061f,3.2f, 2,0.065f,3f))
            {
                Engine.Log.Error("Could not set texbut draw style 'Box'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("Box",0f,0f,0f))
            {
                Engine.Log.Error("Could not set texbut draw extra 'Box'");
                success = false;
            }

            if (mwinp._textures.AddTextureButton("Heading","Buttons",new TexCoords(0.001f,0.3145f,0.249f,0.369f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)) == null)
            {
                Engine.Log.Error("Could not load texbut 'Heading'");
                success = false;
            }

            // Heading is one of the entries whose two style groups use different integers, 2 then
            // 1. Its region, from 0.3145 to 0.369 in the second and fourth values, is close to
            // StdWinTitle's and StdBackHeading's.
            if (!mwinp._textures.SetTexButDrawStyle("Heading",2,0.04f,3f, 1,0.18f,3f))
            {
                Engine.Log.Error("Could not set texbut draw style 'Heading'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("Heading",0f,0f,0f))
            {
                Engine.Log.Error("Could not set texbut draw extra 'Heading'");
                success = false;
            }

            if (mwinp._textures.AddTextureButton("HorzLine","Buttons",new TexCoords(0.7835f,0.7755f,0.843f,0.851f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)) == null)
            {
                Engine.Log.Error("Could not load texbut 'HorzLine'");
                success = false;
            }

            // HorzLine uses integer 1 with the large values 0.43/19 in its first group and
            // 2/0.03/1 in its second.
            if (!mwinp._textures.SetTexButDrawStyle("HorzLine",1,0.43f,19f, 2,0.03f,1f))
            {
                Engine.Log.Error("Could not set texbut draw style 'HorzLine'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("HorzLine",0f,0f,0f))
            {
                Engine.Log.Error("Could not set texbut draw extra 'HorzLine'");
                success = false;
            }
            // HorzLine changes only the fourth colour value, to 0.303, and leaves the other three
            // at 1.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier("HorzLine",Textures.State.Normal,1f,1f,1f,0.303f))
            {
                Engine.Log.Error("Could not set colour 'HorzLine'");
                success = false;
            }

            if (mwinp._textures.AddTextureButton("Main","Buttons",new TexCoords(0.752f,0.005f,0.998f,0.058f), "Buttons",new TexCoords(0.752f,0.0675f,0.998f,0.1205f), "Buttons",new TexCoords(0.752f,0.13f,0.998f,0.183f), "Buttons",new TexCoords(0.752f,0.1925f,0.998f,0.246f)) == null)
            {
                // Main is one of the few plain entries that fills all four texture and coordinate
                // pairs. Its four regions share the range 0.752 to 0.998 and sit at successive
                // steps in the second and fourth values: 0.005, 0.0675, 0.13 and 0.1925.
                // StdPushButton later uses nearly the same four regions.
                Engine.Log.Error("Could not load texbut 'Main'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("Main",2,0.11f,6f, 2,0.28f,4f))
            {
                Engine.Log.Error("Could not set texbut draw style 'Main'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("Main",6f,1.75f,1.75f))
            {
                Engine.Log.Error("Could not set texbut draw extra 'Main'");
                success = false;
            }
            // The Normal multiplier 0.874 and the Pressed multiplier 0.81 below match those given
            // to StdPushButton. Keep them together if either is retuned.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier("Main",Textures.State.Normal,0.874f,0.874f,0.874f,1f))
            {
                Engine.Log.Error("Could not set colour 'Main'");
                success = false;
            }
            // The second colour call for Main logs the same message as the first, so the log alone
            // does not show which state failed.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier("Main",Textures.State.Pressed,0.81f,0.81f,0.81f,1f))
            {
                Engine.Log.Error("Could not set colour 'Main'");
                success = false;
            }

            if (mwinp._textures.AddTextureButton("Panel","Buttons",new TexCoords(0.501f,0.375f,0.749f,0.436f), "Buttons",new TexCoords(0.502f,0.313f,0.749f,0.374f), "Buttons",new TexCoords(0.501f,0.44f,0.749f,0.499f), "Buttons",new TexCoords(0.501f,0.375f,0.749f,0.436f)) == null)
            {
                // Panel's first and fourth pairs are identical (0.501, 0.375, 0.749, 0.436). The
                // second and third pairs take the neighbouring bands above and below.
                Engine.Log.Error("Could not load texbut 'Panel'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("Panel",2,0.04f,4f, 2,0.07f,2f))
            {
                Engine.Log.Error("Could not set texbut draw style 'Panel'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("Panel",2f,1.8f,1.8f))
            {
                Engine.Log.Error("Could not set texbut draw extra 'Panel'");
                success = false;
            }
            // Only the Disabled state gets a multiplier here, 0.475 on the first three values.
            // StdPanel later uses the same value.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier("Panel",Textures.State.Disabled,0.475f,0.475f,0.475f,1f))
            {
                Engine.Log.Error("Could not set colour 'Panel'");
                success = false;
            }

            if (mwinp._textures.AddTextureButton("Start","Buttons",new TexCoords(0.879f,0.752f,0.997f,0.87f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)) == null)
            {
                Engine.Log.Error("Could not load texbut 'Start'");
                success = false;
            }

            // Start's second style group is all zeros, while its first uses 2, 0.12, 3.
            if (!mwinp._textures.SetTexButDrawStyle("Start",2,0.12f,3f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set texbut draw style 'Start'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("Start",0f,0f,0f))
            {
                Engine.Log.Error("Could not set texbut draw extra 'Start'");
                success = false;
            }

            if (mwinp._textures.AddTextureButton("Title","Buttons",new TexCoords(0.001f,0.254f,0.249f,0.31f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)) == null)
            {
                Engine.Log.Error("Could not load texbut 'Title'");
                success = false;
            }

            // Title takes the band from 0.254 to 0.31 in the second and fourth values, directly
            // beside Heading's band that starts at 0.3145.
            if (!mwinp._textures.SetTexButDrawStyle("Title",2,0.18f,12f, 2,0.25f,5f))
            {
                Engine.Log.Error("Could not set texbut draw style 'Title'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("Title",4f,2f,2f))
            {
                Engine.Log.Error("Could not set texbut draw extra 'Title'");
                success = false;
            }

            if (mwinp._textures.AddTextureButton("TitleInv","Buttons",new TexCoords(0.02f,0.311f,0.23f,0.251f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)) == null)
            {
                // TitleInv's fourth value, 0.251, is smaller than its second, 0.311, so its range
                // runs the other way from Title's, whose values go from 0.254 up to 0.31. The
                // first and third values are also inset, 0.02 to 0.23.
                Engine.Log.Error("Could not load texbut 'TitleInv'");
                success = false;
            }

            // Both integers are 0 for TitleInv. Only the first group has non-zero floats.
            if (!mwinp._textures.SetTexButDrawStyle("TitleInv",0,0.04f,3f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set texbut draw style 'TitleInv'");
                success = false;
            }

            // TitleInv is the only entry here with a tiny non-zero first extra, 0.001, instead of
            // 0.
            if (!mwinp._textures.SetTexButDrawExtra("TitleInv",0.001f,0f,0f))
            {
                Engine.Log.Error("Could not set texbut draw extra 'TitleInv'");
                success = false;
            }

            // ************************************** Create std texbuts *************************************

            //-- StdWinBack
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.WinBack);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.WinBack,"StdWinBack","Buttons", new TexCoords(0.001f,0.001f,0.249f,0.249f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // From here on each standard entry is first removed by its StdTex slot, with the
                // result ignored, and then added under both a slot and a string name. The log
                // wording changes to "Could not load" without "texbut".
                Engine.Log.Error("Could not load 'StdWinBack'");
                success = false;
            }

            // The string "StdWinBack" passed to AddStandardTextureButton is the key for this call
            // and the next. If one is renamed without the other, these setters look up a name that
            // was never added in this method.
            if (!mwinp._textures.SetTexButDrawStyle("StdWinBack",2,0.1f,6f, 2,0.14f,6f))
            {
                Engine.Log.Error("Could not set draw style 'StdWinBack'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdWinBack",4f,2f,2f))
            {
                Engine.Log.Error("Could not set draw extra 'StdWinBack'");
                success = false;
            }

            //--------------
            //-- StdWinTitle
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.WinTitle);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.WinTitle,"StdWinTitle","Buttons", new TexCoords(0.001f,0.318f,0.249f,0.369f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                Engine.Log.Error("Could not load 'StdWinTitle'");
                success = false;
            }

            // StdWinTitle's region, from 0.318 to 0.369, sits inside Heading's band. Its style
            // values are 2/0.04/5 and 2/0.1/3.
            if (!mwinp._textures.SetTexButDrawStyle("StdWinTitle",2,0.04f,5f, 2,0.1f,3f))
            {
                Engine.Log.Error("Could not set draw style 'StdWinTitle'");
                success = false;
            }

            // Only the first extra is set (4). The two trailing extras are 0, unlike the 4/2/2
            // used by StdWinBack.
            if (!mwinp._textures.SetTexButDrawExtra("StdWinTitle",4f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdWinTitle'");
                success = false;
            }

            //--------------
            //-- StdButtonHide
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.ButtonHide);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.ButtonHide,"StdButtonHide","Buttons", new TexCoords(0.001f,0.438f,0.249f,0.498f), "Buttons", new TexCoords(0.001f,0.438f,0.249f,0.498f), "Buttons", new TexCoords(0.001f,0.438f,0.249f,0.498f), "Buttons", new TexCoords(0.001f,0.438f,0.249f,0.498f)))
            {
                // StdButtonHide fills all four pairs with the same region, from 0.438 to 0.498.
                // Any difference between its states comes from the colour multipliers set below,
                // not from the image.
                Engine.Log.Error("Could not load 'StdButtonHide'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdButtonHide",2,0.09f,6f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdButtonHide'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdButtonHide",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdButtonHide'");
                success = false;
            }
            // For standard entries the colour calls use the StdTex enum overload instead of the
            // string name. Both the slot and the name must therefore be registered, which the add
            // call above does.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.ButtonHide,Textures.State.Normal,0.865f,0.865f,0.865f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.ButtonHide'.");
                success = false;
            }
            // This Pressed multiplier is the one set in this method with unequal first three
            // values (0.974, 0.962, 1).
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.ButtonHide,Textures.State.Pressed,0.974f,0.962f,1f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.ButtonHide'.");
                success = false;
            }
            // The Disabled multiplier of 0.452 is set after Normal and Pressed. The order of these
            // three calls does not matter, because each writes a different state.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.ButtonHide,Textures.State.Disabled,0.452f,0.452f,0.452f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.ButtonHide'.");
                success = false;
            }

            //--------------
            //-- StdButtonBack
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.ButtonBack);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.ButtonBack,"StdButtonBack","Buttons", new TexCoords(0.001f,0.001f,0.249f,0.249f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // StdButtonBack, StdWinBack and StdButtonBack2 all use the same region, 0.001 to
                // 0.249 in both pairs. They differ only in style and extras.
                Engine.Log.Error("Could not load 'StdButtonBack'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdButtonBack",2,0.09f,5f, 2,0.09f,3f))
            {
                Engine.Log.Error("Could not set draw style 'StdButtonBack'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdButtonBack",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdButtonBack'");
                success = false;
            }

            //--------------
            //-- StdButtonBack2
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.ButtonBack2);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.ButtonBack2,"StdButtonBack2","Buttons", new TexCoords(0.001f,0.001f,0.249f,0.249f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                Engine.Log.Error("Could not load 'StdButtonBack2'");
                success = false;
            }

            // StdButtonBack2's style (2/0.1/6 and 2/0.14/6) and extras (4/2/2) are copied exactly
            // from StdWinBack.
            if (!mwinp._textures.SetTexButDrawStyle("StdButtonBack2",2,0.1f,6f, 2,0.14f,6f))
            {
                Engine.Log.Error("Could not set draw style 'StdButtonBack2'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdButtonBack2",4f,2f,2f))
            {
                Engine.Log.Error("Could not set draw extra 'StdButtonBack2'");
                success = false;
            }

            //--------------
            //-- StdLeftArrow
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.LeftArrow);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.LeftArrow,"StdLeftArrow","Buttons", new TexCoords(0.502f,0.882f,0.618f,0.994f), "Buttons", new TexCoords(0.502f,0.882f,0.618f,0.994f), "Buttons", new TexCoords(0.502f,0.882f,0.618f,0.994f), "Buttons", new TexCoords(0.502f,0.882f,0.618f,0.994f)))
            {
                // The left arrow fills all four pairs with one region of about 0.116 by 0.112,
                // from 0.502 to 0.618 and from 0.882 to 0.994.
                Engine.Log.Error("Could not load 'StdLeftArrow'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdLeftArrow",1,0f,0f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdLeftArrow'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdLeftArrow",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdLeftArrow'");
                success = false;
            }
            // Each of the four states gets a multiplier: Normal 0.829, High 1, Pressed 0.846 and
            // Disabled 0.558. Every state's fourth value is 1.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.LeftArrow,Textures.State.Normal,0.829f,0.829f,0.829f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.LeftArrow'.");
                success = false;
            }
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.LeftArrow,Textures.State.High,1f,1f,1f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.LeftArrow'.");
                success = false;
            }
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.LeftArrow,Textures.State.Pressed,0.846f,0.846f,0.846f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.LeftArrow'.");
                success = false;
            }
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.LeftArrow,Textures.State.Disabled,0.558f,0.558f,0.558f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.LeftArrow'.");
                success = false;
            }

            //--------------
            //-- StdRightArrow
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.RightArrow);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.RightArrow,"StdRightArrow","Buttons", new TexCoords(0.631f,0.882f,0.748f,0.994f), "Buttons", new TexCoords(0.631f,0.882f,0.748f,0.994f), "Buttons", new TexCoords(0.631f,0.882f,0.748f,0.994f), "Buttons", new TexCoords(0.631f,0.882f,0.748f,0.994f)))
            {
                // The right arrow takes the next region in the same row, from 0.631 to 0.748, with
                // the same second and fourth values as the left arrow.
                Engine.Log.Error("Could not load 'StdRightArrow'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdRightArrow",1,0f,0f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdRightArrow'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdRightArrow",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdRightArrow'");
                success = false;
            }
            // The right arrow's multipliers follow the left arrow's pattern with slightly
            // different numbers: Normal 0.883, High 1, Pressed 0.892 and Disabled 0.533.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.RightArrow,Textures.State.Normal,0.883f,0.883f,0.883f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.RightArrow'.");
                success = false;
            }
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.RightArrow,Textures.State.High,1f,1f,1f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.RightArrow'.");
                success = false;
            }
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.RightArrow,Textures.State.Pressed,0.892f,0.892f,0.892f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.RightArrow'.");
                success = false;
            }
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.RightArrow,Textures.State.Disabled,0.533f,0.533f,0.533f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.RightArrow'.");
                success = false;
            }

            //--------------
            //-- StdUpArrow
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.UpArrow);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.UpArrow,"StdUpArrow","Buttons", new TexCoords(0.751f,0.876f,0.874f,0.999f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // The up arrow fills only the first pair, with a square of about 0.123 from 0.751
                // to 0.874 and 0.876 to 0.999. Both of its style integers are 0.
                Engine.Log.Error("Could not load 'StdUpArrow'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdUpArrow",0,0f,0f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdUpArrow'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdUpArrow",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdUpArrow'");
                success = false;
            }

            //--------------
            //-- StdDownArrow
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.DownArrow);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.DownArrow,"StdDownArrow","Buttons", new TexCoords(0.876f,0.876f,0.999f,0.999f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                Engine.Log.Error("Could not load 'StdDownArrow'");
                success = false;
            }

            // The down arrow sits beside the up arrow, from 0.876 to 0.999 in both pairs, and uses
            // the same all-zero style and extras.
            if (!mwinp._textures.SetTexButDrawStyle("StdDownArrow",0,0f,0f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdDownArrow'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdDownArrow",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdDownArrow'");
                success = false;
            }

            //--------------
            //-- StdScrollButton
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.ScrollButton);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.ScrollButton,"StdScrollButton","Buttons", new TexCoords(0.506f,0.504f,0.619f,0.563f), "Buttons", new TexCoords(0.506f,0.504f,0.619f,0.563f), "Buttons", new TexCoords(0.506f,0.504f,0.619f,0.563f), "Buttons", new TexCoords(0.506f,0.504f,0.619f,0.563f)))
            {
                // The scroll button repeats one region, 0.506 to 0.619 and 0.504 to 0.563, in all
                // four pairs. Its per-state multipliers are set below.
                Engine.Log.Error("Could not load 'StdScrollButton'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdScrollButton",0,0f,0f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdScrollButton'");
                success = false;
            }

            // StdScrollButton is the only entry with extras of 0 then 0.5, 0.5.
            if (!mwinp._textures.SetTexButDrawExtra("StdScrollButton",0f,0.5f,0.5f))
            {
                Engine.Log.Error("Could not set draw extra 'StdScrollButton'");
                success = false;
            }
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.ScrollButton,Textures.State.Normal,0.933f,0.933f,0.933f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.ScrollButton'.");
                success = false;
            }
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.ScrollButton,Textures.State.Pressed,0.907f,0.907f,0.907f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.ScrollButton'.");
                success = false;
            }
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.ScrollButton,Textures.State.Disabled,0.716f,0.716f,0.716f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.ScrollButton'.");
                success = false;
            }

            //--------------
            //-- StdScrollBack
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.ScrollBack);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.ScrollBack,"StdScrollBack","Buttons", new TexCoords(0.501f,0.128f,0.749f,0.185f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"Buttons",new TexCoords(0.501f,0.128f,0.749f,0.185f)))
            {
                // StdScrollBack fills the first and fourth pairs with the same region and leaves
                // the second and third empty.
                Engine.Log.Error("Could not load 'StdScrollBack'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdScrollBack",2,0.08f,6f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdScrollBack'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdScrollBack",2.5f,0.75f,0.75f))
            {
                Engine.Log.Error("Could not set draw extra 'StdScrollBack'");
                success = false;
            }
            // Only Disabled is tuned for the scroll back, at 0.443.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.ScrollBack,Textures.State.Disabled,0.443f,0.443f,0.443f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.ScrollBack'.");
                success = false;
            }

            //--------------
            //-- StdVScrollButton
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.VScrollButton);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.VScrollButton,"StdVScrollButton","Buttons", new TexCoords(0.628f,0.508f,0.682f,0.616f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // The vertical scroll button's region is taller than it is wide: 0.628 to 0.682 in
                // the first and third values, but 0.508 to 0.616 in the second and fourth.
                Engine.Log.Error("Could not load 'StdVScrollButton'");
                success = false;
            }

            // The first style group is all zeros and the second is 2/0.15/4, the reverse of
            // StdScrollBack, which uses only its first group.
            if (!mwinp._textures.SetTexButDrawStyle("StdVScrollButton",0,0f,0f, 2,0.15f,4f))
            {
                Engine.Log.Error("Could not set draw style 'StdVScrollButton'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdVScrollButton",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdVScrollButton'");
                success = false;
            }

            //--------------
            //-- StdVScrollBack
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.VScrollBack);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.VScrollBack,"StdVScrollBack","Buttons", new TexCoords(0.688f,0.507f,0.746f,0.747f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // StdVScrollBack's region, 0.688 to 0.746 and 0.507 to 0.747, nearly overlaps
                // StdTabPanelVertDiv's. Moving either part of the image affects both.
                Engine.Log.Error("Could not load 'StdVScrollBack'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdVScrollBack",0,0f,0f, 2,0.14f,13f))
            {
                Engine.Log.Error("Could not set draw style 'StdVScrollBack'");
                success = false;
            }

            // Extras 2, 0.65, 0.65 are given for the vertical scroll back.
            if (!mwinp._textures.SetTexButDrawExtra("StdVScrollBack",2f,0.65f,0.65f))
            {
                Engine.Log.Error("Could not set draw extra 'StdVScrollBack'");
                success = false;
            }

            //--------------
            //-- StdListOpenMain
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.ListOpenMain);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.ListOpenMain,"StdListOpenMain","Buttons", new TexCoords(0.001f,0.025f,0.249f,0.226f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // StdListOpenMain, StdListOpenTop and StdListOpenBot share the range 0.001 to
                // 0.249 in their first and third values and split the second and fourth range: Top
                // 0.001–0.024, Main 0.025–0.226 and Bot 0.22–0.248. Bot and Main overlap between
                // 0.22 and 0.226.
                Engine.Log.Error("Could not load 'StdListOpenMain'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdListOpenMain",2,0.08f,4f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdListOpenMain'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdListOpenMain",4f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdListOpenMain'");
                success = false;
            }

            //--------------
            //-- StdListOpenTop
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.ListOpenTop);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.ListOpenTop,"StdListOpenTop","Buttons", new TexCoords(0.001f,0.001f,0.249f,0.024f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // The top strip is 0.023 deep, from 0.001 to 0.024. Its style and extras are the
                // same as StdListOpenMain's.
                Engine.Log.Error("Could not load 'StdListOpenTop'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdListOpenTop",2,0.08f,4f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdListOpenTop'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdListOpenTop",4f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdListOpenTop'");
                success = false;
            }

            //--------------
            //-- StdListOpenBot
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.ListOpenBot);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.ListOpenBot,"StdListOpenBot","Buttons", new TexCoords(0.001f,0.22f,0.249f,0.248f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // The bottom strip runs from 0.22 to 0.248. Its style and extras again match the
                // other two list-open entries.
                Engine.Log.Error("Could not load 'StdListOpenBot'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdListOpenBot",2,0.08f,4f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdListOpenBot'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdListOpenBot",4f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdListOpenBot'");
                success = false;
            }

            //--------------
            //-- StdListOpenSel
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.ListOpenSel);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.ListOpenSel,"StdListOpenSel","Buttons", new TexCoords(0.501f,0.445f,0.749f,0.494f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // StdListOpenSel uses a band of the second image column, 0.501 to 0.749, and has
                // no extras.
                Engine.Log.Error("Could not load 'StdListOpenSel'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdListOpenSel",2,0.08f,4f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdListOpenSel'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdListOpenSel",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdListOpenSel'");
                success = false;
            }

            //--------------
            //-- StdCheckButton
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.CheckButton);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.CheckButton,"StdCheckButton","Buttons", new TexCoords(0.561f,0.563f,0.625f,0.624f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // The check and uncheck entries sit side by side in the same band, 0.563 to 0.624.
                // The check region runs from 0.561 to 0.625, and the uncheck region from 0.499 to
                // 0.562.
                Engine.Log.Error("Could not load 'StdCheckButton'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdCheckButton",0,0f,0f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdCheckButton'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdCheckButton",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdCheckButton'");
                success = false;
            }

            //--------------
            //-- StdUnCheckButton
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.UncheckButton);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.UncheckButton,"StdUnCheckButton","Buttons", new TexCoords(0.499f,0.563f,0.562f,0.624f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // The string name is spelled "StdUnCheckButton" while the slot is
                // Textures.StdTex.UncheckButton. The two setters below must keep using this exact
                // string.
                Engine.Log.Error("Could not load 'StdUnCheckButton'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdUnCheckButton",0,0f,0f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdUnCheckButton'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdUnCheckButton",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdUnCheckButton'");
                success = false;
            }

            //--------------
            //-- StdTabPanelHeading
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.TabPanelHeading);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.TabPanelHeading,"StdTabPanelHeading","Buttons", new TexCoords(0.015f,0.267f,0.234f,0.296f), "Buttons", new TexCoords(0.015f,0.267f,0.234f,0.296f), "Buttons", new TexCoords(0.015f,0.267f,0.234f,0.296f), "Buttons", new TexCoords(0.015f,0.267f,0.234f,0.296f)))
            {
                // The tab panel heading repeats one region, 0.015 to 0.234 and 0.267 to 0.296, in
                // all four pairs, inside the band Title uses.
                Engine.Log.Error("Could not load 'StdTabPanelHeading'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdTabPanelHeading",2,0.18f,12f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdTabPanelHeading'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdTabPanelHeading",4f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdTabPanelHeading'");
                success = false;
            }
            // Only Disabled is changed, to 0.69.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.TabPanelHeading,Textures.State.Disabled,0.69f,0.69f,0.69f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.TabPanelHeading'.");
                success = false;
            }

            //--------------
            //-- StdTabPanelVertDiv
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.TabPanelVertDiv);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.TabPanelVertDiv,"StdTabPanelVertDiv","Buttons", new TexCoords(0.691f,0.508f,0.743f,0.745f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // StdTabPanelVertDiv uses integer 0 with zero floats in its first group and
                // 1/0.21/4 in its second.
                Engine.Log.Error("Could not load 'StdTabPanelVertDiv'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdTabPanelVertDiv",0,0f,0f, 1,0.21f,4f))
            {
                Engine.Log.Error("Could not set draw style 'StdTabPanelVertDiv'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdTabPanelVertDiv",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdTabPanelVertDiv'");
                success = false;
            }
            // Like HorzLine, this multiplier leaves the first three values at 1 and lowers only
            // the fourth, to 0.339.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.TabPanelVertDiv,Textures.State.Normal,1f,1f,1f,0.339f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.TabPanelVertDiv'.");
                success = false;
            }

            //--------------
            //-- StdTabPanelRowBack1
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.TabPanelRowBack1);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.TabPanelRowBack1,"StdTabPanelRowBack1","Buttons", new TexCoords(0.501f,0.32f,0.749f,0.369f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // The first tab-panel row background uses the band from 0.32 to 0.369 in the
                // second column.
                Engine.Log.Error("Could not load 'StdTabPanelRowBack1'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdTabPanelRowBack1",2,0.18f,12f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdTabPanelRowBack1'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdTabPanelRowBack1",4f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdTabPanelRowBack1'");
                success = false;
            }
            // The two row backgrounds use different Normal multipliers, 0.545 here and 0.727 for
            // StdTabPanelRowBack2, even though they have the same style values.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.TabPanelRowBack1,Textures.State.Normal,0.545f,0.545f,0.545f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.TabPanelRowBack1'.");
                success = false;
            }

            //--------------
            //-- StdTabPanelRowBack2
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.TabPanelRowBack2);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.TabPanelRowBack2,"StdTabPanelRowBack2","Buttons", new TexCoords(0.501f,0.258f,0.749f,0.305f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // The second row background takes the band from 0.258 to 0.305, just above the
                // first row's band.
                Engine.Log.Error("Could not load 'StdTabPanelRowBack2'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdTabPanelRowBack2",2,0.18f,12f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdTabPanelRowBack2'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdTabPanelRowBack2",4f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdTabPanelRowBack2'");
                success = false;
            }
            // A Normal multiplier of 0.727 applies to StdTabPanelRowBack2.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.TabPanelRowBack2,Textures.State.Normal,0.727f,0.727f,0.727f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.TabPanelRowBack2'.");
                success = false;
            }

            //--------------
            //-- StdTabPanelRowSel
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.TabPanelRowSel);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.TabPanelRowSel,"StdTabPanelRowSel","Buttons", new TexCoords(0.501f,0.317f,0.749f,0.37f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // StdTabPanelRowSel's region, 0.317 to 0.37, nearly equals StdTabPanelRowBack1's,
                // 0.32 to 0.369.
                Engine.Log.Error("Could not load 'StdTabPanelRowSel'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdTabPanelRowSel",2,0.18f,12f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdTabPanelRowSel'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdTabPanelRowSel",4f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdTabPanelRowSel'");
                success = false;
            }
            // Setting every value to 1 here still writes the Normal state explicitly, rather than
            // leaving whatever the store already held.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.TabPanelRowSel,Textures.State.Normal,1f,1f,1f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.TabPanelRowSel'.");
                success = false;
            }

            //--------------
            //-- StdTabPanelRowEmpty
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.TabPanelRowEmpty);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.TabPanelRowEmpty,"StdTabPanelRowEmpty","Buttons", new TexCoords(0.02f,0.027f,0.212f,0.089f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // The empty-row background takes a region from the first column, 0.02 to 0.212 and
                // 0.027 to 0.089, with the same style as the other rows.
                Engine.Log.Error("Could not load 'StdTabPanelRowEmpty'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdTabPanelRowEmpty",2,0.18f,12f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdTabPanelRowEmpty'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdTabPanelRowEmpty",4f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdTabPanelRowEmpty'");
                success = false;
            }
            // Empty rows get the darkest Normal multiplier among the rows, 0.379.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.TabPanelRowEmpty,Textures.State.Normal,0.379f,0.379f,0.379f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.TabPanelRowEmpty'.");
                success = false;
            }

            //--------------
            //-- StdBackHeading
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.BackHeading);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.BackHeading,"StdBackHeading","Buttons", new TexCoords(0.001f,0.313f,0.249f,0.369f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // StdBackHeading's region, 0.001 to 0.249 and 0.313 to 0.369, nearly matches
                // Heading's. Its style values (2/0.04/3 and 2/0.18/3) are also close to Heading's.
                Engine.Log.Error("Could not load 'StdBackHeading'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdBackHeading",2,0.04f,3f, 2,0.18f,3f))
            {
                Engine.Log.Error("Could not set draw style 'StdBackHeading'");
                success = false;
            }

            // The first extra is 4.025, not a round 4. StdBackMain below uses 4.011.
            if (!mwinp._textures.SetTexButDrawExtra("StdBackHeading",4.025f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdBackHeading'");
                success = false;
            }

            //--------------
            //-- StdBackMain
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.BackMain);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.BackMain,"StdBackMain","Buttons", new TexCoords(0f,0.057f,0.249f,0.246f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // StdBackMain takes the region from 0 to 0.249 and 0.057 to 0.246, almost the same
                // as Back1NoHead's.
                Engine.Log.Error("Could not load 'StdBackMain'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdBackMain",2,0.18f,12f, 2,0.24f,11f))
            {
                Engine.Log.Error("Could not set draw style 'StdBackMain'");
                success = false;
            }

            // The first extra is 4.011, with zero trailing extras.
            if (!mwinp._textures.SetTexButDrawExtra("StdBackMain",4.011f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdBackMain'");
                success = false;
            }

            //--------------
            //-- StdPushButton
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.PushButton);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.PushButton,"StdPushButton","Buttons", new TexCoords(0.752f,0.005f,0.998f,0.058f), "Buttons", new TexCoords(0.752f,0.068f,0.998f,0.121f), "Buttons", new TexCoords(0.752f,0.13f,0.998f,0.183f), "Buttons", new TexCoords(0.75f,0.19f,1f,0.247f)))
            {
                // The push button's four regions repeat Main's stack with small changes: the
                // second starts at 0.068 instead of 0.0675, and the fourth is widened to 0.75–1
                // and 0.19–0.247.
                Engine.Log.Error("Could not load 'StdPushButton'");
                success = false;
            }

            // The push button's style values differ slightly from Main's: 0.122/7.5 against
            // 0.11/6, and 0.335/4.8 against 0.28/4.
            if (!mwinp._textures.SetTexButDrawStyle("StdPushButton",2,0.122f,7.5f, 2,0.335f,4.8f))
            {
                Engine.Log.Error("Could not set draw style 'StdPushButton'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdPushButton",6f,1.75f,1.75f))
            {
                Engine.Log.Error("Could not set draw extra 'StdPushButton'");
                success = false;
            }
            // These Normal and Pressed multipliers, 0.874 and 0.81, are the same numbers Main
            // uses.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.PushButton,Textures.State.Normal,0.874f,0.874f,0.874f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.PushButton'.");
                success = false;
            }
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.PushButton,Textures.State.Pressed,0.81f,0.81f,0.81f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.PushButton'.");
                success = false;
            }

            //--------------
            //-- StdTextEdit
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.TextEdit);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.TextEdit,"StdTextEdit","Buttons", new TexCoords(0.503f,0.25f,0.746f,0.311f), "Buttons", new TexCoords(0.503f,0.25f,0.746f,0.311f), "Buttons", new TexCoords(0.503f,0.312f,0.746f,0.374f), "Buttons", new TexCoords(0.503f,0.25f,0.746f,0.311f)))
            {
                // In the text edit entry only the third pair differs, from 0.312 to 0.374 instead
                // of 0.25 to 0.311. The first, second and fourth pairs are identical.
                Engine.Log.Error("Could not load 'StdTextEdit'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdTextEdit",2,0.04f,5f, 2,0.14f,5f))
            {
                Engine.Log.Error("Could not set draw style 'StdTextEdit'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdTextEdit",0f,2f,2f))
            {
                Engine.Log.Error("Could not set draw extra 'StdTextEdit'");
                success = false;
            }
            // Normal 0.837, High 1 and Disabled 0.625 are set. Pressed is left as the store has
            // it.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.TextEdit,Textures.State.Normal,0.837f,0.837f,0.837f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.TextEdit'.");
                success = false;
            }
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.TextEdit,Textures.State.High,1f,1f,1f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.TextEdit'.");
                success = false;
            }
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.TextEdit,Textures.State.Disabled,0.625f,0.625f,0.625f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.TextEdit'.");
                success = false;
            }

            //--------------
            //-- StdChoice
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.Choice);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.Choice,"StdChoice","Buttons", new TexCoords(0.503f,0.377f,0.746f,0.436f), "Buttons", new TexCoords(0.503f,0.377f,0.746f,0.436f), "Buttons", new TexCoords(0.503f,0.439f,0.746f,0.498f), "Buttons", new TexCoords(0.503f,0.377f,0.746f,0.436f)))
            {
                // StdChoice, like StdTextEdit, changes only its third pair, to the band from 0.439
                // to 0.498.
                Engine.Log.Error("Could not load 'StdChoice'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdChoice",2,0.08f,8f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdChoice'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdChoice",2f,1.05f,1.05f))
            {
                Engine.Log.Error("Could not set draw extra 'StdChoice'");
                success = false;
            }
            // High is set below 1 here (0.925), unlike the arrows and the text edit, which set
            // High to 1.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.Choice,Textures.State.High,0.925f,0.925f,0.925f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.Choice'.");
                success = false;
            }
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.Choice,Textures.State.Disabled,0.543f,0.543f,0.543f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.Choice'.");
                success = false;
            }

            //--------------
            //-- StdPanel
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.Panel);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.Panel,"StdPanel","Buttons", new TexCoords(0.503f,0.379f,0.746f,0.434f), "Buttons", new TexCoords(0.503f,0.442f,0.746f,0.496f), "Buttons", new TexCoords(0.503f,0.442f,0.746f,0.496f), "Buttons", new TexCoords(0.503f,0.379f,0.746f,0.434f)))
            {
                // StdPanel's pairs follow a different pattern from the plain Panel's. The first
                // and fourth are the same (0.379–0.434), and so are the second and third
                // (0.442–0.496).
                Engine.Log.Error("Could not load 'StdPanel'");
                success = false;
            }

            // StdPanel's style (2/0.09/6 and 1/0.18/3) differs from Panel's, but its extras
            // 2/1.8/1.8 and Disabled multiplier 0.475 match.
            if (!mwinp._textures.SetTexButDrawStyle("StdPanel",2,0.09f,6f, 1,0.18f,3f))
            {
                Engine.Log.Error("Could not set draw style 'StdPanel'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdPanel",2f,1.8f,1.8f))
            {
                Engine.Log.Error("Could not set draw extra 'StdPanel'");
                success = false;
            }
            // The Disabled multiplier of 0.475 is the same value given to the plain Panel entry.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdTex.Panel,Textures.State.Disabled,0.475f,0.475f,0.475f,1f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdTex.Panel'.");
                success = false;
            }

            //--------------
            //-- StdBlack
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.Black);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.Black,"StdBlack","Buttons", new TexCoords(0.649f,0.774f,0.726f,0.851f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // StdBlack repeats Black's region exactly, so the two must stay in step if the
                // image layout changes.
                Engine.Log.Error("Could not load 'StdBlack'");
                success = false;
            }

            // StdBlack and StdWhite share the same style, with both groups at 2/0.08/1.2.
            if (!mwinp._textures.SetTexButDrawStyle("StdBlack",2,0.08f,1.2f, 2,0.08f,1.2f))
            {
                Engine.Log.Error("Could not set draw style 'StdBlack'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdBlack",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdBlack'");
                success = false;
            }

            //--------------
            //-- StdWhite
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.White);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.White,"StdWhite","Buttons", new TexCoords(0.774f,0.774f,0.851f,0.851f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // StdWhite takes a square of 0.077, from 0.774 to 0.851 in both pairs, right
                // beside the Black region.
                Engine.Log.Error("Could not load 'StdWhite'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdWhite",2,0.08f,1.2f, 2,0.08f,1.2f))
            {
                Engine.Log.Error("Could not set draw style 'StdWhite'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdWhite",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdWhite'");
                success = false;
            }

            //--------------
            //-- StdProgress
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.Progress);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.Progress,"StdProgress","Buttons", new TexCoords(0.79f,0.774f,0.823f,0.851f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // StdProgress takes a narrow strip inside StdWhite's square: 0.79 to 0.823 in the
                // first and third values, and the same 0.774 to 0.851 range in the second and
                // fourth.
                Engine.Log.Error("Could not load 'StdProgress'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdProgress",1,0f,0f, 2,0.08f,1f))
            {
                Engine.Log.Error("Could not set draw style 'StdProgress'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdProgress",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdProgress'");
                success = false;
            }

            //--------------
            //-- StdOutline
            // Delete previous setting
            mwinp._textures.RemoveStandardTextureButton(Textures.StdTex.Outline);
            // Add new texbut to general list and standard list
            if (!mwinp._textures.AddStandardTextureButton(Textures.StdTex.Outline,"StdOutline","Buttons", new TexCoords(0.75f,0.25f,0.875f,0.375f), "Buttons", new TexCoords(0.75f,0.25f,0.875f,0.375f), "Buttons", new TexCoords(0.75f,0.25f,0.875f,0.375f), "Buttons", new TexCoords(0.75f,0.25f,0.875f,0.375f)))
            {
                Engine.Log.Error("Could not load 'StdOutline'");
                success = false;
            }

            // StdOutline repeats one 0.125 by 0.125 cell, 0.75 to 0.875 and 0.25 to 0.375, in all
            // four pairs.
            if (!mwinp._textures.SetTexButDrawStyle("StdOutline",2,0.228f,7.3f, 2,0.21f,5.3f))
            {
                Engine.Log.Error("Could not set draw style 'StdOutline'");
                success = false;
            }

            // These are the largest extras in the method, 12, 6, 6.
            if (!mwinp._textures.SetTexButDrawExtra("StdOutline",12f,6f,6f))
            {
                Engine.Log.Error("Could not set draw extra 'StdOutline'");
                success = false;
            }

            //--------------
            // ************************************** Create overlays *************************************
            //

            //-- StdOverlayMenu
            // Delete previous setting
            mwinp._textures.RemoveStandardOverlay(Textures.StdOverlay.Menu);
            // Add new overlay to general list and standard list
            if (!mwinp._textures.AddStandardOverlay(Textures.StdOverlay.Menu,"StdOverlayMenu","Buttons", new TexCoords(0.125f,0.875f,0.25f,1f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // Overlays use their own remove and add calls keyed by Textures.StdOverlay, but
                // the later setters still go through the same string-named texbut calls, so
                // overlay names share one name space with the buttons. Each overlay takes one
                // 0.125 cell; Menu's runs from 0.125 to 0.25 and 0.875 to 1.
                Engine.Log.Error("Could not load 'StdOverlayMenu'");
                success = false;
            }

            // Menu uses integer 1 with zero floats in both groups. The other overlays use 0
            // throughout.
            if (!mwinp._textures.SetTexButDrawStyle("StdOverlayMenu",1,0f,0f, 1,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdOverlayMenu'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdOverlayMenu",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdOverlayMenu'");
                success = false;
            }
            // The colour overload taking a StdOverlay value sets only the fourth value, 0.803.
            // Close uses the same, and Settings, Prev and Next use 0.797.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdOverlay.Menu,Textures.State.Normal,1f,1f,1f,0.803f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdOverlay.Menu'.");
                success = false;
            }

            //--------------
            //-- StdOverlaySettings
            // Delete previous setting
            mwinp._textures.RemoveStandardOverlay(Textures.StdOverlay.Settings);
            // Add new overlay to general list and standard list
            if (!mwinp._textures.AddStandardOverlay(Textures.StdOverlay.Settings,"StdOverlaySettings","Buttons", new TexCoords(0f,0.875f,0.125f,1f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // Settings takes the cell to the left of Menu, 0 to 0.125 in the first and third
                // values.
                Engine.Log.Error("Could not load 'StdOverlaySettings'");
                success = false;
            }

            // Settings uses zeros in every style and extra value.
            if (!mwinp._textures.SetTexButDrawStyle("StdOverlaySettings",0,0f,0f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdOverlaySettings'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdOverlaySettings",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdOverlaySettings'");
                success = false;
            }
            // Settings is given a fourth colour value of 0.797.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdOverlay.Settings,Textures.State.Normal,1f,1f,1f,0.797f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdOverlay.Settings'.");
                success = false;
            }

            //--------------
            //-- StdOverlayClose
            // Delete previous setting
            mwinp._textures.RemoveStandardOverlay(Textures.StdOverlay.Close);
            // Add new overlay to general list and standard list
            if (!mwinp._textures.AddStandardOverlay(Textures.StdOverlay.Close,"StdOverlayClose","Buttons", new TexCoords(0.25f,0.875f,0.375f,1f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // Close takes the next cell in the same row, 0.25 to 0.375.
                Engine.Log.Error("Could not load 'StdOverlayClose'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdOverlayClose",0,0f,0f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdOverlayClose'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdOverlayClose",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdOverlayClose'");
                success = false;
            }
            // Close's fourth value is 0.803, the same as Menu's.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdOverlay.Close,Textures.State.Normal,1f,1f,1f,0.803f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdOverlay.Close'.");
                success = false;
            }

            //--------------
            //-- StdOverlayPrev
            // Delete previous setting
            mwinp._textures.RemoveStandardOverlay(Textures.StdOverlay.Prev);
            // Add new overlay to general list and standard list
            if (!mwinp._textures.AddStandardOverlay(Textures.StdOverlay.Prev,"StdOverlayPrev","Buttons", new TexCoords(0f,0.75f,0.125f,0.875f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // Prev and Next sit in the row above the other overlays, 0.75 to 0.875, in the
                // first two cells.
                Engine.Log.Error("Could not load 'StdOverlayPrev'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdOverlayPrev",0,0f,0f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdOverlayPrev'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdOverlayPrev",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdOverlayPrev'");
                success = false;
            }
            // Prev's fourth value is 0.797.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdOverlay.Prev,Textures.State.Normal,1f,1f,1f,0.797f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdOverlay.Prev'.");
                success = false;
            }

            //--------------
            //-- StdOverlayNext
            // Delete previous setting
            mwinp._textures.RemoveStandardOverlay(Textures.StdOverlay.Next);
            // Add new overlay to general list and standard list
            if (!mwinp._textures.AddStandardOverlay(Textures.StdOverlay.Next,"StdOverlayNext","Buttons", new TexCoords(0.125f,0.75f,0.25f,0.875f), "", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f),"", new TexCoords(0f,0f,0f,0f)))
            {
                // Next takes the cell from 0.125 to 0.25 in the same row as Prev.
                Engine.Log.Error("Could not load 'StdOverlayNext'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawStyle("StdOverlayNext",0,0f,0f, 0,0f,0f))
            {
                Engine.Log.Error("Could not set draw style 'StdOverlayNext'");
                success = false;
            }

            if (!mwinp._textures.SetTexButDrawExtra("StdOverlayNext",0f,0f,0f))
            {
                Engine.Log.Error("Could not set draw extra 'StdOverlayNext'");
                success = false;
            }
            // The last step still only clears the flag, so the result below reflects every earlier
            // step, not just this one.
            if (!mwinp._textures.SetTextureButtonStateColourMultiplier(Textures.StdOverlay.Next,Textures.State.Normal,1f,1f,1f,0.797f))
            {
                Engine.Log.Error("Could not set standard texbut colour 'Textures.StdOverlay.Next'.");
                success = false;
            }
            // True means no step logged an error. False means at least one entry may be missing or
            // only partly configured, while all other entries were still set up.
            return success;
        }

        /// <summary>
        /// Overwrites the window-wide flags and the per-layout size table in _settings. It does not
        /// touch textures, so it can run before or after SetupTexturesAndTexButs. It returns true
        /// whenever the window is not null.
        /// </summary>
        public static bool SetMWinSettings(MWin mwinp)
        {
            // Unlike SetupTexturesAndTexButs, a null window is rejected here without logging. The
            // _settings object and its Layouts array are used without a null check.
            if (mwinp == null)
            {
                // Returning false is the only failure path in this method.
                return false;
            }

            // Shrink the font sizes if it is a small screen
            mwinp._settings.ShrinkTexts = true;

            // Highlight type for list choice that are selected
            mwinp._settings.ChoiceHighlightType = Settings.ChoiceHighlight.FilterRed;

            //------------------
            // Defaults for phone
            float screenScale = 1f;

            // Layouts is indexed by casting each DisplayLayout value to int, so the array needs an
            // entry at every cast index used below. Each size is a literal times screenScale. With
            // screenScale at 1 the title bar is 30. Had it been 1.5, the same line would give 45.
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].TitleBarHeight = 30*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].TitleHideButtonSize.X = 50*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].TitleHideButtonSize.Y = 22*screenScale;
            // In the phone block FontScale and TextXMarginPerc are set to plain 0 and not
            // multiplied by screenScale. The tablet, landscape and Note blocks do multiply
            // FontScale.
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].FontScale.X = 0f;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].FontScale.Y = 0f;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].DefaultButtonW = 60*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].DefaultButtonH = 20*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].TextXMargin = 4.5f*screenScale;
            // TextXMarginPerc is 0 in every layout. Only the absolute TextXMargin varies, from 4.5
            // on phone to 10 on TabletA.
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].TextXMarginPerc = 0f;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].TextDoubleLineYMult = 7.1f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].ArrowW = 12*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].ArrowH = 12*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].ArrowXMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].SbButtonHorzH = 14*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].SbButtonHorzLength = 27.1f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].SbButtonVertW = 12.3f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].SbButtonVertLength = 24.8f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].SbButtonVertBackW = 13.7f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].SbButtonVertMinH = 17f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].SbButtonHorzMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].SbButtonVertMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].ListButtonW = 12f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].ListButtonH = 15.6f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].ListXMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].CheckW = 12f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].CheckH = 12f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].CheckTextXGap = 1f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].CheckXMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].WindowCropXMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].WindowCropYMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].FrameHeadingH = 30*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].FrameCloseButtonW = 30*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].FrameCloseButtonMarginX = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Phone].FrameCloseButtonMarginY = 5*screenScale;

            // Defaults for tablet size A
            screenScale = 1f;

            // screenScale is reset to 1 before each block, so a scale set for one layout does not
            // carry into the next. TabletA uses larger sizes, for example a title bar of 50 and a
            // hide button of 140 by 36.
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].TitleBarHeight = 50*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].TitleHideButtonSize.X = 140*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].TitleHideButtonSize.Y = 36*screenScale;
            // TabletA's font scale has unequal parts, 2.5 and 1.5. After multiplying by
            // screenScale at 1 they are unchanged.
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].FontScale.X = 2.5f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].FontScale.Y = 1.5f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].DefaultButtonW = 60*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].DefaultButtonH = 45*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].TextXMargin = 10*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].TextXMarginPerc = 0f;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].TextDoubleLineYMult = 2f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].ArrowW = 30*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].ArrowH = 30*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].ArrowXMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].SbButtonHorzH = 27.1f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].SbButtonHorzLength = 75f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].SbButtonVertW = 40f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].SbButtonVertLength = 30.1f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].SbButtonVertBackW = 42.1f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].SbButtonVertMinH = 30.2f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].SbButtonHorzMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].SbButtonVertMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].ListButtonW = 23.2f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].ListButtonH = 25.5f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].ListXMargin = 5.8f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].CheckW = 25.3f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].CheckH = 13.5f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].CheckTextXGap = 5.7f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].CheckXMargin = 5.2f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].WindowCropXMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].WindowCropYMargin = 6*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].FrameHeadingH = 30*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].FrameCloseButtonW = 30*screenScale;
            // Both close-button margins are 0 × screenScale, so they stay 0 whatever scale is
            // chosen.
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].FrameCloseButtonMarginX = 0*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletA].FrameCloseButtonMarginY = 0*screenScale;

            // Defaults for tablet size B
            screenScale = 1f;

            // TabletB has the tallest title bar (55) and default button height (50), and the
            // widest frame close button (60).
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].TitleBarHeight = 55*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].TitleHideButtonSize.X = 100*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].TitleHideButtonSize.Y = 50*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].FontScale.X = 1.7f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].FontScale.Y = 1.8f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].DefaultButtonW = 60*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].DefaultButtonH = 50*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].TextXMargin = 5*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].TextXMarginPerc = 0f;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].TextDoubleLineYMult = 6f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].ArrowW = 30*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].ArrowH = 30*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].ArrowXMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].SbButtonHorzH = 35f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].SbButtonHorzLength = 45.1f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].SbButtonVertW = 40f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].SbButtonVertLength = 40.9f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].SbButtonVertBackW = 42.2f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].SbButtonVertMinH = 49.8f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].SbButtonHorzMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].SbButtonVertMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].ListButtonW = 16.7f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].ListButtonH = 32.1f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].ListXMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].CheckW = 18.3f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].CheckH = 14.3f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].CheckTextXGap = 3.6f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].CheckXMargin = 5*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].WindowCropXMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].WindowCropYMargin = 6*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].FrameHeadingH = 45*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].FrameCloseButtonW = 60*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].FrameCloseButtonMarginX = 4*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.TabletB].FrameCloseButtonMarginY = 5*screenScale;

            // Defaults for phone landscape
            screenScale = 1f;

            // PhoneLand is the last block to reset screenScale. The Note block below reuses
            // whatever value it holds.
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].TitleBarHeight = 35*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].TitleHideButtonSize.X = 90*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].TitleHideButtonSize.Y = 28*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].FontScale.X = 1.6f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].FontScale.Y = 1.0f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].DefaultButtonW = 60*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].DefaultButtonH = 30*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].TextXMargin = 7*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].TextXMarginPerc = 0f;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].TextDoubleLineYMult = 6.6f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].ArrowW = 25f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].ArrowH = 20f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].ArrowXMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].SbButtonHorzH = 20f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].SbButtonHorzLength = 44.3f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].SbButtonVertW = 28.9f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].SbButtonVertLength = 40.1f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].SbButtonVertBackW = 30.1f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].SbButtonVertMinH = 20.7f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].SbButtonHorzMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].SbButtonVertMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].ListButtonW = 20.6f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].ListButtonH = 16.1f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].ListXMargin = 5*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].CheckW = 17.3f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].CheckH = 9.8f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].CheckTextXGap = 4.1f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].CheckXMargin = 5.7f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].WindowCropXMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].WindowCropYMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].FrameHeadingH = 25*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].FrameCloseButtonW = 25*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].FrameCloseButtonMarginX = 0*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.PhoneLand].FrameCloseButtonMarginY = 0*screenScale;

            // The Note layout has no reset of its own and multiplies by the screenScale left from
            // the PhoneLand block. Changing PhoneLand's scale would therefore also scale every
            // Note size, for example the title bar of 40.
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].TitleBarHeight = 40*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].TitleHideButtonSize.X = 80*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].TitleHideButtonSize.Y = 33*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].FontScale.X = 1.4f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].FontScale.Y = 1.5f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].DefaultButtonW = 60*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].DefaultButtonH = 35*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].TextXMargin = 5*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].TextXMarginPerc = 0f;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].TextDoubleLineYMult = 6f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].ArrowW = 20f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].ArrowH = 20f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].ArrowXMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].SbButtonHorzH = 25f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].SbButtonHorzLength = 45.1f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].SbButtonVertW = 20f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].SbButtonVertLength = 30.2f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].SbButtonVertBackW = 22f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].SbButtonVertMinH = 30.1f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].SbButtonHorzMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].SbButtonVertMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].ListButtonW = 16f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].ListButtonH = 32.5f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].ListXMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].CheckW = 13.6f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].CheckH = 11.2f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].CheckTextXGap = 3.3f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].CheckXMargin = 5.1f*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].WindowCropXMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].WindowCropYMargin = 3*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].FrameHeadingH = 30*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].FrameCloseButtonW = 40*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].FrameCloseButtonMarginX = 0*screenScale;
            mwinp._settings.Layouts[(int)Settings.DisplayLayout.Note].FrameCloseButtonMarginY = 0*screenScale;

            // Reached on every non-null call. None of the assignments above report failure.
            return true;
        }
    }
}
