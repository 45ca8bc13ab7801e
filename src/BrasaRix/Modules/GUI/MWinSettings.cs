/*
 * Applies default look and input settings to an MWin, then chooses popup textures, fonts, tint
 * colours and scales by platform and, on mobile, by device type and screen orientation.
 * SetDefaultMWinSettings ends by calling the popup setup, so one call sets both. The popup setup
 * is public and can also be called on its own. Both methods log a bad-parameter error and change
 * nothing if either argument is null.
 */
using Microsoft.Xna.Framework;
using Engine;
using Engine.GUI;
namespace BrasaRix.Modules.GUI
{
public static class MWinSettings
{
public static void SetDefaultMWinSettings(Program program,MWin mwin)
{
  // Returning here leaves every setting unchanged, including the popup setup that would otherwise
  // run at the end.
  if (program==null || mwin==null) {Log.ErrorBadParameters(); return;}
  mwin._settings.PanelsDisplayFullBox=false; //make panels only display most contolling button (fixes graphics issues)
  // Disabled button text is drawn at 0.30 times its normal transparency value, so it stands apart
  // from enabled buttons.
  mwin._settings.DisabledButtonFontTransparencyMult=0.30f;
  if (Platform.IsMobile())
    { mwin._settings.ActivateCollectionsOnMouseOver=1;
      mwin._settings.ActivateWindowsOnMouseOver=true;}
  else
    { mwin._settings.ActivateCollectionsOnMouseOver=1;
      mwin._settings.ActivateWindowsOnMouseOver=true;}
  // Runs last, so popup appearance is set on every call to the default setup and not only when
  // called directly.
  SetDetaultMWinPopupSettings(program,mwin);
}
public static void SetDetaultMWinPopupSettings(Program program,MWin mwin)
{
  if (program==null || mwin==null) {Log.ErrorBadParameters(); return;}
  // All branches use the same textures and fonts and differ only in tint alpha and scale. Desktop
  // uses 0.8 for both colours, with scales 1.0 and 1.1. Tablet portrait uses 1.0 and landscape
  // 0.9. Phone portrait uses 1.0 and landscape 1.1, and phones draw the second colour fully
  // opaque. For example, a phone held sideways gets alpha 0.70 and 1.00 with both scales at 1.1.
  if (Platform.IsMobile())
    { if (Platform.IsTablet())
        { if (program.IsOrientationPortraitOrPortraitUpsideDown())
            {mwin.PopupSetupTexturesAndFonts("MWIN_TEXBUT_DEFAULT","MWIN_TEXBUT_DEFAULT","Main","MWIN_TEXBUT_DEFAULT",
                                             "Main",new ColourRGBA(1,1,1,0.70f),new Vector2(1.0f,1.0f),
                                             new ColourRGBA(1,1,1,0.80f), new Vector2(1.0f,1.0f),Font.TextAlign.Center);}
          else
            {mwin.PopupSetupTexturesAndFonts("MWIN_TEXBUT_DEFAULT","MWIN_TEXBUT_DEFAULT","Main","MWIN_TEXBUT_DEFAULT",
                                             "Main",new ColourRGBA(1,1,1,0.70f),new Vector2(0.9f,0.9f),
                                             new ColourRGBA(1,1,1,0.80f), new Vector2(0.9f,0.9f),Font.TextAlign.Center);}}
      else
        { if (program.IsOrientationPortraitOrPortraitUpsideDown())
            {mwin.PopupSetupTexturesAndFonts("MWIN_TEXBUT_DEFAULT","MWIN_TEXBUT_DEFAULT","Main","MWIN_TEXBUT_DEFAULT",
                                             "Main",new ColourRGBA(1,1,1,0.70f),new Vector2(1.0f,1.0f),
                                             new ColourRGBA(1,1,1,1.00f), new Vector2(1.0f,1.0f),Font.TextAlign.Center);}
          else
            {mwin.PopupSetupTexturesAndFonts("MWIN_TEXBUT_DEFAULT","MWIN_TEXBUT_DEFAULT","Main","MWIN_TEXBUT_DEFAULT",
                                             "Main",new ColourRGBA(1,1,1,0.70f),new Vector2(1.1f,1.1f),
                                             new ColourRGBA(1,1,1,1.00f), new Vector2(1.1f,1.1f),Font.TextAlign.Center);}}}
  else //non-portable, desktops
    mwin.PopupSetupTexturesAndFonts("MWIN_TEXBUT_DEFAULT","MWIN_TEXBUT_DEFAULT","Main","MWIN_TEXBUT_DEFAULT",
                                    "Main",new ColourRGBA(1,1,1,0.8f),new Vector2(1.0f,1.0f),
                                    new ColourRGBA(1,1,1,0.8f),new Vector2(1.1f,1.1f),Font.TextAlign.Center);
}
}
}
