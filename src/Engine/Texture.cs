/*
 * Wraps an XNA Texture2D together with a one-quad QuadList, so an image can be loaded, positioned
 * and drawn as a textured, coloured quad. A load runs Load, then Create (which builds the quad
 * once), then a content or disk loader, then ApplyAlphaTypeForLoad, then UpdateAfterLoad, which
 * pushes the stored colour and texture coordinates into the quad and binds the texture. Drawing
 * methods place quad 0 and call Render. The colour and part variants change the quad's colour or
 * coordinates for one render and can put them back from the stored _color and _tcs fields.
 * Pixel-editing methods read the whole texture into a Color array, rewrite a region and upload it
 * again.
 */
using System;
using System.IO;

// XNA specific
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine {

    /// <summary>
    /// Owns one Texture2D (_texture2D) and one QuadList built for a single quad; every position,
    /// colour, normal and coordinate call targets quad 0. The two have separate lifetimes: Destroy
    /// drops only the texture, while the quad exists from the first Create onward.
    /// </summary>
    public class Texture {
        /// <summary>
        /// Passed through unchanged to QuadList.SetQuadPosition3D by SetPosition3D.
        /// </summary>
        public enum Axis {
            XY, XZ, ZY,
        }
        /// <summary>
        /// Result of GetFileExt: Jpg covers both jpg and jpeg names, and Unknown covers anything
        /// not recognised.
        /// </summary>
        public enum FileExt {
            Unknown, Bmp, Tga, Jpg, Png, Gif,
        }
        /// <summary>
        /// Chooses how alpha is set after a load. ApplyAlphaTypeForLoad handles FromFile and
        /// FromFileOrFull itself, while AllFull, AllOff and the Black and White variants are
        /// applied to the pixels by SetAlphaForType.
        /// </summary>
        public enum AlphaType {
            AllFull, AllOff,
            FromFile,
            FromBlack, FromBlack2, FromBlack3,
            FromWhite, FromWhite2, FromWhite3,
            FromFileOrFull,
        }

        /// <summary>
        /// Reports the wantAlpha or createAlphaChannel flag stored by the last load or
        /// CreateEmptyTexture, not whether the pixels actually contain any non-opaque alpha.
        /// </summary>
        public bool HasAlpha() {
            return _hasAlpha;
        }

        /// <summary>
        ///  XNA2D texture if needed
        /// </summary>
        public Texture2D Texture2D {
            // Null until a load or CreateEmptyTexture succeeds, and again after Destroy.
            get { return _texture2D; }
        }

        /// <summary>
        /// Gets the width of the Texture2D.
        /// </summary>
        public int Width {
            // Same result as GetWidth; reads 0 rather than throwing when no texture is held.
            get { return _texture2D == null ? 0 : _texture2D.Width; }
        }

        /// <summary>
        /// Gets the height of the Texture2D.
        /// </summary>
        public int Height {
            // Same result as GetHeight; reads 0 when no texture is held.
            get { return _texture2D == null ? 0 : _texture2D.Height; }
        }

        /// <summary>
        /// A null colour clears _color, which UpdateQuadListColour then treats as plain white; a
        /// value is converted to an XNA Color and pushed to quad 0 at once.
        /// </summary>
        public void SetColour(ColourRGBA? col) {
            if(col == null) {
                _color = null;
            } else {
                _color = col.Value.ToColor();
            }
            UpdateQuadListColour();
        }

        /// <summary>
        /// Stores the colour and applies it immediately; without a quad list the push only logs an
        /// error, but _color is kept and Create applies it later.
        /// </summary>
        public void SetColour(in ColourRGBA col) {
            _color = col.ToColor();
            UpdateQuadListColour();
        }

        /// <summary>
        /// Sets the RGB colour first so _color is non-null, which makes SetTransparency take its
        /// byte path, replace only alpha and push the result to the quad.
        /// </summary>
        public void SetColour(in ColourRGB col, float alpha) {
            _color = col.ToColor();
            SetTransparency(alpha);
        }

        /// <summary>
        /// The float components go through ColorConverters.FromRGBAFloats before being stored and
        /// pushed to quad 0.
        /// </summary>
        public void SetColour(float r, float g, float b, float a) {
            _color = ColorConverters.FromRGBAFloats(r, g, b, a);
            UpdateQuadListColour();
        }

        /// <summary>
        /// With no colour yet, starts from white at the given alpha; otherwise keeps R, G and B and
        /// replaces only A.
        /// </summary>
        public void SetTransparency(float alpha) {
            if(_color == null) {
                _color = new Color(1f, 1f, 1f, alpha);
            } else { 
                // Scales to 0–255 and clamps before the byte cast, so 0.5 becomes 127.5 and
                // truncates to 127, while 1.3 is pinned to 255.
                alpha = alpha * 255;
                if(alpha < 0) { alpha = 0; }
                if(alpha > 255) { alpha = 255; }
                _color = new Color(_color.Value.R, _color.Value.G, _color.Value.B, (byte)alpha);
            }
            UpdateQuadListColour();
        }

        /// <summary>
        /// Inverse of SetTransparency: no stored colour means fully opaque (1); otherwise A / 255,
        /// so a stored A of 127 reads back as about 0.498.
        /// </summary>
        public float GetTransparency() {
            if(_color == null) {
                return 1f;
            }
            return ((float)_color.Value.A) / 255f;
        }

        /// <summary>
        /// Only stores the vector; it reaches the quad when Create runs UpdateQuadListNormal.
        /// </summary>
        public void SetNormal(in Microsoft.Xna.Framework.Vector3 normal) {
            _normal = normal;
        }

        /// <summary>
        /// Restores the same (0, 0, -1) that the _normal field starts with.
        /// </summary>
        public void SetNormalToDefault() {
            _normal = new Microsoft.Xna.Framework.Vector3(0, 0, -1);
        }

        /// <summary>
        /// The position must be set before Draw because Render uses whatever vertex positions quad
        /// 0 currently holds.
        /// </summary>
        public void SetPositionAndDraw(in Dimension d) {
            SetPosition(d);
            Draw();
        }

        /// <summary>
        /// Normally builds the quad list at once. With dontConstruct, the quad waits until Load or
        /// CreateEmptyTexture calls Create(onlyIfNeeded: true), and position calls made before then
        /// only log errors. The name argument is not stored in either case.
        /// </summary>
        public Texture(Program program, string name = null, bool dontConstruct = false) {
            _program = program;
            _window = program.GetWindow();
            _graphics = program.GetGraphics();
            if(!dontConstruct) {
                Construct(name);
            } else {
                if(name != null) { Log.Error("Cannot set name if not constructing."); }
            }
        }

        /// <summary>
        /// Runs Destroy, which only clears the _texture2D reference.
        /// </summary>
        ~Texture() {
            Destroy();
        }

        /// <summary>
        /// Ignores the name and reports success, since Create returns true in every case.
        /// </summary>
        private bool Construct(string name) {
            Create();
            return true;
        }

        public void SetName(string name) {
            // Object doesn't have a name.
        }

        /// <summary>
        /// Builds the single PosNormColTex quad and seeds it with the stored colour, coordinates
        /// and normal, so values set before construction are not lost. A second call logs an
        /// already-exists error unless onlyIfNeeded is set, and the result is true either way.
        /// </summary>
        public bool Create(bool onlyIfNeeded = false) {
            if(_quadList == null) {
                _quadList = new QuadList(_program, QuadList.Type.PosNormColTex, 1);
                UpdateQuadListColour();
                UpdateQuadListTexCoords();
                UpdateQuadListNormal();
            } else {
                if(onlyIfNeeded == false) {
                    Log.ErrorAlreadyExists();
                }
            }
            return true;
        }

        /// <summary>
        /// Copies the base coordinates in _tcs onto quad 0; DrawPart variants overwrite them, and
        /// RestoreTexCoordinates calls back here.
        /// </summary>
        private void UpdateQuadListTexCoords() {
            if(_quadList == null) {
                Log.ErrorDoesNotExist();
                return;
            }
            _quadList.SetQuadTextureCoordinates(0, _tcs);
        }

        /// <summary>
        /// Re-applies the stored colour; the DrawWithColour and DrawPartWithColour paths call this
        /// after rendering to undo their temporary tint.
        /// </summary>
        private void UpdateQuadListColour() {
            if(_quadList == null) {
                Log.ErrorDoesNotExist();
                return;
            }
            if(_color != null) {
                _quadList.SetQuadColour(0, _color.Value);
            } else {
                // A null _color means untinted, so the quad gets white.
                _quadList.SetQuadColour(0, Colour.White.ToColourRGBA());
            }
        }

        private void UpdateQuadListNormal() {
            if(_quadList == null) {
                Log.ErrorDoesNotExist();
                return;
            }
            _quadList.SetQuadNormal(0, _normal);
        }

        /// <summary>
        /// Only clears the texture reference; the quad list and the stored colour, coordinates and
        /// normal remain, so a later Load reuses them.
        /// </summary>
        public void Destroy() {
            _texture2D = null;
        }

        /// <summary>
        /// Get the width of the texture.
        /// </summary>
        public int GetWidth() {
            // Same as the Width property.
            if(_texture2D == null) { return 0; }
            return _texture2D.Width;
        }

        /// <summary>
        /// Get the height of the texture.
        /// </summary>
        public int GetHeight() {
            if(_texture2D == null) { return 0; }
            return _texture2D.Height;
        }

        /// <summary>
        /// Recognises only three- or four-letter extensions, by looking for a dot four or five
        /// characters from the end and then matching the text with IsCaseInsensitive. For example,
        /// 'a.jpeg' (length 6) has '.' at index 1, which gives 'jpeg' and Jpg; 'a.gz' has no dot at
        /// either place and is Unknown. Names shorter than four characters are Unknown, and 'dat'
        /// returns the caller's substitute.
        /// </summary>
        public static FileExt GetFileExt(string filename, FileExt subsituteForDatFiles = FileExt.Unknown) {
            if(StringExtensions.IsEmpty(filename)) {
                return FileExt.Unknown;
            }
            int len = filename.Length;
            if(len < 4) { return FileExt.Unknown; }
            string ext;
            if(filename[len - 4] == '.') {
                ext = filename.Substring(len - 3);
            } else if(len >= 5 && filename[len - 5] == '.') {
                ext = filename.Substring(len - 4);
            } else {
                return FileExt.Unknown;
            }
            if(ext.IsCaseInsensitive("bmp")) { return FileExt.Bmp; }
            if(ext.IsCaseInsensitive("tga")) { return FileExt.Tga; }
            if(ext.IsCaseInsensitive("jpg")) { return FileExt.Jpg; }
            if(ext.IsCaseInsensitive("jpeg")) { return FileExt.Jpg; }
            if(ext.IsCaseInsensitive("png")) { return FileExt.Png; }
            if(ext.IsCaseInsensitive("gif")) { return FileExt.Gif; }
            if(ext.IsCaseInsensitive("dat")) { return subsituteForDatFiles; }
            return FileExt.Unknown;
        }

        /// <summary>
        /// The given file can be one of a Jpg,Png,Tga,Bmp,Gif (XNA) files.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="wantAlpha">Set this to true if planning on using alpha-transparency on this texture.</param>
        /// <param name="alphaType">How do you want the alpha determined, from an alpha channel in the file, or automatically?</param>
        /// <returns>False if a problem.</returns>
        public bool Load(string filename, bool wantAlpha = false, AlphaType alphaType = AlphaType.FromFileOrFull) {
            // Makes sure the quad exists first so UpdateAfterLoad has something to bind the
            // texture to; Engine.File.IsContent then picks the packaged-content loader over the
            // plain file loader.
            if(!Create(onlyIfNeeded: true)) { return false; }
            if(Engine.File.IsContent(filename)) {
                return LoadFromContent(filename, wantAlpha, alphaType);
            }
            return LoadFromFile(filename, wantAlpha, alphaType);
        }

        /// <summary>
        /// Sends .tga names to the TGA reader, .xnb names to the content manager and everything
        /// else to a stream from the activity's assets. Any exception is logged with the file name
        /// and leaves no texture. The .tga test is case-sensitive, while the .xnb test ignores
        /// case.
        /// </summary>
        private bool LoadFromContent(string assetFilename, bool wantAlpha = false, AlphaType alphaType = AlphaType.FromFileOrFull) {
            try {
                if(assetFilename.EndsWith(".tga")) {
                    return LoadFromTgaFile(assetFilename, wantAlpha, alphaType);
                }
                // Checked after the TGA branch, which creates its texture separately through
                // LoadFromTga.
                if(_program.GraphicsDevice == null) {
                    Log.Error("No graphics device.");
                    return false;
                }
                if(assetFilename.EndsWith(".xnb", StringComparison.OrdinalIgnoreCase)) { // First separate any .xnb
                    // The content manager is given the name returned by
                    // Engine.File.GetContentActualName rather than the raw path.
                    string asset = Engine.File.GetContentActualName(assetFilename, true);
                    _texture2D = _program.GetContentManager().Load<Texture2D>(asset);
                } else { // Failing that, go with Texture2D.FromStream, which only works for Jpg, Png, Bmp, and Gif files.
                    // Relies on Game.Activity being an Android Context for its asset manager; the
                    // stream is disposed once FromStream has read it.
                    var stream = ((global::Android.Content.Context)Microsoft.Xna.Framework.Game.Activity).Assets.Open(assetFilename);
                    _texture2D = Texture2D.FromStream(_program.GraphicsDevice, stream);
                    stream.Dispose();
                }
                // The flags are recorded before alpha is applied, so they hold the request even
                // when ApplyAlphaTypeForLoad fails and the texture is dropped.
                _hasAlpha = wantAlpha;
                _alphaType = alphaType;
                // Alpha handling may rewrite the pixel data, so it must run after the texture
                // exists and before UpdateAfterLoad binds it.
                if(!ApplyAlphaTypeForLoad(assetFilename, wantAlpha, alphaType)) {
                    _texture2D = null;
                    return false;
                }
                UpdateAfterLoad();
                return true;
            } catch(Exception e) {
                Log.Exception(e, "("+assetFilename+")");
                _texture2D = null;
                return false;
            }
        }

        /// <summary>
        /// Loads from disk. Empty names are rejected, and .tga names (case-sensitive) go through
        /// the TGA reader. All other files are decoded by Texture2D.FromStream inside a using
        /// block, so the stream closes on every path.
        /// </summary>
        private bool LoadFromFile(string filename, bool wantAlpha = false, AlphaType alphaType = AlphaType.FromFileOrFull) {
            if(StringExtensions.IsEmpty(filename)) {
                Log.ErrorBadParameters();
                return false;
            }

            if(filename.EndsWith(".tga")) {
                return LoadFromTgaFile(filename, wantAlpha, alphaType);
            }

            // Stays false unless both decoding and the alpha step succeed; an exception also
            // resets it and clears the texture.
            bool somethingLoaded = false;
            try {
                using(FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read)) {
                    _texture2D = Texture2D.FromStream(_program.GraphicsDevice, fileStream);
                    _hasAlpha = wantAlpha;
                    _alphaType = alphaType;
                    if(ApplyAlphaTypeForLoad(filename, wantAlpha, alphaType)) {
                        UpdateAfterLoad();
                        somethingLoaded = true;
                    } else {
                        _texture2D = null;
                    }
                }
            } catch(Exception e) {
                Log.Exception(e);
                _texture2D = null;
                somethingLoaded = false;
            }

            return somethingLoaded;
        }

        /// <summary>
        /// Reads the file with the Tga loader and accepts only 32-bit images before handing the
        /// decoded object to LoadFromTga.
        /// </summary>
        private bool LoadFromTgaFile(string filename, bool wantAlpha, AlphaType alphaType) {
            var tga = new Tga();
            if(!tga.LoadFromFile(filename, true)) {
                return false;
            }
            // Only support for 32-bit TGAs at the moment.
            if(tga.BPP != 32) {
                Log.Error("Only supported for 32-bit TGAs.");
                return false;
            }
            return LoadFromTga(tga, wantAlpha, alphaType);
        }

        /// <summary>
        /// Initialise the texture using a tga image.
        /// </summary>
        /// <param name="tga">A TGA object.</param>
        /// <returns>false if a failure to initialise.</returns>
        public bool LoadFromTga(Tga tga, bool wantAlpha = true, AlphaType alphaType = AlphaType.FromFile) {
            // Public entry point for an already decoded Tga. Its data is uploaded with SetData
            // into a new Color-format texture of the same size, so tga.Data has to match Width ×
            // Height; a mismatch throws, which is logged and leaves no texture.
            if(tga == null) {
                Log.ErrorBadParameters();
                return false;
            }

            // Only support for 32-bit TGAs at the moment.
            if(tga.BPP != 32) {
                Log.Error("Only supported for 32-bit TGAs.");
                return false;
            }
            try {
                _texture2D = new Texture2D(_program.GraphicsDevice, tga.Width, tga.Height, false, SurfaceFormat.Color);
                _texture2D.SetData(tga.Data);
            } catch(Exception e) {
                Log.Exception(e);
                _texture2D = null;
                return false;
            }

            _hasAlpha = wantAlpha;
            _alphaType = alphaType;
            // No filename is passed and TGA data counts as carrying alpha, so the default FromFile
            // type succeeds without touching the pixels.
            if(!ApplyAlphaTypeForLoad(null, wantAlpha, alphaType, fileHasAlphaIfNoFilename: true)) {
                _texture2D = null;
                return false;
            }
            UpdateAfterLoad();
            return true;
        }

        /// <summary>
        /// Decides what a load does with alpha. fileHasAlpha comes from the extension (.png or
        /// .tga, with no extension counting as wantAlpha), or from fileHasAlphaIfNoFilename when
        /// there is no name. With wantAlpha, FromFileOrFull keeps the decoded alpha and FromFile
        /// requires .png, .tga or .xnb. Without wantAlpha, FromFileOrFull and AllFull force opaque
        /// pixels only for non-XNB files that can carry alpha. Any other type goes to
        /// SetAlphaForType.
        /// </summary>
        private bool ApplyAlphaTypeForLoad(string filename, bool wantAlpha, AlphaType alphaType,
                                           bool? fileHasAlphaIfNoFilename = null) {
            bool fileHasAlpha;
            if(filename.HasContent()) {
                fileHasAlpha = DoesFileExtensionHaveTransparency(filename, returnTrueIfNoExtension: wantAlpha);
            } else if(fileHasAlphaIfNoFilename != null) {
                fileHasAlpha = fileHasAlphaIfNoFilename.Value;
            } else {
                Log.Error("No file has alpha value set.");
                return false;
            }
            if(wantAlpha) {
                // For example, 'icon.png' loaded with wantAlpha true keeps the file's own alpha
                // unchanged.
                if(alphaType == AlphaType.FromFileOrFull) {
                    return true;
                } else if(alphaType == AlphaType.FromFile) {
                    if(fileHasAlpha) {
                        return true;
                    } else if(IsFileExtensionXNB(filename)) {
                        return true;
                    } else {
                        Log.Error("File does not have an alpha channel: " + GetFilenameShort(filename)
                                + " (" + Texture.GetFileExt(filename).ToString() + ")");
                        return false;
                    }
                } else {
                    if(SetAlphaForType(alphaType)) { return true; }
                }
            } else {
                if(alphaType == AlphaType.FromFileOrFull || alphaType == AlphaType.AllFull) {
                    if(!fileHasAlpha) {
                        return true;
                    } else if(IsFileExtensionXNB(filename)) {
                        return true;
                    } else {
                        // Worked case: 'sprite.png' loaded with the defaults (wantAlpha false,
                        // FromFileOrFull) lands here and every pixel's alpha becomes 255, whereas
                        // 'photo.jpg' returns earlier untouched.
                        SetDataAlpha(1.0f);
                        return true;
                    }
                } else {
                    if(SetAlphaForType(alphaType)) { return true; }
                }
            }
            // Reached only when SetAlphaForType returns false, for example when FromFile is
            // requested without wantAlpha.
            Log.Error("Alpha type not supported: " + alphaType.ToString() + " (" + GetFilenameShort(filename) + ")");
            return false;
        }

        /// <summary>
        /// Integer per-channel average that truncates, so 255 and 0 give 127.
        /// </summary>
        private static Color AverageTwoColors(ref Color c1, ref Color c2) {
            return new Color((c1.R + c2.R) / 2, (c1.G + c2.G) / 2, (c1.B + c2.B) / 2, (c1.A + c2.A) / 2);
        }

        /// <summary>
        /// Same truncating average, but written into cOut's fields in place instead of returning a
        /// new Color.
        /// </summary>
        private static void AverageTwoColors(ref Color c1, ref Color c2, ref Color cOut) {
            cOut.R = (byte)((c1.R + c2.R) / 2);
            cOut.G = (byte)((c1.G + c2.G) / 2);
            cOut.B = (byte)((c1.B + c2.B) / 2);
            cOut.A = (byte)((c1.A + c2.A) / 2);
        }

        /// <summary>
        /// Formats the file name without its directory, in single quotes, for log messages; an
        /// empty name prints as ''.
        /// </summary>
        private static string GetFilenameShort(string filename) {
            if(StringExtensions.IsEmpty(filename)) {
                return "''";
            }
            return "'" + System.IO.Path.GetFileName(filename) + "'";
        }

        /// <summary>
        /// Re-applies colour and base coordinates to quad 0 and passes this object to
        /// QuadList.SetTexture; every successful load and CreateEmptyTexture ends here.
        /// </summary>
        private void UpdateAfterLoad() {
            if(_quadList != null) {
                UpdateQuadListColour();
                UpdateQuadListTexCoords();
                _quadList.SetTexture(this);
            } else {
                Log.ErrorDoesNotExist();
            }
        }

        /** Create an empty texture of the given size.
         *    += width: Width for the texture. The width actually created is returned, which could be larger.
         *    += height: Height for the texture. The height actually created is returned, which could be larger.
         *    createAlphaChannel: Create an alpha channel?
         *    initialColor: not null to have texture setup with a given color, default is uninitialized.
         *  returns
         *    = true if no error, false otherwise
         */
        public bool CreateEmptyTexture(ref int width, ref int height, bool createAlphaChannel, Color? initialColor = null) {
            // The previous texture reference is dropped first, so a failure leaves IsOk false
            // rather than keeping the old image.
            Destroy();
            try {
                _texture2D = new Texture2D(_program.GraphicsDevice, width, height);
                // Reads the created size back into the ref parameters, so callers see what the
                // device actually built.
                width = this.Width;
                height = this.Height;

                // Without initialColor the pixels are whatever the new texture holds; with it, a
                // full Width × Height array of that colour is uploaded in one SetData.
                if(initialColor != null) {
                    // Initialize the Texture2D to the given color.
                    var data = new Color[width * height];
                    for(int i = 0; i < data.Length; i++) {
                        data[i] = initialColor.Value;
                    }
                    _texture2D.SetData(data);
                }

                _hasAlpha = createAlphaChannel;

                // Creates the quad if the constructor skipped it, so UpdateAfterLoad can bind the
                // new texture.
                Create(onlyIfNeeded: true);
                UpdateAfterLoad();
                return true;
            } catch(Exception e) {
                Log.Exception(e);
                return false;
            }
        }

        /** Create an empty texture of the given size.
         *    += width: Width for the texture.
         *    += height: Height for the texture.
         *    createAlphaChannel: Create an alpha channel?
         *    initialColor: not null to have texture setup with a given color, default is uninitialized.
         *  returns
         *    = true if no error, false otherwise
         */
        public bool CreateEmptyTexture(int width, int height, bool createAlphaChannel, Color? initialColor = null) {
            // Copies the sizes into locals so the ref overload's read-back never reaches the
            // caller; the actual size is available afterwards from Width and Height.
            int w = width;
            int h = height;
            return CreateEmptyTexture(ref w, ref h, createAlphaChannel, initialColor);
        }

        /** Saves the texture.
         *   += filename: Name of the file to save in various formats the game engine supports.
         *  returns true if no error, false otherwise
         */
        public bool Save(string filename) {
            // Needs a loaded texture, a non-empty name, and a name that GetFileExt classifies as
            // Jpg (.jpg or .jpeg) or Png.
            if(IsOk() == false) {
                Log.ErrorNotSetup();
                return false;
            }
            if(StringExtensions.IsEmpty(filename)) {
                Log.ErrorBadParameters();
                return false;
            }

            FileExt ext = Texture.GetFileExt(filename);
            if(ext != FileExt.Jpg && ext != FileExt.Png) {
                Log.Error("Only supported for Jpg or Png files.");
                return false;
            }

            bool saved = false;
            try {
                // FileMode.Create overwrites an existing file. The PNG branch logs an error
                // message but still writes the file and reports success.
                using(FileStream fileStream = new FileStream(filename, FileMode.Create)) {
                    if(ext == FileExt.Jpg) {
                        _texture2D.SaveAsJpeg(fileStream, _texture2D.Width, _texture2D.Height);
                    } else if(ext == FileExt.Png) {
                        Log.Error("Save as PNG is not reliable.");
                        _texture2D.SaveAsPng(fileStream, _texture2D.Width, _texture2D.Height);
                    }
                    saved = true;
                }
            } catch(Exception e) {
                Log.Exception(e);
            }

            return saved;
        }

        /// <summary>
        /// True whenever a Texture2D is held; it says nothing about whether the quad list exists.
        /// </summary>
        public bool IsOk() {
            return _texture2D != null;
        }

        /// <summary>
        /// Goes through QuadList.SetQuadPositionRatioed; SetPositionRaw uses SetQuadPositionPure
        /// instead.
        /// </summary>
        public void SetPosition(in Dimension d) {
            if(_quadList != null) {
                _quadList.SetQuadPositionRatioed(0, d);
            } else {
                Log.ErrorDoesNotExist();
            }
        }

        public void SetPosition(float x, float y, float w, float h) {
            if(_quadList != null) {
                _quadList.SetQuadPositionRatioed(0, new Dimension(x, y, w, h));
            } else {
                Log.ErrorDoesNotExist();
            }
        }

        /// <summary>
        /// Maps coordinates centred on zero into the ratioed space. With VirtualMult.X of 2,
        /// over320 is 640, so x = -1 lands at 0, x = 0 at 640 and x = 1 at 1280, and a width of 0.5
        /// becomes 320. Y works the same way with 240 and is not flipped.
        /// </summary>
        public void SetPositionPure(in Dimension d) {
            float over320 = _program._window.VirtualMult.X * 320f;
            float over240 = _program._window.VirtualMult.Y * 240f;

            if(_quadList != null) {
                _quadList.SetQuadPositionRatioed(0, new Dimension(
                    d.X * over320 + over320,
                    d.Y * over240 + over240,
                    d.W * over320, d.H * over240));
            } else {
                Log.ErrorDoesNotExist();
            }
        }

        /// <summary>
        /// Static twin of SetPositionPure that only computes the Dimension; passing the result to
        /// SetPosition places the quad exactly as SetPositionPure would.
        /// </summary>
        internal static Dimension GetPositionForSetPositionPure(Program program, ref Dimension d) {
            float over320 = program._window.VirtualMult.X * 320f;
            float over240 = program._window.VirtualMult.Y * 240f;

            return new Dimension(
                d.X * over320 + over320,
                d.Y * over240 + over240,
                d.W * over320, d.H * over240);
        }

        /// <summary>
        /// Float overload with the same mapping as the Dimension version above.
        /// </summary>
        public void SetPositionPure(float x, float y, float w, float h) {
            float over320 = _program._window.VirtualMult.X * 320f;
            float over240 = _program._window.VirtualMult.Y * 240f;

            if(_quadList != null) {
                _quadList.SetQuadPositionRatioed(0, new Dimension(x * over320 + over320,
                    y * over240 + over240, w * over320, h * over240));
            } else {
                Log.ErrorDoesNotExist();
            }
        }

        /// <summary>
        /// Float form of the static mapping helper above.
        /// </summary>
        internal static Dimension GetPositionForSetPositionPure(Program program, float x, float y, float w, float h) {
            float over320 = program._window.VirtualMult.X * 320f;
            float over240 = program._window.VirtualMult.Y * 240f;

            return new Dimension(x * over320 + over320,
                y * over240 + over240, w * over320, h * over240);
        }


        /// <summary>
        /// Sets the quad through SetQuadPositionPure, bypassing the ratioed path used by
        /// SetPosition and SetPositionPure.
        /// </summary>
        public void SetPositionRaw(in Dimension d) {
            if(_quadList != null) {
                _quadList.SetQuadPositionPure(0, d);
            } else {
                Log.ErrorDoesNotExist();
            }
        }

        /// <summary>
        /// Covers the rectangle from (0, 0) to the window's VirtualSize through the ratioed path;
        /// GetPositionForSetPositionToFillScreen returns the same rectangle.
        /// </summary>
        public void SetPositionToFillScreen() {
            if(_quadList != null) {
                _quadList.SetQuadPositionRatioed(0, new Dimension(0, 0,
                                                 _program._window.VirtualSize.W,
                                                 _program._window.VirtualSize.H));
            } else {
                Log.ErrorDoesNotExist();
            }
        }

        internal static Dimension GetPositionForSetPositionToFillScreen(Program program) {
            return new Dimension(0, 0, program._window.VirtualSize.W,
                program._window.VirtualSize.H);
        }

        /// <summary>
        /// Places quad 0 in 3D from two corner vectors, with the axis passed straight to QuadList.
        /// </summary>
        public void SetPosition3D(Axis axis, in Microsoft.Xna.Framework.Vector3 a, in Microsoft.Xna.Framework.Vector3 b) {
            if(_quadList != null) {
                _quadList.SetQuadPosition3D(0, axis, a, b);
            } else {
                Log.ErrorDoesNotExist();
            }
        }

        /// <summary>
        /// Replaces the base coordinates that RestoreTexCoordinates and the DrawInParts methods
        /// read from, and applies them to the quad at once.
        /// </summary>
        public void SetTexCoords(in TexCoords tcs) {
            _tcs.CopyFrom(tcs);
            _tcsAreFull = _tcs.AreFull();
            UpdateQuadListTexCoords();
        }

        /// <summary>
        /// Renders quad 0 as it is currently configured; it checks only the quad list, not whether
        /// a texture is loaded.
        /// </summary>
        public bool Draw() {
            if(_quadList != null) {
                _quadList.Render();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Identical to Draw.
        /// </summary>
        public bool DrawPure() {
            return Draw();
        }

        /// <summary>
        /// Overrides the quad colour for one render, then UpdateQuadListColour puts the stored
        /// _color back, so the tint does not persist.
        /// </summary>
        public bool DrawWithColour(in ColourRGBA col) {
            if(_quadList != null) {
                _quadList.SetQuadColour(0, col);
                _quadList.Render();
                UpdateQuadListColour();
                return true;
            }
            return false;
        }

        public bool DrawWithColour(float r, float g, float b, float a) {
            var col = new ColourRGBA(r, g, b, a);
            return DrawWithColour(col);
        }

        /// <summary>
        /// RGB variant of the same set, render and restore sequence.
        /// </summary>
        public bool DrawWithColour(in ColourRGB col) {
            if(_quadList != null) {
                _quadList.SetQuadColour(0, col);
                _quadList.Render();
                UpdateQuadListColour();
                return true;
            }
            return false;
        }

        public bool DrawWithColour(float r, float g, float b) {
            var col = new ColourRGB(r, g, b);
            return DrawWithColour(col);
        }

        /// <summary>
        /// Shared by all DrawPart variants. It sets the optional colour and the given coordinates
        /// and renders. It then restores the colour if one was given, and the base coordinates only
        /// when restoreTexCoords is set; otherwise the part coordinates stay on the quad for later
        /// Draw calls. Returns false when there is no texture or quad.
        /// </summary>
        private bool DoDrawPartWithColour(in TexCoords tcs, Color? color, bool ratioed, bool restoreTexCoords) {
            if(_texture2D == null) { return false; }
            if(_quadList != null) {
                if(color != null) { _quadList.SetQuadColour(0, color.Value); }
                _quadList.SetQuadTextureCoordinates(0, tcs);
                _quadList.Render();
                if(color != null) { UpdateQuadListColour(); }
                if(restoreTexCoords) { RestoreTexCoordinates(); }
                return true;
            }
            return false;
        }

        /// <summary>
        ///  Restore to the original (non-modified) texture coordinates. Should be done if changes have been made using DrawPart functions.
        /// </summary>
        public void RestoreTexCoordinates() {
            // Skipped when the texture or quad is missing, since UpdateQuadListTexCoords would
            // only log an error without a quad.
            if(_texture2D != null && _quadList != null) { UpdateQuadListTexCoords(); }
        }

        /// <summary>
        ///  Draw using the specified texture coordinates. No correction is made for positioning the sub-area relative to the original area. No colour modulation is done.
        /// </summary>
        /// <param name="tcs">Texture Coordinates.</param>
        public void DrawPartPure(in TexCoords tcs, bool restoreTexCoords = false) {
            DoDrawPartWithColour(tcs, color: null, ratioed: false, restoreTexCoords);
        }

        /// <summary>
        ///  Draw using the specified texture coordinates. No correction is made for positioning the sub-area relative to the original area. No colour modulation is done.
        /// </summary>
        /// <param name="tu1, tv1, tu2, tv2">Texture Coordinates.</param>
        public void DrawPartPure(float tu1, float tv1, float tu2, float tv2, bool restoreTexCoords = false) {
            DoDrawPartWithColour(new TexCoords(tu1, tv1, tu2, tv2), color: null, ratioed: false, restoreTexCoords);
        }

        /// <summary>
        /// Draw a part of the texture with colour (and alpha). Modulates the colour, or uses a constant colour. The texture position has previously been set.
        /// </summary>
        public void DrawPartWithColour(in TexCoords tcs, in ColourRGBA? col = null, bool restoreTexCoords = false) {
            // A null colour leaves the quad's current colour, normally the stored _color.
            if(col != null) {
                DoDrawPartWithColour(tcs, color: col.Value.ToColor(), ratioed: true, restoreTexCoords);
            } else {
                DoDrawPartWithColour(tcs, color: null, ratioed: true, restoreTexCoords);
            }
        }

        /// <summary>
        /// Draw a part of the texture with colour (and alpha). Modulates the colour, or uses a constant colour. The texture position has previously been set.
        /// </summary>
        public void DrawPartWithColourPure(in TexCoords tcs, in ColourRGBA? col, bool restoreTexCoords) {
            if(col != null) {
                DoDrawPartWithColour(tcs, color: col.Value.ToColor(), ratioed: false, restoreTexCoords);
            } else {
                DoDrawPartWithColour(tcs, color: null, ratioed: false, restoreTexCoords);
            }
        }

        /// <summary>
        ///  Draw a part of the texture. The texture position has previously been set.
        /// </summary>
        /// <param name="tu1">Texture coordinate 1 u-value.</param>
        /// <param name="tv1">Texture coordinate 1 v-value.</param>
        /// <param name="tu2">Texture coordinate 2 u-value.</param>
        /// <param name="tv2">Texture coordinate 2 v-value.</param>
        /// <param name="r">Red value (0.0-1.0)</param>
        /// <param name="g">Green value (0.0-1.0)</param>
        /// <param name="b">Blue value (0.0-1.0)</param>
        /// <param name="a">Alpha value (0.0-1.0)</param>
        public void DrawPartWithColour(float tu1, float tv1, float tu2, float tv2,
                                       float r, float g, float b, float a, bool restoreTexCoords = false) {
            // Packs the floats into TexCoords and ColourRGBA and forwards them.
            DrawPartWithColour(new TexCoords(tu1, tv1, tu2, tv2), new ColourRGBA(r, g, b, a), restoreTexCoords);
        }

        /// <summary>
        /// Draw a part of the texture using a colour. The texture position has previously been set.
        /// Either modulates the colour, or uses a constant colour.
        /// </summary>
        /// <param name="tu1">Texture coordinate 1 u-value.</param>
        /// <param name="tv1">Texture coordinate 1 v-value.</param>
        /// <param name="tu2">Texture coordinate 2 u-value.</param>
        /// <param name="tv2">Texture coordinate 2 v-value.</param>
        /// <param name="col">The colour.</param>
        public void DrawPartWithColour(float tu1, float tv1, float tu2, float tv2, in ColourRGBA? col = null, bool restoreTexCoords = false) {
            DrawPartWithColour(new TexCoords(tu1, tv1, tu2, tv2), col, restoreTexCoords);
        }

        /// <summary>
        /// Draw a part of the texture in white with the given alpha.
        /// </summary>
        public void DrawPartWithColour(float tu1, float tv1, float tu2, float tv2, float alpha, bool restoreTexCoords = false) {
            // White at the given alpha, so only transparency is modulated.
            DrawPartWithColour(tu1, tv1, tu2, tv2, 1f, 1f, 1f, alpha, restoreTexCoords);
        }

        /// <summary>
        /// Draw a part of the texture using a colour. The texture position has previously been set.
        /// Either modulates the colour, or uses a constant colour.
        /// </summary>
        public void DrawPartWithColour(in TexCoords tcs, float r, float g, float b, float a, bool restoreTexCoords = false) {
            DrawPartWithColour(tcs, new ColourRGBA(r, g, b, a), restoreTexCoords);
        }

        /// <summary>
        ///  Draw a part of the texture. The texture position has previously been set.
        /// </summary>
        /// <param name="tcs">Texture coordinates.</param>
        public void DrawPart(in TexCoords tcs, bool restoreTexCoords = false) {
            // No colour override, so the quad keeps its current colour.
            DrawPartWithColour(tcs, null, restoreTexCoords);
        }

        public void DrawPart(float tu1, float tv1, float tu2, float tv2, bool restoreTexCoords = false) {
            DrawPartWithColour(new TexCoords(tu1, tv1, tu2, tv2), null, restoreTexCoords);
        }

        /// <summary>
        /// Draw a part of the texture within the area the texture has previously been positioned at.
        /// </summary>
        /// <param name="tcs">Texture coordinates of the part to draw.</param>
        /// <param name="restoreTexCoords">Restore texture coordinates.</param>
        public bool DrawPartWithinArea(in TexCoords tcs, bool restoreTexCoords = false, float? wMult = null, float? hMult = null) {
            // Crops the quad's current rectangle to the tcs range, so the cropped part stays where
            // it sits in the full image. The four corners are read, shrunk, optionally resized,
            // rendered and then written back.
            if(_texture2D == null) { return false; }
            if(_quadList == null) { return false; }

            bool success1;
            bool success2;
            bool success3;
            bool success4;
            // All four reads must succeed before anything changes, so a failure leaves the quad
            // untouched.
            var A1 = _quadList.GetQuadVertexPositionPure(0, 0, out success1);
            if(!success1) { return false; }
            var A2 = _quadList.GetQuadVertexPositionPure(0, 1, out success2);
            if(!success2) { return false; }
            var A3 = _quadList.GetQuadVertexPositionPure(0, 2, out success3);
            if(!success3) { return false; }
            var A4 = _quadList.GetQuadVertexPositionPure(0, 3, out success4);
            if(!success4) { return false; }

            var B1 = A1;
            var B2 = A2;
            var B3 = A3;
            var B4 = A4;

            // Vertex 1 is offset from vertex 0 along x and vertex 2 along y, so these give the
            // area's width and height.
            float aw = A2.X - A1.X;
            float bh = A3.Y - A1.Y;

            // Worked case: an area at x 100–300 (aw 200) and y 50–150 (bh 100), with u 0.25–0.75
            // and v 0–0.5, gives B1.X 150, B2.X 250, B1.Y 100 and B3.Y 150. TV2 trims vertex 0's
            // side and TV1 trims vertex 2's side.
            B1.X += aw * tcs.TU1;
            B2.X -= aw * (1 - tcs.TU2);
            B1.Y += bh * (1 - tcs.TV2);
            B3.Y -= bh * tcs.TV1;

            // A positive multiplier scales the cropped width while keeping B1's edge fixed, and a
            // negative one keeps B2's edge. Width 100 with 0.5 sets B2.X to B1.X + 50; with -0.5
            // it sets B1.X to B2.X - 50. Zero leaves it unchanged.
            if(wMult != null) {
                float val = B2.X - B1.X;
                if(wMult.Value > 0) {
                    val = val * wMult.Value;
                    B2.X = B1.X + val;
                } else if(wMult.Value < 0) {
                    val = val * -wMult.Value;
                    B1.X = B2.X - val;
                }
            }
            // Same rule vertically, keeping B1's edge for positive values and B3's for negative
            // ones.
            if(hMult != null) {
                float val = B3.Y - B1.Y;
                if(hMult.Value > 0) {
                    val = val * hMult.Value;
                    B3.Y = B1.Y + val;
                } else if(hMult.Value < 0) {
                    val = val * -hMult.Value;
                    B1.Y = B3.Y - val;
                }
            }

            // Rebuilds an axis-aligned rectangle from the two adjusted corners, since each step
            // above moved only one coordinate of one vertex.
            B3.X = B1.X;
            B4.X = B2.X;
            B2.Y = B1.Y;
            B4.Y = B3.Y;

            _quadList.SetQuadVertexPositionPure(0, 0, B1);
            _quadList.SetQuadVertexPositionPure(0, 1, B2);
            _quadList.SetQuadVertexPositionPure(0, 2, B3);
            _quadList.SetQuadVertexPositionPure(0, 3, B4);
            _quadList.SetQuadTextureCoordinates(0, tcs);
            _quadList.Render();
            // Puts the original corners back so the next Draw uses the full area again; the
            // coordinates stay as tcs unless restoreTexCoords is set.
            _quadList.SetQuadVertexPositionPure(0, 0, A1);
            _quadList.SetQuadVertexPositionPure(0, 1, A2);
            _quadList.SetQuadVertexPositionPure(0, 2, A3);
            _quadList.SetQuadVertexPositionPure(0, 3, A4);

            if(restoreTexCoords) {
                RestoreTexCoordinates();
            }
            return true;
        }

        /// <summary>
        /// Draw the texture as 9 different parts, defined in xDiv and yDiv.
        /// </summary>
        public void DrawInParts(in Dimension d, float minX, float minY, float xDiv, float yDiv, bool includeCenterPart, bool restoreTexCoords) {
            // Nine-slice drawing. Corners keep a fixed minX × minY size and the xDiv × yDiv border
            // of the texture, edges stretch along one axis and the centre along both. Coordinates
            // are relative to the base _tcs, so this also works on an atlas region.
            if(_quadList == null) {
                Log.ErrorNotSetup();
                return;
            }
            // If the target is smaller than one corner, the whole base region is drawn once
            // instead.
            if(d.W < minX || d.H < minY) {
                // Parts are too small
                SetPosition(d);
                DrawPart(_tcs.TU1, _tcs.TV1, _tcs.TU2, _tcs.TV2, restoreTexCoords);
            } else {
                // Worked case: d = (0, 0, 100, 60) with minX 10 and minY 8 puts the corners at (0,
                // 0), (90, 0), (0, 52) and (90, 52). The top edge sits at (10, 0) sized 80 × 8,
                // the side edges are 10 × 44 and the centre sits at (10, 8) sized 80 × 44.
                float x1 = minX;
                float y1 = minY;
                float x2 = x1 + x1;
                float y2 = y1 + y1;
                SetPosition(d.X, d.Y, x1, y1);
                // Each piece passes false so the coordinates are restored once at the end; the
                // quad is left positioned at the last piece, the bottom-right corner.
                DrawPart(_tcs.TU1, _tcs.TV1, _tcs.TU1 + xDiv, _tcs.TV1 + yDiv, false);
                SetPosition(d.X + x1, d.Y, d.W - x2, y1);
                DrawPart(_tcs.TU1 + xDiv, _tcs.TV1, _tcs.TU2 - xDiv, _tcs.TV1 + yDiv, false);
                SetPosition(d.X + d.W - x1, d.Y, x1, y1);
                DrawPart(_tcs.TU2 - xDiv, _tcs.TV1, _tcs.TU2, _tcs.TV1 + yDiv, false);
                SetPosition(d.X, d.Y + y1, x1, d.H - y2);
                DrawPart(_tcs.TU1, _tcs.TV1 + yDiv, _tcs.TU1 + xDiv, _tcs.TV2 - yDiv, false);
                if(includeCenterPart) {
                    SetPosition(d.X + x1, d.Y + y1, d.W - x2, d.H - y2);
                    DrawPart(_tcs.TU1 + xDiv, _tcs.TV1 + yDiv, _tcs.TU2 - xDiv, _tcs.TV2 - yDiv, false);
                }
                SetPosition(d.X + d.W - x1, d.Y + y1, x1, d.H - y2);
                DrawPart(_tcs.TU2 - xDiv, _tcs.TV1 + yDiv, _tcs.TU2, _tcs.TV2 - yDiv, false);
                SetPosition(d.X, d.Y + d.H - y1, x1, y1);
                DrawPart(_tcs.TU1, _tcs.TV2 - yDiv, _tcs.TU1 + xDiv, _tcs.TV2, false);
                SetPosition(d.X + x1, d.Y + d.H - y1, d.W - x2, y1);
                DrawPart(_tcs.TU1 + xDiv, _tcs.TV2 - yDiv, _tcs.TU2 - xDiv, _tcs.TV2, false);
                SetPosition(d.X + d.W - x1, d.Y + d.H - y1, x1, y1);
                DrawPart(_tcs.TU2 - xDiv, _tcs.TV2 - yDiv, _tcs.TU2, _tcs.TV2, false);

                if(restoreTexCoords) { RestoreTexCoordinates(); }
            }
        }

        /// <summary>
        /// Draw the texture as 3 different parts horizontally, defined in xDiv.
        /// </summary>
        public void DrawInPartsHorz(in Dimension d, float minX, float xDiv, bool includeCenterPart,
                                    bool restoreTexCoords) {
            // Three-slice along x only: each end is minX wide and spans the full height, and the
            // middle stretches over the rest.
            if(_quadList == null) {
                Log.ErrorNotSetup();
                return;
            }
            // Narrower than one end piece, so the whole base region is drawn once.
            if(d.W < minX) {
                // Parts are too small
                SetPosition(d);
                DrawPart(_tcs.TU1, _tcs.TV1, _tcs.TU2, _tcs.TV2, restoreTexCoords);
            } else {
                float x1 = minX;
                SetPosition(d.X, d.Y, x1, d.H); // 1st portion
                DrawPart(_tcs.TU1, _tcs.TV1, _tcs.TU1 + xDiv, _tcs.TV2, false);
                if(includeCenterPart) {
                    SetPosition(d.X + x1, d.Y, d.W - x1 - x1, d.H);
                    DrawPart(_tcs.TU1 + xDiv, _tcs.TV1, _tcs.TU2 - xDiv, _tcs.TV2, false);
                }
                // After this the quad stays positioned at the far-x end piece.
                SetPosition(d.X + d.W - x1, d.Y, x1, d.H);
                DrawPart(_tcs.TU2 - xDiv, _tcs.TV1, _tcs.TU2, _tcs.TV2, false);
                if(restoreTexCoords) { RestoreTexCoordinates(); }
            }
        }

        /// <summary>
        /// Draw the texture by specifying each individual corner's position, texture coords and/or colour.
        /// </summary>
        public bool DrawSpecifyingCorners(CornersInfo info) {
            // Writes the positions and coordinates of all four vertices, plus either per-vertex
            // colours or one colour, then renders. Nothing is restored, so these values stay on
            // the quad until the next position, coordinate or colour call. Arrays shorter than
            // four, or a missing quad list, throw inside the try and come back as false.
            try {
                _quadList.SetQuadVertexPositionPure(0, 0, info.Pos[0]);
                _quadList.SetQuadVertexPositionPure(0, 1, info.Pos[1]);
                _quadList.SetQuadVertexPositionPure(0, 2, info.Pos[2]);
                _quadList.SetQuadVertexPositionPure(0, 3, info.Pos[3]);

                _quadList.SetQuadVertexTextureCoordinates(0, 0, info.TCs[0]);
                _quadList.SetQuadVertexTextureCoordinates(0, 1, info.TCs[1]);
                _quadList.SetQuadVertexTextureCoordinates(0, 2, info.TCs[2]);
                _quadList.SetQuadVertexTextureCoordinates(0, 3, info.TCs[3]);

                // Colors takes priority; Color is used only when Colors is null.
                if(info.Colors != null) {
                    _quadList.SetQuadVertexColour(0, 0, info.Colors[0]);
                    _quadList.SetQuadVertexColour(0, 1, info.Colors[1]);
                    _quadList.SetQuadVertexColour(0, 2, info.Colors[2]);
                    _quadList.SetQuadVertexColour(0, 3, info.Colors[3]);
                } else {
                    _quadList.SetQuadColour(0, info.Color);
                }

                _quadList.Render();
                return true;
            } catch(Exception e) {
                Log.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Not supported, give it a try. Set the colour (or alpha) of a part of the texture.
        /// </summary>
        public bool SetPartColour(float tx, float ty, float tw, float th, in ColourRGB col) {
            // RGB form: useAlpha false makes every touched pixel fully opaque.
            return DoSetPartColour(tx, ty, tw, th, new ColourRGBA(col), useAlpha: false);
        }

        /// <summary>
        /// Not supported, give it a try. Set the colour (or alpha) of a part of the texture.
        /// </summary>
        public bool SetPartColour(float tx, float ty, float tw, float th, in ColourRGBA col) {
            return DoSetPartColour(tx, ty, tw, th, col, useAlpha: true);
        }

        /// <summary>
        /// Negative tw or th stand for the whole texture size, which then passes the bounds test
        /// only when tx or ty is 0. Colour components are scaled by 255 and truncated, so 0.5
        /// becomes 127.
        /// </summary>
        private bool DoSetPartColour(float tx, float ty, float tw, float th, in ColourRGBA col, bool useAlpha) {
            if(IsOk() == false) {
                Log.ErrorNotSetup();
                return false;
            }
            if(tw < 0) { tw = Width; }
            if(th < 0) { th = Height; }
            if(tw < 0 || th < 0 || tx < 0 || ty < 0 || tx + tw > Width || ty + th > Height) {
                Log.Error("Bad to parameters.");
                return false;
            }
            byte rb = (byte)((float)col.R * 255f);
            byte gb = (byte)((float)col.G * 255f);
            byte bb = (byte)((float)col.B * 255f);
            byte ab = (byte)((float)col.A * 255f);
            try {
                var data = new Color[Width * Height];
                _texture2D.GetData(data);

                // Walks rows from ty and columns from tx, truncating the float bounds, and the
                // inner checks keep indices inside the array. In a 64-wide texture, pixel (3, 2)
                // is data[2 * 64 + 3].
                for(int sy = (int)ty; sy < (int)ty + th; sy++) {
                    if(sy >= 0 && sy < Height) {
                        for(int sx = (int)tx; sx < (int)(tx + tw); sx++) {
                            if(sx >= 0 && sx < Width) {
                                ref Color c = ref data[sy * Width + sx];
                                c.R = rb;
                                c.G = gb;
                                c.B = bb;
                                if(useAlpha) {
                                    c.A = ab;
                                } else {
                                    c.A = 255;
                                }
                            }
                        }
                    }
                }
                // The modified array is uploaded whole, and the array is released before
                // GC.Collect; every pixel-editing method here ends the same way.
                _texture2D.SetData(data);
                data = null;
                GC.Collect();
                return true;
            } catch(Exception e) {
                Log.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Not supported, give it a try. This maps to DataManipulation.SetPartAlpha.
        /// </summary>
        public bool SetPartAlpha(float tx, float ty, float tw, float th, float alpha) {
            // Same region rules as DoSetPartColour, but it writes only A and keeps each pixel's
            // colour.
            if(IsOk() == false) {
                Log.ErrorNotSetup();
                return false;
            }
            if(tw < 0) { tw = Width; }
            if(th < 0) { th = Height; }
            if(tw < 0 || th < 0 || tx < 0 || ty < 0 || tx + tw > Width || ty + th > Height) {
                Log.Error("Bad to parameters.");
                return false;
            }
            // For example, 0.25 gives 63.75, which truncates to 63.
            byte ab = (byte)(alpha * 255f);
            try {
                var data = new Color[Width * Height];
                _texture2D.GetData(data);

                for(int sy = (int)ty; sy < (int)ty + th; sy++) {
                    if(sy >= 0 && sy < Height) {
                        for(int sx = (int)tx; sx < (int)(tx + tw); sx++) {
                            if(sx >= 0 && sx < Width) {
                                data[sy * Width + sx].A = ab;
                            }
                        }
                    }
                }
                _texture2D.SetData(data);
                data = null;
                GC.Collect();
                return true;
            } catch(Exception e) {
                Log.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Not supported, give it a try. This maps to DataManipulation.SetDataAlpha.
        /// </summary>
        public bool SetDataAlpha(float alpha) {
            // Sets every pixel's alpha to one value; ApplyAlphaTypeForLoad uses 1.0 to make loaded
            // images opaque.
            if(IsOk() == false) {
                Log.ErrorNotSetup();
                return false;
            }
            try {
                byte ab = (byte)(alpha * 255f);

                var w = Width;
                var h = Height;
                var wh = w * h;
                var data = new Color[wh];
                _texture2D.GetData(data);

                for(var i = 0; i < wh; i++) {
                    data[i].A = ab;
                }
                _texture2D.SetData(data);
                data = null;
                GC.Collect();
                return true;
            } catch(Exception e) {
                Log.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Not supported, give it a try. This maps to DataManipulation.SetAlphaForType.
        /// </summary>
        public bool SetAlphaForType(AlphaType alphaType) {
            // Applies an AlphaType to the loaded pixels. AllFull and FromFileOrFull make
            // everything opaque and AllOff makes it fully transparent. The six Black and White
            // modes derive alpha per pixel, and FromFile or any other value fails.
            if(IsOk() == false) {
                Log.ErrorNotSetup();
                return false;
            }

            if(alphaType == AlphaType.AllFull) {
                SetDataAlpha(1.0f);
                return true;
            } else if(alphaType == AlphaType.FromFileOrFull) {
                SetDataAlpha(1.0f);
                return true;
            } else if(alphaType == AlphaType.AllOff) {
                SetDataAlpha(0.0f);
                return true;
            }

            try {
                var w = this.Width;
                var h = this.Height;
                var wh = w * h;

                var data = new Color[wh];
                _texture2D.GetData(data);

                for(int i = 0; i < wh; i++) {
                    switch(alphaType) {
                        case AlphaType.FromWhite:
                            // FromWhite: alpha is 255 minus the smallest channel, so white (255,
                            // 255, 255) becomes transparent and pure red (255, 0, 0) stays opaque.
                            data[i].A = (byte)(255 - GetPixelDarkness(data[i]));
                            break;
                        case AlphaType.FromWhite2:
                            var d2 = GetPixelDarkness(data[i]);
                            // FromWhite2: darkness below 192 is opaque, 224 and above is
                            // transparent, and 192–223 ramp down in steps of 8, so 192 gives 248
                            // and 223 gives 0.
                            if(d2 < 192) { data[i].A = 255; } else if(d2 < 224) { data[i].A = (byte)((223 - d2) * 8); } else { data[i].A = 0; }
                            break;
                        case AlphaType.FromWhite3:
                            var d3 = GetPixelDarkness(data[i]);
                            // FromWhite3: below 224 is opaque, then (255 - d) × 8, so 224 gives
                            // 248 and 255 gives 0.
                            if(d3 < 224) { data[i].A = 255; } else { data[i].A = (byte)((255 - d3) * 8); }
                            break;
                        case AlphaType.FromBlack:
                            // FromBlack: alpha is the largest channel, so black becomes
                            // transparent and any pixel with a channel at 255 stays opaque.
                            data[i].A = GetPixelBrightness(data[i]);
                            break;
                        case AlphaType.FromBlack2:
                            var b2 = GetPixelBrightness(data[i]);
                            // FromBlack2: 64 and above is opaque, below 32 is transparent, and
                            // 32–63 ramp up by 8, so 32 gives 0 and 63 gives 248.
                            if(b2 >= 64) { data[i].A = 255; } else if(b2 >= 32) { data[i].A = (byte)((b2 - 32) * 8); } else { data[i].A = 0; }
                            break;
                        case AlphaType.FromBlack3:
                            var b3 = GetPixelBrightness(data[i]);
                            // FromBlack3: 32 and above is opaque, otherwise brightness × 8, so 31
                            // gives 248.
                            if(b3 >= 32) { data[i].A = 255; } else { data[i].A = (byte)(b3 * 8); }
                            break;
                        default:
                            // Hit on the first pixel, before anything is uploaded, so the texture
                            // is unchanged. The counter is static, so at most five of these
                            // messages are logged across all Texture instances.
                            if(_setAlphaForTypeErrorCount < 5) {
                                Engine.Log.Error("Alpha type not supported: " + alphaType.ToString());
                                _setAlphaForTypeErrorCount++;
                            }
                            return false;
                    }
                }
                _texture2D.SetData(data);
                data = null;
                GC.Collect();
                return true;
            } catch(Exception e) {
                Log.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Returns the largest channel. On ties any of the equal channels is returned, so
        /// (100,200,200) returns 200.
        /// </summary>
        private static byte GetPixelBrightness(in Color c) {
            // For (200, 100, 250), R beats G but not B, the G test fails, and the third test
            // returns B, 250.
            if(c.R >= c.G) {
                if(c.R >= c.B) {
                    return c.R;
                }
            }
            if(c.G > c.R) {
                if(c.G >= c.B) {
                    return c.G;
                }
            }
            if(c.B > c.R) {
                if(c.B > c.G) {
                    return c.B;
                }
            }
            return c.R;
        }

        /// <summary>
        /// Returns the smallest channel, including on ties: (200,50,50)
        /// returns 50.
        /// </summary>
        private static byte GetPixelDarkness(in Color c) {
            // For (50, 200, 30), R beats G but not B, G is not below R, and B is below both, so 30
            // is returned.
            if(c.R <= c.G) {
                if(c.R <= c.B) {
                    return c.R;
                }
            }
            if(c.G < c.R) {
                if(c.G <= c.B) {
                    return c.G;
                }
            }
            if(c.B < c.R) {
                if(c.B < c.G) {
                    return c.B;
                }
            }
            return c.R;
        }

        /// <summary>
        /// Copies a portion of another texture over this texture. This maps to DataManipulation.CopyPartFromAnotherTexture.
        /// </summary>
        public bool CopyPartFromAnotherTexture(Texture fromTex, float fx, float fy, float fw, float fh,
                                               float tx, float ty, float tw, float th, bool useAlpha, ColourRGB? colMult = null) {
            // Copies a source rectangle onto a destination rectangle with nearest-neighbour
            // scaling, optionally blending by source alpha and tinting by colMult. Negative sizes
            // mean the whole of the respective texture. Both textures are read into separate
            // arrays, so a copy within the same Texture reads from an unmodified snapshot; only
            // this texture is uploaded again.
            if(IsOk() == false) {
                Log.ErrorNotSetup();
                return false;
            }
            if(fromTex.IsOk() == false) {
                Log.Error("From texture is not ok.");
                return false;
            }
            if(fw < 0) { fw = fromTex.Width; }
            if(fh < 0) { fh = fromTex.Height; }
            if(tw < 0) { tw = Width; }
            if(th < 0) { th = Height; }
            if(fw < 0 || fh < 0 || fx < 0 || fy < 0 || fx + fw > fromTex.Width || fy + fh > fromTex.Height) {
                Log.Error("Bad from parameters.");
                return false;
            }
            if(tw < 0 || th < 0 || tx < 0 || ty < 0 || tx + tw > Width || ty + th > Height) {
                Log.Error("Bad to parameters.");
                return false;
            }
            try {
                var fromData = new Color[fromTex.Width * fromTex.Height];
                fromTex._texture2D.GetData(fromData);

                var toData = new Color[Width * Height];
                _texture2D.GetData(toData);

                for(int sy = (int)ty; sy < (int)ty + th; sy++) {
                    // Maps the destination row to a source row by proportion: copying a 64-high
                    // region into 128 rows sends row 10 to source row 5. Rows at or past the
                    // region's end are pinned to fy + fh, and the bounds test below skips such a
                    // row when it lies outside the source.
                    int fy2 = (int)(fy + (sy - ty) * fh / th);
                    if(fy2 < (int)fy) { fy2 = (int)fy; }
                    if(fy2 >= (int)(fy + fh)) { fy2 = (int)(fy + fh); }
                    if(sy >= 0 && sy < Height && fy2 >= 0 && fy2 < fromTex.Height) {
                        for(int sx = (int)tx; sx < (int)(tx + tw); sx++) {
                            // Same proportional mapping for each column.
                            int fx2 = (int)(fx + (sx - tx) * fw / tw);
                            if(fx2 < (int)fx) { fx2 = (int)fx; }
                            if(fx2 >= (int)(fx + fw)) { fx2 = (int)(fx + fw); }
                            if(sx >= 0 && sx < Width && fy2 >= 0 && fx2 < fromTex.Width) {
                                ref Color fromC = ref fromData[fy2 * fromTex.Width + fx2];
                                ref Color toC = ref toData[sy * Width + sx];
                                // With useAlpha, an opaque source pixel replaces the destination,
                                // a partly transparent one blends, and alpha 0 leaves the
                                // destination untouched. Without useAlpha, every channel including
                                // alpha is overwritten, so transparent source pixels make the
                                // destination transparent too.
                                if(useAlpha) {
                                    // Copy using the alpha channel.
                                    if(fromC.A == 255) { // Replace colour with full alpha.
                                        if(colMult == null) {
                                            toC.R = fromC.R;
                                            toC.G = fromC.G;
                                            toC.B = fromC.B;
                                            toC.A = fromC.A;
                                        } else {
                                            toC.R = (byte)((float)fromC.R * colMult.Value.R);
                                            toC.G = (byte)((float)fromC.G * colMult.Value.G);
                                            toC.B = (byte)((float)fromC.B * colMult.Value.B);
                                            toC.A = fromC.A;
                                        }
                                    } else if(fromC.A > 0) { // Blend colours with partial alpha.
                                        // Weights the destination by 255 − A and the source by A,
                                        // with integer division on each term. Destination 200,
                                        // source 100 and A 128 give 200 · 127 / 255 = 99 plus 100
                                        // · 128 / 255 = 50, so 149.
                                        byte _fromA = (byte)(255 - fromC.A);
                                        int _toR, _toG, _toB;
                                        if(colMult == null) {
                                            _toR = ((toC.R * _fromA) / 255) + ((fromC.R * fromC.A) / 255);
                                            _toG = ((toC.G * _fromA) / 255) + ((fromC.G * fromC.A) / 255);
                                            _toB = ((toC.B * _fromA) / 255) + ((fromC.B * fromC.A) / 255);
                                        } else {
                                            _toR = ((toC.R * _fromA) / 255) + (((int)((float)fromC.R * colMult.Value.R) * fromC.A) / 255);
                                            _toG = ((toC.G * _fromA) / 255) + (((int)((float)fromC.G * colMult.Value.G) * fromC.A) / 255);
                                            _toB = ((toC.B * _fromA) / 255) + (((int)((float)fromC.B * colMult.Value.B) * fromC.A) / 255);
                                        }
                                        // Without a tint the two terms cannot exceed 255; the
                                        // clamps matter when colMult components are above 1.
                                        if(_toR > 255) { _toR = 255; }
                                        if(_toG > 255) { _toG = 255; }
                                        if(_toB > 255) { _toB = 255; }
                                        toC.R = (byte)_toR;
                                        toC.G = (byte)_toG;
                                        toC.B = (byte)_toB;
                                        // Destination alpha is only ever raised to the source's,
                                        // never lowered.
                                        if(toC.A < fromC.A) { toC.A = fromC.A; }
                                    }
                                } else {
                                    // Just copy.
                                    if(colMult == null) {
                                        toC.R = fromC.R;
                                        toC.G = fromC.G;
                                        toC.B = fromC.B;
                                        toC.A = fromC.A;
                                    } else {
                                        // colMult scales R, G and B only; alpha is copied as it
                                        // is.
                                        toC.R = (byte)((float)fromC.R * colMult.Value.R);
                                        toC.G = (byte)((float)fromC.G * colMult.Value.G);
                                        toC.B = (byte)((float)fromC.B * colMult.Value.B);
                                        toC.A = fromC.A;
                                    }
                                }
                            }
                        }
                    }
                }
                _texture2D.SetData(toData);
                fromData = null;
                toData = null;
                GC.Collect();
                return true;
            } catch(Exception e) {
                Log.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Returns true in every case, so callers may use the pixel-editing methods.
        /// </summary>
        public static bool CanChangeImageData() {
            return true;
        }

        /// <summary>
        /// Accepts the flag without storing or acting on it.
        /// </summary>
        public static void ShowDataManipulationErrors(bool show) {
        }

        /// <summary>
        /// Case-insensitive test for .png or .tga. A name without an extension returns
        /// returnTrueIfNoExtension, and an empty name or an exception from Path.GetExtension
        /// returns false.
        /// </summary>
        public static bool DoesFileExtensionHaveTransparency(string filename, bool returnTrueIfNoExtension = false) {
            if(StringExtensions.IsEmpty(filename)) { return false; }
            try {
                string fileExt = System.IO.Path.GetExtension(filename);
                if(StringExtensions.IsEmpty(fileExt)) { return returnTrueIfNoExtension; }
                if(fileExt.ToLower().Is(".png")) { return true; }
                if(fileExt.ToLower().Is(".tga")) { return true; }
                return false;
            } catch(Exception e) {
                Engine.Log.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Same pattern as the transparency test, but for .xnb.
        /// </summary>
        public static bool IsFileExtensionXNB(string filename, bool returnTrueIfNoExtension = false) {
            if(StringExtensions.IsEmpty(filename)) { return false; }
            try {
                string fileExt = System.IO.Path.GetExtension(filename);
                if(StringExtensions.IsEmpty(fileExt)) { return returnTrueIfNoExtension; }
                if(fileExt.ToLower().Is(".xnb")) { return true; }
                return false;
            } catch(Exception e) {
                Engine.Log.Exception(e);
                return false;
            }
        }

        /// <summary>
        /// Lists the names GetFileExt recognises, without its 'dat' substitute case.
        /// </summary>
        public static readonly string[] SupportedExtensions = new string[] { "bmp", "tga", "jpg", "jpeg", "png", "gif" };

        /// <summary>
        /// Input for DrawSpecifyingCorners: Pos and TCs need four entries indexed like the quad's
        /// vertices 0 to 3. Colors is optional, and when it is null, Color tints all four.
        /// </summary>
        public class CornersInfo {
            public Microsoft.Xna.Framework.Vector3[] Pos;
            public Vector2[] TCs;
            public Microsoft.Xna.Framework.Color[] Colors;
            public Microsoft.Xna.Framework.Color Color;

            public CornersInfo() { }
        }

        /// <summary>
        /// Supplies the graphics device, content manager and window read by the loading and
        /// positioning code.
        /// </summary>
        private Program _program;
        private Graphics _graphics;
        private Window _window;
        /// <summary>
        /// Set from the wantAlpha or createAlphaChannel request and read only by HasAlpha.
        /// </summary>
        private bool _hasAlpha = false;
        /// <summary>
        /// Records the alpha type requested by the last load.
        /// </summary>
        private AlphaType _alphaType = AlphaType.FromFileOrFull;

        private Microsoft.Xna.Framework.Graphics.Texture2D _texture2D;

        /// <summary>
        /// Base texture coordinates; DrawPart calls change the quad's coordinates, and
        /// RestoreTexCoordinates re-applies these.
        /// </summary>
        private TexCoords _tcs = new TexCoords(true);
        private bool _tcsAreFull = true;
        /// <summary>
        /// Default normal, copied to the quad by Create.
        /// </summary>
        private Microsoft.Xna.Framework.Vector3 _normal = new Microsoft.Xna.Framework.Vector3(0, 0, -1);
        /// <summary>
        /// Null until Create runs; nearly every drawing and positioning call checks it first.
        /// </summary>
        private QuadList _quadList;

        /// <summary>
        /// Null means untinted white, as UpdateQuadListColour applies it.
        /// </summary>
        private Microsoft.Xna.Framework.Color? _color = null;

        private static readonly Microsoft.Xna.Framework.Color
            _whiteColour = new Microsoft.Xna.Framework.Color(1f, 1f, 1f, 1f);

        /// <summary>
        /// Shared across instances, capping SetAlphaForType's unsupported-type messages at five in
        /// total.
        /// </summary>
        private static byte _setAlphaForTypeErrorCount = 0;
    }
}
