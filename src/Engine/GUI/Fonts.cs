/*
 * Keeps a registry of GUI fonts: one standard font slot, addressed as font number -1, and an
 * indexed list of user fonts. Each entry holds an id, font details or a flag to borrow the
 * program's main font, and a list of named scale-and-colour styles. Registering and creating are
 * separate steps: the Add methods only record specs, and CreateFonts (or CreateGraphics) turns
 * each recorded spec into graphics through LoadFont. The getters return a font only once it is
 * loaded. DestroyGraphics drops graphics but keeps the specs so fonts can be created again, while
 * the Remove methods drop specs, styles and graphics together.
 */
#nullable enable annotations
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Engine.GUI
{
    public class Fonts {
        // STD
        private Program           _program;               // program
        private MWin              _mwin;                  // owner
        /// <summary>
        /// Set by CreateFonts and cleared by DestroyGraphics and DestroyFonts; true only when every
        /// user font had an id and loaded on the last CreateFonts, whatever happened to the
        /// standard font.
        /// </summary>
        private bool              _fontsLoaded;           // sanity check to see if the fonts are ready to be used
        /// <summary>
        /// A font's index in this list is the font number used by AddFontStyleToFont, GetFont and
        /// GetUserFont; removing an entry shifts every later font down by one number.
        /// </summary>
        private List<MWinFontC>   _userFonts;             // our lovely fonts lists
        /// <summary>
        /// Always present; it counts as set up only once it has a fontId, which AddFont gives it
        /// under a fixed name when called with a null id.
        /// </summary>
        private MWinFontC         _stdFont;               // standard font

        //----------------------------------------------
        public int GetNumUserFonts() {
            return _userFonts.Count;
        }

        //----------------------------------------------
        public Fonts(Program program, MWin mwin) {
            _program      = program;
            _mwin         = mwin;
            _userFonts    = new List<MWinFontC>();
            _stdFont      = new MWinFontC();
        }


        //==============================================================================
        // the fun fonts (use the 'add' to add a font to the user fonts list)
        // then use the styles lists for each font to then add the styles you'll choose to
        // see when you want to type out something in your game/app!
        //
        /// <summary>
        /// New font style for font
        /// </summary>
        /// <param name="fontNum">Font num. -1 = standard</param>
        /// <param name="styleId">Style Id. </param>
        /// <param name="sx">Scale X</param>
        /// <param name="sy">Scale Y</param>
        /// <param name="r">Red. 0 - 1</param>
        /// <param name="g">Green. 0 - 1</param>
        /// <param name="b">Blue. 0 - 1</param>
        /// <param name="a">Alpha. 0 - 1</param>
        /// <returns></returns>
        public int AddFontStyleToFont(int fontNum, string styleId, float sx, float sy, float r, float g, float b, float a)
        {
            MWinFontC    f;

            // Font number -1 selects the standard font slot and 0 to count-1 select user fonts;
            // any other number is rejected with -1.
            if (fontNum == -1) f = _stdFont;
            else if (fontNum >= 0 && fontNum < GetNumUserFonts()) f = _userFonts[fontNum];
            else {
                Log.Error("Bad font num : " + fontNum + "(" + GetNumUserFonts() + ")");
                return(-1);
            }

            // A style id and two positive scales are required; the colour values are not checked
            // here.
            if (styleId.IsEmpty() || sx <= 0f || sy <= 0f) {
                Log.Error(Log.StandardError.BadParameters);
                return(-1);
            }

            MWinFontStyle  fs = new MWinFontStyle();

            fs.styleId    = styleId;
            fs.size       = new( sx , sy );
            fs.colour.SetFrom( r, g, b, a );

            // There is no duplicate check on styleId: adding the same id twice keeps both entries,
            // and GetFontsFontStyle only ever finds the first. The result is the new style's
            // index, e.g. 0 for the first style on a font.
            f.styles.Add( fs );
            return( f.styles.Count-1 );
        }

        //----------------------------------------------
        public MWinFontStyle? GetFontsFontStyle(int fontNum, string? styleId) {
            MWinFontC f;

            if (fontNum == -1) f = _stdFont;
            else if (fontNum >= 0 && fontNum < GetNumUserFonts()) f = _userFonts[fontNum];
            else {
                Log.Error("Bad font num : " + fontNum + "(" + GetNumUserFonts() + ")");
                return(null);
            }

            if (styleId.IsEmpty()) {
                Log.Error(Log.StandardError.BadParameters);
                return(null);
            }

            for (int n = 0; n < f.styles.Count; n++) {
                if (f.styles [n].styleId.Equals( styleId ) ) {
                    return( f.styles [n] );
                }
            }

            Log.Error("Font style '" + styleId + "' not found in font " + fontNum + ".");
            return(null);
        }

        //==============================================================================
        // load in some fun new fonts for your game!
        //
        public int AddFont(string? id, Font.Details fontDetails, bool useProgramMainFont) {
            // A null id means the standard font, while an empty non-null id is refused. Exactly
            // one of fontDetails and useProgramMainFont must be supplied, which the next two tests
            // check.
            if (id != null && id.Length == 0) {
                Log.Error("Empty id");
                return(-2);
            }
            if (useProgramMainFont && fontDetails != null) {
                Log.ErrorBadParameters();
                return(-2);
            }
            if (!useProgramMainFont && fontDetails == null) {
                Log.ErrorBadParameters();
                return(-2);
            }

            // i stays -1 for the standard font; for a user font it becomes the slot to fill.
            int          i            = -1;
            MWinFontC    f            = null;

            if (id != null) {
                // Ids must be unique among user fonts, compared with Equals, so adding the same id
                // again fails with -2 before any slot is chosen.
                for (int n = 0; n < GetNumUserFonts(); n++) {
                    if (id.Equals( _userFonts[n].fontId ) ) {
                        Log.Error("Font already created: " + id);
                        return( -2 );
                    }
                }
                // Reuses the first slot whose id is empty, and setting n to the count ends the
                // loop. With no empty slot, i becomes the count and the next block appends a new
                // entry, e.g. with user fonts 'a' and 'b', adding 'c' gives i = 2.
                for (int n = 0; n < GetNumUserFonts(); n++) {
                    if (_userFonts[n].fontId.IsEmpty()) {
                        i = n;
                        n = GetNumUserFonts();
                    }
                }
                if (i < 0) {
                    i = GetNumUserFonts();
                }
            }

            if (i < 0) f = _stdFont;
            else if (i < GetNumUserFonts()) f = _userFonts [i];
            else {
                f = new MWinFontC();
                _userFonts.Add( f );
            }

            // A loaded font cannot be overwritten; for the standard font, RemoveStandardFont or
            // DestroyGraphics must run before it can be added again.
            if (f.isLoaded) {
                Log.Error("Font is already loaded");
                return( -2 );
            }
            if (useProgramMainFont) {
                f.useProgramMainFont = true;
            } else {
                f.useProgramMainFont = false;
                f.fontDetails.SetFrom( fontDetails );
            }
            if (id != null) {
                f.fontId = id;
            } else {
                // The standard font gets a fixed id so that the empty-id checks in CreateFonts and
                // LoadFont treat it as set up.
                f.fontId = "MWIN_STANDARD_FONT";
            }

            // User fonts return their slot index and the standard font returns 1, so any
            // non-negative result means success and -2 means failure.
            if (id != null) return( i );
            else return( 1 );
        }

        //-------------------------
        public bool AddStandardFont(Font.Details fontDetails) {
            if (AddFont(null, fontDetails, false) < 0) return(false);
            return(true);
        }

        //-------------------------
        public bool AddStandardFontUsingProgramMainFont() {
            if (AddFont(null, null, true) < 0) return(false);
            return(true);
        }

        //-------------------------
        public int AddUserFont(string? id, Font.Details fontDetails) {
            if (String.IsNullOrEmpty( id )) {
                Log.Error("No id specified");
                return( -2 );
            }
            return( AddFont(id, fontDetails, false) );
        }

        //-------------------------
        public int AddUserFontUsingProgramMainFont(string? id) {
            if (String.IsNullOrEmpty( id )) {
                Log.Error("No id specified");
                return( -2 );
            }
            return( AddFont(id, null, true) );
        }

        //-------------------------
        public bool RemoveFont(string? id) {
            int        fontNum = -1;
            MWinFontC  f;

            // A null id selects the standard font (number -1); a non-null id must name an existing
            // user font.
            if (id != null) {
                for (int n = 0; n < GetNumUserFonts(); n++) {
                    if (id.Is(_userFonts[n].fontId)) {
                        fontNum = n;
                        n       = GetNumUserFonts();
                    }
                }
                if (fontNum < 0) {
                    Log.Error("Font " + id + " does not exist");
                    return( false );
                }
            }

            if (fontNum == -1) f = _stdFont;
            else if (fontNum >= 0 && fontNum < GetNumUserFonts()) f = _userFonts [fontNum];
            else {
                Log.Error("Bad font num " + fontNum + " (" + GetNumUserFonts() + ")");
                return( false );
            }

            // Refuses a slot that is marked loaded but has no id.
            if (String.IsNullOrEmpty( f.fontId ) && f.isLoaded) {
                Log.Error("Font does not exist");
                return( false );
            }

            // font needs to be destroyed
            if (f.font != null) {
                f.font.DestroyGraphics();
                f.font = null;
            }
            if (f.isLoaded) {
                f.fontDetails = new Font.Details("");
                f.isLoaded    = false;
            }

            // Destroy also clears the id and all styles, so a removed standard slot reports as not
            // set up until AddFont is called again.
            f.Destroy();

            // Only user fonts leave the list; the standard slot object stays and is reused.
            // Removing an entry shifts later user font numbers down by one.
            if (id != null && fontNum >= 0 && fontNum < _userFonts.Count) {
                _userFonts.RemoveAt( fontNum );
            }

            return( true );
        }

        //--------------
        public bool RemoveStandardFont() {
            return( RemoveFont(null) );
        }

        //-------------------------
        public bool RemoveUserFont(string? id) {
            if (String.IsNullOrEmpty( id )) {
                Log.Error("No id specified");
                return( false );
            }
            return( RemoveFont(id) );
        }

        //-------------------------
        public void RemoveAllUserFonts() {
            // Walks backwards so that the RemoveAt inside RemoveFont does not shift entries still
            // to be visited.
            for (int n = GetNumUserFonts() - 1; n >= 0; n--) {
                if (!String.IsNullOrEmpty( _userFonts [n].fontId ) ) {
                    RemoveUserFont(_userFonts [n].fontId);
                }
            }
        }

        //-------------------------
        public void RemoveAllFonts() {
            RemoveStandardFont();
            RemoveAllUserFonts();
            // Clear also drops any entries with empty ids, which the loop above skips.
            _userFonts.Clear();
        }

        //==============================================================================
        // create all fonts that have been added to the fonts list so they are now available
        // for use! Without this your game/app hasn't a clue what fonts you have etc. (Do it! :D)
        //
        public bool CreateFonts() {
            bool  success = true;

            // n = -1 stands for the standard font, so one loop covers both kinds.
            for (int n = -1; n < GetNumUserFonts(); n++) {
                MWinFontC f;

                if (n == -1) f = _stdFont;
                else  f = _userFonts [n];
                // A user font with no id or a failed load marks the whole call as failed, while
                // the standard font is attempted but never affects success. Short-circuit
                // evaluation keeps LoadFont from being reached for an empty id.
                if (String.IsNullOrEmpty( f.fontId ) || !LoadFont(f) ) {
                    if (n >= 0) {
                        success = false;
                    }
                }
            }

            _fontsLoaded = success;
            return( success );
        }

        //-------------------------
        bool LoadFont(MWinFontC? f) {
            if (f == null || String.IsNullOrEmpty( f.fontId )) { Log.Error(Log.StandardError.BadParameters); return( false ); }
            // Fonts that are already loaded are left as they are, so CreateFonts can be called
            // again safely for the rest.
            if (f.isLoaded ) return( true );
            if (!f.useProgramMainFont && f.fontDetails.AssetName.IsEmpty()) {
                Log.Error("No font asset name.");
                return( false );
            }
            // A font object left over from an earlier failed CreateGraphics (font set, isLoaded
            // false) is released before a new one is made.
            if (f.font != null ) {
                Log.Warning("Font was not null.");
                f.font.DestroyGraphics();
                f.font = null;
            }

            // Entries that use the main font keep f.font null and the getters hand out the
            // program's main font instead, so only that font's graphics are ensured here.
            if (f.useProgramMainFont) {
                if (_program._mainFont == null) {
                    Log.Error("No program main font.");
                    return( false );
                }
                if (!_program._mainFont.CreateGraphicsIfNeeded()) {
                    Log.Error("Could not create program main font graphics.");
                    return( false );
                }
            } else {
                f.font = new Font(_program, f.fontDetails);

                if (!f.font.CreateGraphics() ) {
                    Log.Error("Could not create font graphics.");
                    return( false );
                }
            }

            // Set only after graphics succeed; after any failure above, isLoaded stays false and
            // the getters return null for this font.
            f.isLoaded = true;
            return( true );
        }

        //-------------------------
        public bool CreateGraphics() {
            // turns out nothing differs.
            return( CreateFonts() );
        }

        //==============================================================================
        // use this when you need to blitz the fonts but hold on to them
        // this way you do not lose their specs, so you can recreate them, actually you have to
        // recreate them. Ideal if for a warning about low memory on android of because you are
        // about to create a 3D context.
        //
        public void DestroyGraphics() {
            // Only graphics and isLoaded are reset; ids, details and styles remain, so CreateFonts
            // or CreateGraphics rebuilds the same set. The program's main font is not touched
            // here.
            for (int n = -1; n < GetNumUserFonts(); n++) {
                MWinFontC f;

                if (n == -1) f = _stdFont;
                else f = _userFonts [n];
                if (f.font != null) {
                    f.font.DestroyGraphics();
                    f.font = null;
                }
                f.isLoaded = false;
            }
            _fontsLoaded = false;
        }

        //-------------------------
        private void DestroyFonts() {
            // Runs DestroyGraphics and then releases any font objects still held; reached from the
            // finalizer.
            DestroyGraphics();
            // blitz the raw font data
            for (int n = -1; n < GetNumUserFonts(); n++) {
                MWinFontC f;

                if (n == -1) f = _stdFont;
                else f = _userFonts [n];
                if (f.font != null) {
                    f.font.DestroyGraphics();
                    f.font = null;
                }
            }
            _fontsLoaded = false;
        }

        //-------------------------
        public bool AreFontsLoaded() {
            return( _fontsLoaded );
        }

        //-------------------------
        private bool ReloadFont(string? id) {
            // Missing, empty and 'MWIN_FONT_NONE' ids all map to -2 and count as nothing to
            // reload, while 'MWIN_FONT_DEFAULT' maps to -1 and reloads the standard font.
            int        fontNum = GetFontNumFromID(id, true);

            if (fontNum < -1) { // '<' , so to skip the -2 for none!!
                return( true );
            }

            MWinFontC f;

            if (fontNum == -1) f = _stdFont;
            else f = _userFonts [fontNum];

            // Only the graphics are released; id, details and styles are kept for the reload.
            if (f.font != null) {
                f.font.DestroyGraphics();
                f.font = null;
            }
            f.isLoaded = false;

            // re-create our fonts too!
            return( LoadFont(f) );
        }

        //==============================================================================
        // System use
        //
        internal Font? GetFont(int fontNum) {
            // -1 is the standard font; numbers below -1, such as the -2 from GetFontNumFromID,
            // mean no font.
            if (fontNum == -1) {
                return( GetStandardFont() );
            }
            if (fontNum < -1) return( null );

            return( GetUserFont(fontNum) );
        }

        //-------------------------
        public Font? GetStandardFont(bool showErrorIfNotFound = true) {
            if (_stdFont.isLoaded ) {
                // A slot that uses the main font stores no font of its own, so the program's main
                // font is returned.
                if (_stdFont.useProgramMainFont) {
                    return( _program._mainFont );
                }
                return( _stdFont.font );
            }
            if (showErrorIfNotFound) {
                Log.Error("No standard font is loaded.");
            }
            return( null );
        }

        //-------------------------
        public Font? GetUserFont(string? id, bool showErrorIfDoesNotExist) {
            if (String.IsNullOrEmpty( id )) {
                Log.Error("No id specified");
                return( null );
            }
            // The first id match decides: a registered but unloaded font returns null without
            // logging, so the error below is logged only for ids that are not registered.
            for (int n = 0; n < GetNumUserFonts(); n++) {
                if (id.Equals( _userFonts [n].fontId ) ) {
                    if (_userFonts[n].isLoaded) {
                        if (_userFonts[n].useProgramMainFont) {
                            return( _program._mainFont );
                        }
                        return( _userFonts [n].font );
                    } else {
                        return( null );
                    }
                }
            }
            if (showErrorIfDoesNotExist) {
                Log.Error("Font " + id + " does not exist");
            }

            return( null );
        }

        //-------------------------
        public Font? GetUserFont(int fontNum) {
            // Out-of-range numbers, including -1, give null here; GetFont handles -1.
            if (fontNum < 0 || fontNum >= GetNumUserFonts()) {
                return( null );
            }
            if (_userFonts [fontNum].isLoaded ) {
                if (_userFonts [fontNum].useProgramMainFont) {
                    return( _program._mainFont );
                }
                return( _userFonts [fontNum].font );
            }

            return( null );
        }

        //-------------------------
        public int GetFontNumFromID(string? id, bool showErrorIfNotFound = true) {
            // Returns -1 for the standard font, 0 to count-1 for user fonts, and -2 for empty,
            // 'none' or unknown ids, e.g. 'MWIN_FONT_DEFAULT' gives -1.
            if (String.IsNullOrEmpty( id )) {
                return( -2 );
            }
            if (id.Equals("MWIN_FONT_DEFAULT")) {
                return( -1 );
            }
            if (id.Equals("MWIN_FONT_NONE")) {
                return( -2 );
            }
            for (int n = 0; n < GetNumUserFonts(); n++) {
                if (id.Is(_userFonts [n].fontId ) )
                    return( n );
            }

            if (showErrorIfNotFound) {
                Log.Error("Font " + id + " does not exist");
            }

            return( -2 );
        }

        //----------------------------------------------
        // destructor
        ~Fonts() {
            // The finalizer releases any font graphics still held when the object is collected.
            DestroyFonts();
        }

        //==============================================================================
        public struct MWinFontStyle
        {
            /// <summary>
            /// Matched by exact string equality in GetFontsFontStyle; AddFontStyleToFont does not
            /// enforce uniqueness.
            /// </summary>
            public string            styleId;   // a unique id
            public Vector2           size;      // scalings of the text itself
            public ColourRGBA        colour;    // overrides any set (default) font colours
        }

        //==============================================================================
        // Font internal class. wraps the user's font
        //
        internal class MWinFontC
        {
            public string?           fontId;             // unique id, if there is one
            public List<MWinFontStyle> styles;           // scale, colour style set
            /// <summary>
            /// An empty asset name makes LoadFont refuse this entry unless useProgramMainFont is
            /// set.
            /// </summary>
            public Font.Details      fontDetails;        // details user provided.. when string empty it means there's no font, so let's not create when called
            public Font?             font;               // the lovely font
            public bool              useProgramMainFont; // use the program's main font
            /// <summary>
            /// True only after LoadFont succeeds; cleared by DestroyGraphics, ReloadFont and
            /// Destroy.
            /// </summary>
            public bool              isLoaded;           // is the texture created properly

            //-------------------------
            public MWinFontC() {
                styles      = new List<MWinFontStyle>();
                fontDetails = new Font.Details("");
            }

            //-------------------------
            public void Destroy() {
                // Returns the entry to the state of a freshly constructed one, with graphics
                // released, the id cleared and the styles emptied.
                if (font != null) {
                    font.DestroyGraphics(); font = null;
                }
                fontId      = null;
                fontDetails = new Font.Details("");
                isLoaded    = false;
                styles.Clear();
            }
        }
    }
}
