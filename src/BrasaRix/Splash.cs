/*
 * Plays a timed splash screen: either up to four textures tiled in a 2x2 grid or one Picture, with
 * an optional logo texture that grows in and an optional line of text along the bottom. Setup or
 * SetupPicture chooses the mode, and Start then loads the graphics and asks for the start time to
 * be taken on the first Tick that has graphics. Tick moves through the stages fade in, hold, fade
 * out and end, and Render draws the current frame, darkening it by the fade level. End frees the
 * graphics and calls the done callback once. The layout comes from UpdatePictureDimesions, which
 * keeps the image at a 4:3 shape for the window's aspect ratio and sets the position of the logo.
 */
using System;
using Microsoft.Xna.Framework;
using Engine;
using Engine.GUI;

namespace BrasaRix
{
  public class Splash
  {
    /// <summary>
    /// Each of the three callbacks receives the context object given to Setup.
    /// </summary>
    public delegate string GET_TEXT_CB(object context);
    public delegate bool WAIT_CB(double timeWaiting, object context);
    public delegate void DONE_CB(object context);

    const int MAX_SOUNDS = 10;
    /// <summary>
    /// The fade rates are in milliseconds per unit of fade level; for example, fading out from 1 to
    /// 0 takes 1500 ms.
    /// </summary>
    const float FADE_IN_RATE = 1600f;
    const double WAIT_TIME = 2d;
    const float FADE_OUT_RATE = 1500f;
    const float TEXT_INC_SPEED = 1f;

    Program _program;
    BrasaRix.Modules.Modules _modules;
    sbyte _setupOk; // 0 = not, 1 = yes via normal textures, 2 = via picture
    bool _showEffects, _playSound, _drawTexts, _updateForNarrowScreen;
    string[] _textureFilenames;
    string _logoTextTexFilename, _textureEffectFilename, _soundFilename;
    Texture[] _textures; Texture _textTexture, _effectTex;
    /// <summary>
    /// 0 means not started, 1 fading in, 2 holding, 3 fading out and 4 finished, at which point the
    /// next Tick calls End.
    /// </summary>
    sbyte _fading;
    /// <summary>
    /// false means the start time has been taken, and null means the splash has ended.
    /// </summary>
    float _screenFadeLevel; double _startTime; bool?_setStartTime; // true = will be requested
    bool _isOn;
    Font _fontp; float _fontSx, _fontSy; int _numSounds = 5;
    GET_TEXT_CB _getTextCb;
    WAIT_CB _waitCb;
    DONE_CB _doneCb;
    object _context;
    /// <summary>
    /// The speed arrays have room for MAX_SOUNDS entries, but Start fills only the first _numSounds
    /// of them.
    /// </summary>
    bool _soundPlaying; float[] _soundSpeed1, _soundSpeed2;
    /// <summary>
    /// _textStage is 0 before the logo appears, 1 while it grows and 2 once it has reached full
    /// size.
    /// </summary>
    float _textStage, _textSize, _textBlend;
    /// <summary>
    /// _textTexturePos holds the logo's centre x and y, then its full width and height.
    /// </summary>
    float[] _textTexturePos; Matrix _effectsMat;
    bool _texsHaveAlphas;
    Picture _epic;
    Dimension _origPicDim = new Dimension(0,0,0,0), _picDim = new Dimension(0,0,0,0);
    ScreenFade _screenFade;

    public Splash(Program program, BrasaRix.Modules.Modules modules)
    {
      _program = program;
      _modules = modules;
      _textureFilenames = new string[4] { "", "", "", "" };
      _textures = new Texture[4];
      _fontSx = 1.3f; _fontSy = 1.2f;
      _numSounds = 5;
      _soundSpeed1 = new float[MAX_SOUNDS]; _soundSpeed2 = new float[MAX_SOUNDS];
      _textTexturePos = new float[4] { 0f, 0f, 1f, 1f };
      // All the textures are created empty here; CreateGraphics loads them later.
      for (int a = 0; a < 4; a++) _textures[a] = new Texture(program, null, false); ;
      _textTexture = new Texture(program, null, false); _effectTex = new Texture(program, null, false);
      _epic = new Picture(program);
      _screenFade = new ScreenFade(_program);
    }
    /// <summary>
    /// Returns false if the first texture is missing or if any file that is named does not exist. A
    /// successful call selects texture mode (_setupOk = 1).
    /// </summary>
    public bool Setup(string tex1Filename, string tex2Filename, string tex3Filename, string tex4Filename,
      string texEffectFilename, string logoTextTexFilename, string soundFilename,
      Font ftFontP, float fontSx, float fontSy, GET_TEXT_CB getTextCb, WAIT_CB waitCb, DONE_CB doneCb, object context, bool texsHaveAlphas)
    {

      if (string.IsNullOrEmpty(tex1Filename)) { Log.Error("Parameter error"); return false; }
      // All four texture paths are checked before any of them is stored, so a missing texture
      // leaves the earlier filenames as they were.
      if (!Log.CheckOk(File.Exists(tex1Filename, false), "Tex 1 does not exist:" + tex1Filename)) return false;
      if (!string.IsNullOrEmpty(tex2Filename) && !Log.CheckOk(File.Exists(tex2Filename, false), "Tex 2 does not exist:" + tex2Filename)) return false;
      if (!string.IsNullOrEmpty(tex3Filename) && !Log.CheckOk(File.Exists(tex3Filename, false), "Tex 3 does not exist:" + tex3Filename)) return false;
      if (!string.IsNullOrEmpty(tex4Filename) && !Log.CheckOk(File.Exists(tex4Filename, false), "Tex 4 does not exist:" + tex4Filename)) return false;
      _textureFilenames[0] = tex1Filename;
      // An empty optional name leaves that slot with whatever value it held before.
      if (!string.IsNullOrEmpty(tex2Filename)) _textureFilenames[1] = tex2Filename;
      if (!string.IsNullOrEmpty(tex3Filename)) _textureFilenames[2] = tex3Filename;
      if (!string.IsNullOrEmpty(tex4Filename)) _textureFilenames[3] = tex4Filename;
      _logoTextTexFilename = logoTextTexFilename;
      if (!string.IsNullOrEmpty(texEffectFilename))
      {
        if (!Log.CheckOk(File.Exists(texEffectFilename, false), "Effect Tex does not exist:" + texEffectFilename)) return false;
        _textureEffectFilename = texEffectFilename; _showEffects = true;
      }
      else _showEffects = false;
      if (!string.IsNullOrEmpty(soundFilename))
      {
				if (!Log.CheckOk(File.Exists(soundFilename, false), "Sound file does not exist:" + soundFilename)) return false;
        _soundFilename = soundFilename; _playSound = true;
      }
      else _playSound = false;
      if (ftFontP != null)
      {
        _fontp = ftFontP;
        // A scale of zero or less keeps the current value, which starts at 1.3 by 1.2.
        if (fontSx > 0f) _fontSx = fontSx; if (fontSy > 0f) _fontSy = fontSy;
        _drawTexts = true;
      }
      else _drawTexts = false;
      _getTextCb = getTextCb;
      _waitCb = waitCb;
      _doneCb = doneCb;
      _context = context;
      _texsHaveAlphas = texsHaveAlphas;
      _setupOk = 1;

      return true;
    }
    /// <summary>
    /// Selects picture mode (_setupOk = 2). The texture names are cleared, so
    /// UpdatePictureDimesions and CreateGraphics take the Picture branch, and effects and texture
    /// alpha are switched off.
    /// </summary>
    public bool SetupPicture(string epicPath, string epicFilename, string soundFilename = null,
      Font ftFontP = null, float fontSx = 0f, float fontSy = 0f, GET_TEXT_CB getTextCb = null, WAIT_CB waitCb = null, DONE_CB doneCb = null, object context = null)
    {
      _textureFilenames[0] = null; _textureFilenames[1] = null; _textureFilenames[2] = null; _textureFilenames[3] = null;
      _logoTextTexFilename = null;
      _showEffects = false;
      if (!string.IsNullOrEmpty(soundFilename))
      {
				if (!Log.CheckOk(File.Exists(soundFilename, false), "Sound file does not exist:" + soundFilename)) return false;
        _soundFilename = soundFilename; _playSound = true;
      }
      else _playSound = false;
      if (ftFontP != null)
      {
        _fontp = ftFontP;
        if (fontSx > 0f) _fontSx = fontSx; if (fontSy > 0f) _fontSy = fontSy;
        _drawTexts = true;
      }
      else _drawTexts = false;
      _getTextCb = getTextCb;
      _waitCb = waitCb;
      _doneCb = doneCb;
      _context = context;
      _texsHaveAlphas = false;

      _modules.SetPictureTextureFileOverwriteCB(null);
      // The picture is loaded here, so a bad path makes this method fail rather than Start.
      if (!_epic.LoadFromFile(epicPath, epicFilename, false)) return false;

      _setupOk = 2;
      return true;
    }
    
    public void SetPictureDimension(float x, float y, float w, float h, bool updateForNarrowScreens)
    {
      _updateForNarrowScreen = updateForNarrowScreens;
      // Both the original and the working dimension are kept, because UpdatePictureDimesions
      // rebuilds the working one from the original on each call.
      _origPicDim = new Dimension(x, y, w, h);
      _picDim = new Dimension(x, y, w, h);
      UpdatePictureDimesions();
    }

    public void SetPictureDimension(in Dimension d, bool updateForNarrowScreens) { SetPictureDimension(d.X, d.Y, d.W, d.H, updateForNarrowScreens); }

    /// <summary>
    /// Fails if no setup has been done or if the splash is already running.
    /// </summary>
    public bool Start()
    {
      if (!Log.CheckOk(_setupOk > 0, "Splash not setup")) return false;
      if (!Log.CheckOk(!_isOn, "Splash is already on")) return false;
      _fading = 1; _screenFadeLevel = 0f; _textStage = 0f; _textSize = 0f; _textBlend = 0f;
			// _isOn must be set before CreateGraphics, because CreateGraphics returns true without
			// loading anything while the splash is off.
			_isOn = true;

      if (!CreateGraphics()) { Log.Error("Could not load textures"); _isOn = false; return false; }

      if (_showEffects) Log.ErrorNotImplemented(null); 

      // Remove any residual surface
      _program.ClearDisplay();
      
      if (_playSound)
      {
        // Each sound gets two random speeds between 1.5 and 6.
        for (int a = 0; a < _numSounds; a++) { _soundSpeed1[a] = Misc.RandRangeFloat(1.5f, 6f, false); _soundSpeed2[a] = Misc.RandRangeFloat(1.5f, 6f, false); }
      }
      // The start time is not read here but on the first Tick that has graphics, so the fade-in is
      // timed from the first frame that can actually be shown.
      _setStartTime = true;
      
      return true;
    }

    /// <summary>
    /// Jumps straight to the hold stage at full brightness.
    /// </summary>
    public void ShowNow() { _screenFadeLevel = 1f; _fading = 2; }

    /// <summary>
    /// Can be called again, for example after DestroyGraphics. Only textures that are not already
    /// loaded are loaded, and the layout is recomputed afterwards.
    /// </summary>
    public bool CreateGraphics()
    {
      if (!_isOn) return true;

      if (_setupOk == 2)
      {
        // Texture is via "_epic"
        if (!_epic.AreGraphicsCreated()) _epic.CreateGraphics();

      }
      else
      {
        // With alpha, the textures are loaded with their alpha from the file; without it, they are
        // loaded fully opaque (AllFull).
        if (_texsHaveAlphas)
        {
          if (!_textures[0].IsOk() && !_textures[0].Load(_textureFilenames[0], true, Texture.AlphaType.FromFile)) return false;
          if (!string.IsNullOrEmpty(_textureFilenames[1]) && !_textures[1].IsOk() && !_textures[1].Load(_textureFilenames[1], true, Texture.AlphaType.FromFile)) return false;
          if (!string.IsNullOrEmpty(_textureFilenames[2]) && !_textures[2].IsOk() && !_textures[2].Load(_textureFilenames[2], true, Texture.AlphaType.FromFile)) return false;
          if (!string.IsNullOrEmpty(_textureFilenames[3]) && !_textures[3].IsOk() && !_textures[3].Load(_textureFilenames[3], true, Texture.AlphaType.FromFile)) return false;
        }
        else
        {
          if (!_textures[0].IsOk() && !_textures[0].Load(_textureFilenames[0], false, Texture.AlphaType.AllFull)) return false;
          if (!string.IsNullOrEmpty(_textureFilenames[1]) && !_textures[1].IsOk() && !_textures[1].Load(_textureFilenames[1], false, Texture.AlphaType.AllFull)) return false;
          if (!string.IsNullOrEmpty(_textureFilenames[2]) && !_textures[2].IsOk() && !_textures[2].Load(_textureFilenames[2], false, Texture.AlphaType.AllFull)) return false;
          if (!string.IsNullOrEmpty(_textureFilenames[3]) && !_textures[3].IsOk() && !_textures[3].Load(_textureFilenames[3], false, Texture.AlphaType.AllFull)) return false;
        }
        if (!string.IsNullOrEmpty(_logoTextTexFilename) && !_textTexture.IsOk() && !_textTexture.Load(_logoTextTexFilename, true, Texture.AlphaType.FromFile)) return false;
        if (_showEffects && !_effectTex.IsOk() && !_effectTex.Load(_textureEffectFilename, false, Texture.AlphaType.AllFull)) return false;
      }
      UpdatePictureDimesions();
      return true;
    }

    /// <summary>
    /// Worked example in landscape with no dimension set and a 640x480 window: the default 150, 65,
    /// 340, 350 is centred at x 320, the width becomes 350 * 4/3 * 480/640 = 350, and so x becomes
    /// 145.
    /// </summary>
    public void UpdatePictureDimesions()
    {
      float x, y, w, h;
      if (_program.IsOrientationPortraitOrPortraitUpsideDown()) { x = 50; y = 115; w = 540; h = 250; }
      else { x = 150; y = 65; w = 340; h = 350; }
      // A dimension set by the caller replaces the default for the current orientation.
      if (_picDim.W > 0)
      {
        _picDim = new Dimension(_origPicDim);
        x = _picDim.X; y = _picDim.Y; w = _picDim.W; h = _picDim.H;
        if (_updateForNarrowScreen)
        {
          // On narrow screens the height is scaled about its own centre, so the vertical centre
          // stays where it is.
          float yy = y + (h / 2);
          h *= _program._window._yNarrowscreenRatio;
          y = yy - (h / 2);
        }
      }
      if (_program._window.Size.W > 0 && _program._window.Size.H > 0)
      { // Keep an aspect ratio of 4:3
        float xx = x + (w / 2);
        // The width is taken from the height so that the image looks 4:3 on a window of any aspect
        // ratio, and it stays centred on the old centre.
        w = (h * (4f / 3f)) * ((float)_program._window.Size.H / (float)_program._window.Size.W);
        x = xx - (w / 2);
      }

      float hw = w / 2, hh = h / 2;
      if (_setupOk == 2)
      {
        _epic.SetDrawArea(x, y, w, h);

      }
      else
      {
        if (!string.IsNullOrEmpty(_textureFilenames[1]))
        { // 4 textures
          // The four textures fill the quadrants in the order top-left, top-right, bottom-left,
          // bottom-right.
          _textures[0].SetPosition(x, y, hw, hh);
          _textures[1].SetPosition(x + hw, y, hw, hh);
          _textures[2].SetPosition(x, y + hh, hw, hh);
          _textures[3].SetPosition(x + hw, y + hh, hw, hh);
        }
        else
        { // Only 1
          _textures[0].SetPosition(x, y, w, h);
        }
      }

      // The logo box starts a quarter of the image width in from the left and 3.3/8 of the height
      // down. It is half the image's width and 3/16 of its height. The next line moves the x and y
      // to the box's centre, because Render scales the box about that point.
      _textTexturePos[0] = x + (hw / 2); _textTexturePos[1] = y + (h * 3.3f / 8f); _textTexturePos[2] = hw; _textTexturePos[3] = hh * 3 /8;
      _textTexturePos[0] += _textTexturePos[2] / 2f; _textTexturePos[1] += _textTexturePos[3] / 2f;
      // Turns the image centre into an offset from the point (320, 240), scaled to the range -1 to
      // 1, with y flipped.
      float xx2 = -((320f - (x + hw)) / 320f);
      float yy2 = ((240f - (y + hh)) / 240f);
      _effectsMat = Matrix.CreateTranslation(xx2, yy2, 0f);
      if (_showEffects) Log.ErrorNeedsUpdating(null);
    }

    public void DestroyGraphics()
    {
      _textures[0].Destroy(); _textures[1].Destroy(); _textures[2].Destroy(); _textures[3].Destroy();
      _textTexture.Destroy();
      if (_showEffects) _effectTex.Destroy();
      _epic.DestroyGraphics();
    }

    /// <summary>
    /// Returns false while the splash is off or graphics are not ready; otherwise it advances the
    /// timing by one step.
    /// </summary>
    public bool Tick()
    {
      if (!_isOn) return false;
      if (_program._graphics == null) return false; // Not ready yet
      if (_setStartTime.HasValue && _setStartTime.Value) { _startTime = _program._currentTime; _setStartTime = false; }

      if (_setupOk == 2) _epic.Tick(1f);

      if (_playSound && _soundPlaying)
      {
        Log.ErrorNeedsUpdating(null);
      }

      if (_fading == 1)
      {
        // The level stays at 0 for the first 800 ms, then rises to 1 at 2400 ms, where the hold
        // stage begins and the timer restarts.
        _screenFadeLevel = ((float)((1000d * (_program._currentTime - _startTime)) / FADE_IN_RATE)) - 0.5f;
        if (_screenFadeLevel < 0f) _screenFadeLevel = 0f;
        if (_screenFadeLevel > 1f) { _screenFadeLevel = 1f; _fading = 2; _startTime = _program._currentTime; }

        // The logo starts once the level passes 0.2, about 1120 ms after the start.
        if (_textStage == 0f && _screenFadeLevel > 0.2f) { _textStage = 1f; _textSize = 0.3f; _textBlend = 0f; }
      }
      else if (_fading == 2) 
      {
        if (_waitCb != null)
        {
          // The wait callback is given the time held so far and returns true to start the
          // fade-out.
          if (_waitCb(_program._currentTime - _startTime, _context)) { _fading = 3; _startTime = _program._currentTime; }
        }
        else
        { // Just wait 2 seconds
          if (_program._currentTime >= _startTime + 2.0) { _fading = 3; _startTime = _program._currentTime; }
        }
      }
      else if (_fading == 3)
      {
        _screenFadeLevel = 1f - ((float)(1000d * (_program._currentTime - _startTime)) / FADE_OUT_RATE);
        if (_screenFadeLevel > 1f) _screenFadeLevel = 1f;
        if (_screenFadeLevel <= 0f) { _screenFadeLevel = 0f; _fading = 4; }
      }
      else if (_fading == 4) { End(); return true; }

      if (_textStage == 1f)
      {
        // The logo grows by _fpsInverse on each tick, from 0.3 up to 0.9, at which point stage 2
        // fixes its size. Its opacity rises twice as fast and stops at 1.
        _textSize += 1f * _program._fpsInverse;
        _textBlend += 2f * _program._fpsInverse;
        if (_textBlend > 1f) _textBlend = 1f;
        if (_textSize >= 0.9f) { _textSize = 0.9f; _textStage = 2f; }
      }

      return true;
    }

    /// <summary>
    /// Sets the hold stage with a given level, and Render darkens the screen by that level.
    /// </summary>
    public void SetFadeLevel(float fadeLevel) { _fading = 2; _screenFadeLevel = fadeLevel; }

    /// <summary>
    /// clearBg 1 clears the screen buffer, 2 clears the screen and depth buffers, and any other
    /// value clears nothing.
    /// </summary>
    public bool Render(sbyte clearBg)
    {
      if (!_isOn) return false;

      if (clearBg == 1) _program._graphics.ClearScreenBuffer();
      else if (clearBg == 2) _program._graphics.ClearScreenAndDepthBuffers();

      // In texture mode nothing is drawn until the first texture has loaded, but the method still
      // reports success.
      if (_setupOk != 2 && !_textures[0].IsOk()) return true;
      if (_fading < 1) return true;

      // 2D mode is restored at the end only if this call turned it on.
      bool turnedOn2D = _program._graphics.PrepareFor2DIfNeeded(true);
      _program._graphics.SetTransformMatrixForCurrentOrientation();
      if (_setupOk == 2)
      {
        _epic.Draw();
      }
      else
      {
        if (_texsHaveAlphas) _program._graphics.EnableDefaultBlendingType();
      
        // The grid is drawn when the second texture has loaded; otherwise only the first texture
        // is drawn, at the full size.
        if (_textures[1].IsOk())
        { _textures[0].Draw(); _textures[1].Draw(); _textures[2].Draw(); _textures[3].Draw(); }
        else
        { _textures[0].Draw(); }
      
        if (_texsHaveAlphas) _program._graphics.DisableBlending();
      }

      // Draw copyright
      if (_drawTexts && _fontp != null)
      {
        _fontp.SetScale(_fontSx, _fontSy);
        _fontp.SetColour(1f, 1f, 1f, 1f);
        if (_getTextCb != null)
        {
          string text = _getTextCb(_context);
          _fontp.DrawStringAlign(320, 450, new TextContainer(text), true);
        }
        else
        {
          string year = System.DateTime.Now.Year.ToString();
          string s = "(c) " + year + " Brightleaf.example";
          _fontp.DrawStringAlign(320, 450, new TextContainer(s), true);
        }
        // The font scale is set back to 1, because the font may be shared.
        _fontp.SetScale(1f, 1f);
      }

      if (_textStage >= 1f && _textTexture.IsOk())
      {
        _program._graphics.EnableDefaultBlendingType();
        if (_textSize > 0f)
        {
          // The logo is scaled about its centre point, which is stored in _textTexturePos.
          float ww = _textTexturePos[2] * _textSize, hh = _textTexturePos[3] * _textSize;
          _textTexture.SetPosition(_textTexturePos[0] - ww / 2, _textTexturePos[1] - hh / 2, ww, hh);
          _textTexture.SetColour(1f, 1f, 1f, _textBlend);
          _textTexture.Draw();
        }
        _program._graphics.DisableBlending();
      }

      // The darkening is skipped only at full brightness, where the level is exactly 1.
      if(_screenFadeLevel != 1f) _screenFade.DarkenScreen(_screenFadeLevel);

      if (turnedOn2D)_program._graphics.RestoreAfter2D();
      return true;
    }

    public bool IsOn() { return _isOn; }

    /// <summary>
    /// Frees all graphics, including the Picture. The done callback fires only if the splash was
    /// running, so repeated calls invoke it once.
    /// </summary>
    public void End()
    {
      DestroyGraphics();
      _epic.Destroy();

      if (_playSound)
      {
        for (int a = 0; a < _numSounds; a++) { }
        _soundPlaying = false;
      }
      
      bool wasOn = _isOn; _isOn = false;
      _setStartTime = null;
      if(_doneCb != null && wasOn) _doneCb(_context);
    }
    /// <summary>
    /// _isOn is cleared before End runs, so End sees that the splash was not on and does not call
    /// the done callback.
    /// </summary>
    public void Exit()
    {
      _isOn = false;
      End();
    }
  }
}
