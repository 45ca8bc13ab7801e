/*
 * Holds a fixed table of 222 countries, each with a name, a two-character code and a cell number
 * in one flag sheet texture. It converts between table position, name and code, and draws flag
 * cells sized to fit inside or beside buttons. Lookups scan the table and fall back from "United
 * Kingdom" and "UK" to the England row, which is filed under "GB". The flag texture is the only
 * drawing state: CreateGraphics or CreateGraphicsIfNeeded must load it before any draw call shows
 * anything, and DestroyGraphics drops it again. SetColour on that texture persists between draws,
 * so RestoreFlagTexTransparency must follow DrawFlagWithTransparency.
 */
using Engine;
using Engine.GUI;
using Microsoft.Xna.Framework;
using System;

namespace BrasaRix.Modules
{
    public class Countries
    {
        /// <summary>
        /// Number of rows in CountryInfos; the array declaration uses this size, so adding or
        /// removing a row without changing it does not compile.
        /// </summary>
        public const int NUM_COUNTRIES = 222;
        /// <summary>
        /// Country number 223 is one past the table's last valid index, 221, so it names no
        /// CountryInfos row. GetCountryNumFromCode returns it for "UK" when the GB mapping is
        /// turned off, and the flag code maps it directly to sheet cell 223.
        /// </summary>
        public const int EXTRA_UK_NUM = NUM_COUNTRIES + 1;
        public const int CODE_LEN = 2;
        public const int CODE_STRING_LEN = CODE_LEN + 1;
        /// <summary>
        /// CreateGraphicsIfNeeded compares this id with the window's current screen to decide
        /// whether the flag sheet should be loaded.
        /// </summary>
        public static readonly FourCharId CountryScreenId = new FourCharId("mCTY");
        /// <summary>
        /// Height multipliers applied to the platform's base flag width w in
        /// GetFlagSizesForDrawingOnButtons; with w = 35 on desktop the starting height is 35 * 0.8
        /// = 28.
        /// </summary>
        public const float FLAG_DRAW_RATIO_DESKTOP = 0.8f;
        public const float FLAG_DRAW_RATIO_MOBILE_PORTRAIT = 0.5f;
        public const float FLAG_DRAW_RATIO_MOBILE_LANDSCAPE = 1.0f;
        public const string DF_COUNTRY_FLAGS_PIC = "Content/Common/Misc/CountryFlags.xnb";
        /// <summary>
        /// Flag sheet texture. It is null until CreateFlagsTextureIfNeeded loads it, and it becomes
        /// null again after a failed load or DestroyGraphics; every draw method returns without
        /// drawing while it is null.
        /// </summary>
        Texture _flagsTex;

        /// <summary>
        /// Top and bottom border values, set by Setup and 0 until then.
        /// </summary>
        public float _ccBorderY1 = 0;
        public float _ccBorderY2 = 0;
        Program _program;
        Modules _modules;

        /// <summary>
        /// One table row: display name, two-character code, and the cell of the flag sheet that
        /// holds this country's flag.
        /// </summary>
        public struct CountryInfo
        {
            public string Name;
            public string Code;
            public short PicNum;
            public CountryInfo(string name, string code, short picNum)
            {
                Name = name;
                Code = code;
                PicNum = picNum;
            }
        }

        /// <summary>
        /// A row's position in this array is the country number used by every lookup and draw
        /// method. PicNum is the sheet cell that GetFlagTextureCoordinates turns into texture
        /// coordinates. The England row carries code "GB", and the Northern Ireland, Scotland and
        /// Wales rows use codes G2, G3 and G4.
        /// </summary>
        public readonly CountryInfo[] CountryInfos = new CountryInfo[NUM_COUNTRIES]
        {
                new CountryInfo("Afghanistan", "AF",  0 ),
                new CountryInfo("Albania", "AL",  1 ),
                new CountryInfo("Algeria", "DZ",  2 ),
                new CountryInfo("American Samoa", "AS",  3 ),
                new CountryInfo("Andorra", "AD",  4 ),
                new CountryInfo("Angola", "AO",  5 ),
                new CountryInfo("Anguilla", "AI",  6 ),
                new CountryInfo("Antarctica", "AQ",  7 ),
                new CountryInfo("Antigua & Barbuda", "AG",  8 ),
                new CountryInfo("Argentina", "AR",  9 ),
                new CountryInfo("Armenia", "AM",  10 ),
                new CountryInfo("Aruba", "AW",  11 ),
                new CountryInfo("Australia", "AU",  12 ),
                new CountryInfo("Austria", "AT",  13 ),
                new CountryInfo("Azerbaijan", "AZ",  14 ),
                new CountryInfo("Bahamas", "BS",  15 ),
                new CountryInfo("Bahrain", "BH",  16 ),
                new CountryInfo("Bangladesh", "BD",  17 ),
                new CountryInfo("Barbados", "BB",  18 ),
                new CountryInfo("Belarus", "BY",  19 ),
                new CountryInfo("Belgium", "BE",  20 ),
                new CountryInfo("Belize", "BZ",  21 ),
                new CountryInfo("Benin", "BJ",  22 ),
                new CountryInfo("Bermuda", "BM",  23 ),
                new CountryInfo("Bhutan", "BT",  24 ),
                new CountryInfo("Bolivia", "BO",  25 ),
                new CountryInfo("Bosnia & Herzegovina", "BA",  26 ),
                new CountryInfo("Botswana", "BW",  27 ),
                new CountryInfo("Brazil", "BR",  28 ),
                new CountryInfo("Brunei", "BN",  29 ),
                new CountryInfo("Bulgaria", "BG",  30 ),
                new CountryInfo("Burkina Faso", "BF",  31 ),
                new CountryInfo("Burundi", "BI",  32 ),
                new CountryInfo("Cambodia", "KH",  33 ),
                new CountryInfo("Cameroon", "CM",  34 ),
                new CountryInfo("Canada", "CA",  35 ),
                new CountryInfo("Cape Verde", "CV",  36 ),
                new CountryInfo("Cayman Islands", "KY",  37 ),
                new CountryInfo("Central African Republic", "CF",  38 ),
                new CountryInfo("Chad", "TD",  39 ),
                new CountryInfo("Chile", "CL",  40 ),
                new CountryInfo("China", "CN",  41 ),
                new CountryInfo("Colombia", "CO",  42 ),
                new CountryInfo("Comoros", "KM",  43 ),
                new CountryInfo("Congo", "CG",  44 ),
                new CountryInfo("Congo, The Democratic Republic of The", "CD",  45 ),
                new CountryInfo("Cook Islands", "CK",  46 ),
                new CountryInfo("Costa Rica", "CR",  47 ),
                new CountryInfo("Cote d'Ivoire", "CI",  48 ),
                new CountryInfo("Croatia", "HR",  49 ),
                new CountryInfo("Cuba", "CU",  50 ),
                new CountryInfo("Cyprus", "CY",  51 ),
                new CountryInfo("Czech Republic", "CZ",  52 ),
                new CountryInfo("Denmark", "DK",  53 ),
                new CountryInfo("Djibouti", "DJ",  54 ),
                new CountryInfo("Dominica", "DM",  55 ),
                new CountryInfo("Dominican Republic", "DO",  56 ),
                new CountryInfo("Ecuador", "EC",  57 ),
                new CountryInfo("Egypt", "EG",  58 ),
                new CountryInfo("El Salvador", "SV",  59 ),
                new CountryInfo("England", "GB",  60 ),
                new CountryInfo("Equatorial Guinea", "GQ",  61 ),
                new CountryInfo("Eritrea", "ER",  62 ),
                new CountryInfo("Estonia", "EE",  63 ),
                new CountryInfo("Ethiopia", "ET",  64 ),
                new CountryInfo("Fiji", "FJ",  65 ),
                new CountryInfo("Finland", "FI",  66 ),
                new CountryInfo("France", "FR",  67 ),
                new CountryInfo("Gabon", "GA",  68 ),
                new CountryInfo("Gambia", "GM",  69 ),
                new CountryInfo("Georgia", "GE",  70 ),
                new CountryInfo("Germany", "DE",  71 ),
                new CountryInfo("Ghana", "GH",  72 ),
                new CountryInfo("Gibraltar", "GI",  73 ),
                new CountryInfo("Greece", "GR",  74 ),
                new CountryInfo("Greenland", "GL",  75 ),
                new CountryInfo("Grenada", "GD",  76 ),
                new CountryInfo("Guadeloupe", "GP",  77 ),
                new CountryInfo("Guam", "GU",  78 ),
                new CountryInfo("Guatemala", "GT",  79 ),
                new CountryInfo("Guinea", "GN",  80 ),
                new CountryInfo("Guinea-Bissau", "GW",  81 ),
                new CountryInfo("Guyana", "GY",  82 ),
                new CountryInfo("Haiti", "HT",  83 ),
                new CountryInfo("Honduras", "HN",  84 ),
                new CountryInfo("Hong Kong", "HK",  85 ),
                new CountryInfo("Hungary", "HU",  86 ),
                new CountryInfo("Iceland", "IS",  87 ),
                new CountryInfo("India", "IN",  88 ),
                new CountryInfo("Indonesia", "ID",  89 ),
                new CountryInfo("Iran", "IR",  90 ),
                new CountryInfo("Iraq", "IQ",  91 ),
                new CountryInfo("Ireland", "IE",  92 ),
                new CountryInfo("Isle of Man", "IM",  93 ),
                new CountryInfo("Israel", "IL",  94 ),
                new CountryInfo("Italy", "IT",  95 ),
                new CountryInfo("Jamaica", "JM",  96 ),
                new CountryInfo("Japan", "JP",  97 ),
                new CountryInfo("Jordan", "JO",  98 ),
                new CountryInfo("Kazakhstan", "KZ",  99 ),
                new CountryInfo("Kenya", "KE",  100 ),
                new CountryInfo("Kiribati", "KI",  101 ),
                new CountryInfo("North Korea", "KP",  102 ),
                new CountryInfo("South Korea", "KR",  103 ),
                new CountryInfo("Kuwait", "KW",  104 ),
                new CountryInfo("Kyrgyzstan", "KG",  105 ),
                new CountryInfo("Laos", "LA",  106 ),
                new CountryInfo("Latvia", "LV",  107 ),
                new CountryInfo("Lebanon", "LB",  108 ),
                new CountryInfo("Lesotho", "LS",  109 ),
                new CountryInfo("Liberia", "LR",  110 ),
                new CountryInfo("Libya", "LY",  111 ),
                new CountryInfo("Liechtenstein", "LI",  112 ),
                new CountryInfo("Lithuania", "LT",  113 ),
                new CountryInfo("Luxembourg", "LU",  114 ),
                new CountryInfo("Macao", "MO",  115 ),
                new CountryInfo("Macedonia", "MK",  116 ),
                new CountryInfo("Madagascar", "MG",  117 ),
                new CountryInfo("Malawi", "MW",  118 ),
                new CountryInfo("Malaysia", "MY",  119 ),
                new CountryInfo("Maldives", "MV",  120 ),
                new CountryInfo("Mali", "ML",  121 ),
                new CountryInfo("Malta", "MT",  122 ),
                new CountryInfo("Marshall Islands", "MH",  123 ),
                new CountryInfo("Martinique", "MQ",  124 ),
                new CountryInfo("Mauritania", "MR",  125 ),
                new CountryInfo("Mauritius", "MU",  126 ),
                new CountryInfo("Mexico", "MX",  127 ),
                new CountryInfo("Micronesia", "FM",  128 ),
                new CountryInfo("Moldova", "MD",  129 ),
                new CountryInfo("Monaco", "MC",  130 ),
                new CountryInfo("Mongolia", "MN",  131 ),
                new CountryInfo("Montenegro", "ME",  132 ),
                new CountryInfo("Montserrat", "MS",  133 ),
                new CountryInfo("Morocco", "MA",  134 ),
                new CountryInfo("Mozambique", "MZ",  135 ),
                new CountryInfo("Myanmar", "MM",  136 ),
                new CountryInfo("Namibia", "NA",  137 ),
                new CountryInfo("Nauru", "NR",  138 ),
                new CountryInfo("Nepal", "NP",  139 ),
                new CountryInfo("Netherlands", "NL",  140 ),
                new CountryInfo("Netherlands Antilles", "AN",  141 ),
                new CountryInfo("New Caledonia", "NC",  67 ),
                new CountryInfo("New Zealand", "NZ",  143 ),
                new CountryInfo("Nicaragua", "NI",  144 ),
                new CountryInfo("Niger", "NE",  145 ),
                new CountryInfo("Nigeria", "NG",  146 ),
                new CountryInfo("Northern Ireland", "G2",  147 ),
                new CountryInfo("Norway", "NO",  148 ),
                new CountryInfo("Oman", "OM",  149 ),
                new CountryInfo("Pakistan", "PK",  150 ),
                new CountryInfo("Palau", "PW",  151 ),
                new CountryInfo("Palestineian Territory, Occupied", "PS",  152 ),
                new CountryInfo("Panama", "PA",  153 ),
                new CountryInfo("Papua New Guinea", "PG",  154 ),
                new CountryInfo("Paraguay", "PY",  155 ),
                new CountryInfo("Peru", "PE",  156 ),
                new CountryInfo("Philippines", "PH",  157 ),
                new CountryInfo("Poland", "PL",  158 ),
                new CountryInfo("Portugal", "PT",  159 ),
                new CountryInfo("Puerto Rico", "PR",  160 ),
                new CountryInfo("Qatar", "QA",  161 ),
                new CountryInfo("Reunion", "RE",  162 ),
                new CountryInfo("Romania", "RO",  163 ),
                new CountryInfo("Russian Federation", "RU",  164 ),
                new CountryInfo("Rwanda", "RW",  165 ),
                new CountryInfo("St Kitts & Nevis", "KN",  166 ),
                new CountryInfo("St Lucia", "LC",  167 ),
                new CountryInfo("St Vincent & The Grenadines", "VC",  168 ),
                new CountryInfo("Samoa", "WS",  169 ),
                new CountryInfo("San Marino", "SM",  170 ),
                new CountryInfo("Sao Tome & Principe", "ST",  171 ),
                new CountryInfo("Saudi Arabia", "SA",  172 ),
                new CountryInfo("Scotland", "G3",  173 ),
                new CountryInfo("Senegal", "SN",  174 ),
                new CountryInfo("Serbia", "RS",  175 ),
                new CountryInfo("Seychelles", "SC",  176 ),
                new CountryInfo("Sierra Leone", "SL",  177 ),
                new CountryInfo("Singapore", "SG",  178 ),
                new CountryInfo("Slovakia", "SK",  179 ),
                new CountryInfo("Slovenia", "SI",  180 ),
                new CountryInfo("Solomon Islands", "SB",  181 ),
                new CountryInfo("Somalia", "SO",  182 ),
                new CountryInfo("South Africa", "ZA",  183 ),
                new CountryInfo("Spain", "ES",  184 ),
                new CountryInfo("Sri Lanka", "LK",  185 ),
                new CountryInfo("Sudan", "SD",  186 ),
                new CountryInfo("Suriname", "SR",  187 ),
                new CountryInfo("Swaziland", "SZ",  188 ),
                new CountryInfo("Sweden", "SE",  189 ),
                new CountryInfo("Switzerland", "CH",  190 ),
                new CountryInfo("Syria", "SY",  191 ),
                new CountryInfo("Taiwan", "TW",  192 ),
                new CountryInfo("Tajikistan", "TJ",  193 ),
                new CountryInfo("Tanzania", "TZ",  194 ),
                new CountryInfo("Thailand", "TH",  195 ),
                new CountryInfo("Timor-Leste", "TL",  196 ),
                new CountryInfo("Togo", "TG",  197 ),
                new CountryInfo("Tonga", "TO",  198 ),
                new CountryInfo("Trinidad & Tobago", "TT",  199 ),
                new CountryInfo("Tunisia", "TN",  200 ),
                new CountryInfo("Turkey", "TR",  201 ),
                new CountryInfo("Turkmenistan", "TM",  202 ),
                new CountryInfo("Turks & Caicos Islands", "TC",  203 ),
                new CountryInfo("Tuvalu", "TV",  204 ),
                new CountryInfo("Uganda", "UG",  205 ),
                new CountryInfo("Ukraine", "UA",  206 ),
                new CountryInfo("United Arab Emirates", "AE",  207 ),
                new CountryInfo("United States", "US",  208 ),
                new CountryInfo("Uruguay", "UY",  209 ),
                new CountryInfo("Uzbekistan", "UZ",  210 ),
                new CountryInfo("Vanuatu", "VU",  211 ),
                new CountryInfo("Vatican City", "VA",  212 ),
                new CountryInfo("Venezuela", "VE",  213 ),
                new CountryInfo("Viet Nam", "VN",  214 ),
                new CountryInfo("Virgin Islands, British", "VG",  215 ),
                new CountryInfo("Virgin Islands, U.S.", "VI",  216 ),
                new CountryInfo("Wales", "G4",  217 ),
                new CountryInfo("Western Sahara", "EH",  218 ),
                new CountryInfo("Yemen", "YE",  219 ),
                new CountryInfo("Zambia", "ZM",  220 ),
                new CountryInfo("Zimbabwe", "ZW",  221 )
        };

        /// <summary>
        /// Defaults to true until Setup overwrites it.
        /// </summary>
        public bool _ccDestroyTexWhenDone = true;

        public Countries(Program program, Modules modules)
        {
            _program = program;
            _modules = modules;
        }

        /// <summary>
        /// Overwrites all three settings on each call; the border values fall back to 0 when they
        /// are left out.
        /// </summary>
        public void Setup(bool destroyTexWhenLeavingCountryScreen, float borderYTop = 0, float borderYBottom = 0)
        {
            _ccDestroyTexWhenDone = destroyTexWhenLeavingCountryScreen;
            _ccBorderY1 = borderYTop;
            _ccBorderY2 = borderYBottom;
        }

        public string GetFlagsFilename()
        {
            return DF_COUNTRY_FLAGS_PIC;
        }

        /// <summary>
        /// Returns true whenever nothing has to be loaded, so a false result always means a flag
        /// sheet load was attempted and failed.
        /// </summary>
        public bool CreateGraphicsIfNeeded(MWin mwinp)
        {
            if (!CountryScreenId.IsSet())
            {
                // countries screens are optional
                return true;
            }
            // Loading happens only when a window exists, its screen system is on and the country
            // screen is the one showing; every other case is a successful no-op.
            if (mwinp == null || !mwinp.GetScreens().AreOn() || mwinp.GetCurrentScreen() != CountryScreenId)
            {
                // only create if needed
                return true;
            }
            return CreateGraphics();
        }
        /// <summary>
        /// Discards the wasCreated flag and reports only whether a usable flag texture exists
        /// afterwards.
        /// </summary>
        public bool CreateGraphics()
        {
            bool wasCreated;
            if (!CreateFlagsTextureIfNeeded(out wasCreated)) { return false; }
            return true;
        }
        /// <summary>
        /// wasCreated is true only when this call actually loaded the file; an already valid
        /// texture gives true with wasCreated false, and any failure leaves _flagsTex null and
        /// returns false.
        /// </summary>
        public bool CreateFlagsTextureIfNeeded(out bool wasCreated)
        {
            // A texture that is already loaded is reused as it is, so repeated calls are cheap.
            if (_flagsTex != null && _flagsTex.IsOk())
            {
                wasCreated = false;
                return true;
            }
            if (GetFlagsFilename().IsEmpty())
            {
                Log.ErrorInternalError();
                _flagsTex = null;
                wasCreated = false;
                return false;
            }
            // A Texture object that exists but is not valid is kept and loaded again instead of
            // being replaced.
            if (_flagsTex == null)
            {
                _flagsTex = new Texture(_program, "CountryFlags");
            }
            // On a failed load the object is dropped, so the next call starts over with a new
            // Texture.
            if (!_flagsTex.Load(GetFlagsFilename(), true))
            {
                _flagsTex = null;
                wasCreated = false;
                return false;
            }
            wasCreated = true;
            return true;
        }
        /// <summary>
        /// Only drops the reference. Afterwards every draw call is skipped and GetFlagsTexture
        /// returns null until the texture is created again.
        /// </summary>
        public void DestroyGraphics()
        {
            _flagsTex = null;
        }

        /// <summary>
        /// Passes true for use_GBFor_UK, so a "UK" code resolves to the England row. The result is
        /// therefore always a valid index from 0 to 221, or -1 after logging.
        /// </summary>
        public int GetLocalCountryPos()
        {
            int num = GetCountryNumFromCode(_program.CurrentCountryIsoCode, true);
            if (num < 0)
            {
                Log.Error("Could not get local country pos");
                return -1;
            }
            return num;
        }
        /// <summary>
        /// Falls back to "(Unknown Country)" when the current code has no matching row.
        /// </summary>
        public string GetLocalCountryName()
        {
            int num = GetLocalCountryPos();
            if (num < 0) { return "(Unknown Country)"; }
            return CountryInfos[num].Name;
        }
        public string GetLocalCountryCode()
        {
            int num = GetLocalCountryPos();
            if (num < 0) { return "??"; }
            return CountryInfos[num].Code;
        }
        public int GetNumCountryInfos()
        {
            return NUM_COUNTRIES;
        }
        /// <summary>
        /// The unnamed Button parameter is never read. Any number outside 0..221, including
        /// EXTRA_UK_NUM, gives "(Unknown Country)".
        /// </summary>
        public string GetCountryName(int num, Button _ = null)
        {
            if (num < 0 || num >= NUM_COUNTRIES) { return "(Unknown Country)"; }
            return CountryInfos[num].Name;
        }
        public string GetCountryCode(int num)
        {
            if (num < 0 || num >= NUM_COUNTRIES) { return "??"; }
            return CountryInfos[num].Code;
        }
        /// <summary>
        /// Returns the code of the first row whose name matches, "??" for null, empty or unknown
        /// names, and "GB" for "United Kingdom" through the England row.
        /// </summary>
        public string GetCountryCodeFromName(string name)
        {
            if (name == null || name.IsEmpty())
            {
                Log.ErrorBadParameters();
                return "??";
            }
            // A linear scan over all 222 rows that stops at the first match. The alias test after
            // the loop runs only when no row matches, so a real row always wins over the fallback.
            for (int n = 0; n < NUM_COUNTRIES; ++n)
            {
                if (CountryInfos[n].Name.Is(name))
                {
                    return CountryInfos[n].Code;
                }
            }
            // The recursion ends after one step because "England" is found in the table.
            if (name.Is("United Kingdom"))
            {
                return GetCountryCodeFromName("England");
            }
            Log.NoteBad("Name [" + name + " not found.");
            return "??";
        }
        /// <summary>
        /// Mirror of GetCountryCodeFromName: "UK" is retried as "GB" and yields "England"; unknown
        /// or empty codes give "(Unknown Country)".
        /// </summary>
        public string GetCountryNameFromCode(string code)
        {
            if (code == null || code.IsEmpty())
            {
                Log.ErrorBadParameters();
                return "(Unknown Country)";
            }
            for (int n = 0; n < NUM_COUNTRIES; ++n)
            {
                if (CountryInfos[n].Code.Is(code))
                {
                    return CountryInfos[n].Name;
                }
            }
            if (code.Is("UK"))
            {
                return GetCountryNameFromCode("GB");
            }
            Log.NoteBad("Code [" + code + "] not found.");
            return "(Unknown Country)";
        }
        public int GetCountryNumFromName(string name)
        {
            if (name == null || name.IsEmpty())
            {
                Log.ErrorBadParameters();
                return -1;
            }
            for (int n = 0; n < NUM_COUNTRIES; ++n)
            {
                if (name.Is(CountryInfos[n].Name))
                {
                    return n;
                }
            }
            if (name.Is("United Kingdom"))
            {
                return GetCountryNumFromName("England");
            }
            Log.NoteBad("Name [" + name + " not found.");
            return -1;
        }
        /// <summary>
        /// Returns the row index for a code, or -1. Example: "GB" gives 60. "UK" also gives 60 when
        /// use_GBFor_UK is true, and 223 (EXTRA_UK_NUM) when it is false.
        /// </summary>
        public int GetCountryNumFromCode(string code, bool use_GBFor_UK = true)
        {
            if (code == null || code.IsEmpty())
            {
                Log.ErrorBadParameters();
                return -1;
            }
            for (int n = 0; n < NUM_COUNTRIES; ++n)
            {
                if (CountryInfos[n].Code.Is(code))
                {
                    return n;
                }
            }
            if (code.Is("UK"))
            {
                if (use_GBFor_UK)
                {
                    return GetCountryNumFromCode("GB");
                }
                else
                {
                    // 223 is not a valid CountryInfos index. Only the flag drawing path accepts
                    // it; GetCountryName and GetCountryCode return their unknown placeholders for
                    // it.
                    return EXTRA_UK_NUM;
                }
            }
            Log.NoteBad("Code [" + code + " not found.");
            return -1;
        }

        /// <summary>
        /// Draws the flag for country number cnum into dim. Nothing is drawn when the texture is
        /// missing or not loaded, or when cnum has no sheet cell.
        /// </summary>
        public void DrawFlag(int cnum, in Dimension dim)
        {
            if (_flagsTex == null || !_flagsTex.IsOk()) { return; }
            // This range still lets 222 through, but GetFlagTextureCoordinates returns false for
            // it, so 222 draws nothing.
            if (cnum < 0 || cnum > EXTRA_UK_NUM) { return; }
            if (!GetFlagTextureCoordinates(cnum, out TexCoords tcs)) { return; }
            _flagsTex.SetPosition(dim);
            _flagsTex.DrawPart(tcs);
        }
        public void DrawFlag(int cnum, float x, float y, float w, float h)
        {
            if (_flagsTex == null || !_flagsTex.IsOk()) { return; }
            if (cnum < 0 || cnum > EXTRA_UK_NUM) { return; }
            if (!GetFlagTextureCoordinates(cnum, out TexCoords tcs)) { return; }
            _flagsTex.SetPosition(x, y, w, h);
            _flagsTex.DrawPart(tcs);
        }
        /// <summary>
        /// The alpha set here stays on the shared texture after drawing, so every later flag draw
        /// uses it until RestoreFlagTexTransparency resets it to 1.
        /// </summary>
        public void DrawFlagWithTransparency(int cnum, in Dimension dim, float transparency)
        {
            if (_flagsTex == null) { return; }
            _flagsTex.SetColour(1, 1, 1, transparency);
            DrawFlag(cnum, dim);
        }
        /// <summary>
        /// Puts the texture colour back to opaque white; call it after DrawFlagWithTransparency.
        /// </summary>
        public void RestoreFlagTexTransparency()
        {
            if (_flagsTex == null) { return; }
            _flagsTex.SetColour(1, 1, 1, 1);
        }
        
        /// <summary>
        /// The five button helpers share one sizing call and differ only in where the flag's left
        /// edge goes. Here it is XCenter minus half the flag width; the vertical centre is always
        /// YCenter minus half the flag height.
        /// </summary>
        public void DrawFlagInTheCenterOfButton(int cnum, in Dimension buttonDim, bool fillMaxSize)
        {
            if (cnum < 0) { return; }
            GetFlagSizesForDrawingOnButtons(buttonDim.Size, fillMaxSize, out Size flagSize, out _);
            Dimension flagDim = new Dimension(buttonDim.XCenter - flagSize.HalfWidth, buttonDim.YCenter - flagSize.HalfHeight, flagSize);
            DrawFlag(cnum, flagDim);
        }
        /// <summary>
        /// Left edge goes xMargin inside the button's left edge X.
        /// </summary>
        public void DrawFlagOnLeftSideOfButton(int cnum, in Dimension buttonDim, bool fillMaxSize)
        {
            if (cnum < 0) { return; }
            GetFlagSizesForDrawingOnButtons(buttonDim.Size, fillMaxSize, out Size flagSize, out float xMargin);
            Dimension flagDim = new Dimension(buttonDim.X + xMargin, buttonDim.YCenter - flagSize.HalfHeight, flagSize);
            DrawFlag(cnum, flagDim);
        }
        /// <summary>
        /// Flag sits outside the button to the left: its right edge ends xMargin before X, so the
        /// left edge is X - xMargin - W.
        /// </summary>
        public void DrawFlagOnOutsideLeftOfButton(int cnum, in Dimension buttonDim, bool fillMaxSize)
        {
            if (cnum < 0) { return; }
            GetFlagSizesForDrawingOnButtons(buttonDim.Size, fillMaxSize, out Size flagSize, out float xMargin);
            Dimension flagDim = new Dimension(buttonDim.X - xMargin - flagSize.W, buttonDim.YCenter - flagSize.HalfHeight, flagSize);
            DrawFlag(cnum, flagDim);
        }
        /// <summary>
        /// Right edge ends xMargin plus extraDistanceFromRightSide inside the button's right edge
        /// X2.
        /// </summary>
        public void DrawFlagOnRightSideOfButton(int cnum, in Dimension buttonDim, bool fillMaxSize, float extraDistanceFromRightSide = 0)
        {
            if (cnum < 0) { return; }
            GetFlagSizesForDrawingOnButtons(buttonDim.Size, fillMaxSize, out Size flagSize, out float xMargin);
            Dimension flagDim = new Dimension(buttonDim.X2 - flagSize.W - xMargin - extraDistanceFromRightSide, buttonDim.YCenter - flagSize.HalfHeight, flagSize);
            DrawFlag(cnum, flagDim);
        }
        /// <summary>
        /// Flag sits outside to the right, starting xMargin past X2.
        /// </summary>
        public void DrawFlagOnOutsideRightOfButton(int cnum, in Dimension buttonDim, bool fillMaxSize)
        {
            if (cnum < 0) { return; }
            GetFlagSizesForDrawingOnButtons(buttonDim.Size, fillMaxSize, out Size flagSize, out float xMargin);
            Dimension flagDim = new Dimension(buttonDim.X2 + xMargin, buttonDim.YCenter - flagSize.HalfHeight, flagSize);
            DrawFlag(cnum, flagDim);
        }
        /// <summary>
        /// Works out a flag size and horizontal margin for a button of size maxSize. It starts from
        /// a base width w chosen by platform, keeps the width-to-height ratio, and shrinks to fit
        /// the button width minus both margins. Desktop example with _xWidescreenRatio 1 and a
        /// 100x20 button: w = 35 and xMargin = 5 give 35x28; the usable width is 90; the height 28
        /// &gt; 20 scales by 20/28 to 25x20.
        /// </summary>
        public void GetFlagSizesForDrawingOnButtons(Size maxSize, bool fillMaxSize, out Size size, out float xMargin)
        {
            float w;
            try
            {
                // Phones use w = 60 and other mobile devices w = 40, whatever the orientation;
                // desktop uses 35. The margin is 5 in every case.
                if (Platform.IsMobile())
                {
                    if (Platform.IsPhone())
                    {
                        if (_program.IsOrientationPortraitOrPortraitUpsideDown())
                        {
                            w = 60;
                            xMargin = 5;
                        }
                        else
                        {
                            w = 60;
                            xMargin = 5;
                        }
                    }
                    else
                    {
                        if (_program.IsOrientationPortraitOrPortraitUpsideDown())
                        {
                            w = 40;
                            xMargin = 5;
                        }
                        else
                        {
                            w = 40;
                            xMargin = 5;
                        }
                    }
                }
                else
                {
                    w = 35;
                    xMargin = 5;
                }
            }
            catch (Exception e)
            {
                // Should not happen, but just in case (what if Portrait/Landscape is accessed before assets are loaded for example).
                // In this case the graphics will not display correctly, but at least the it won't crash.
                Log.Exception(e);
                // Smaller fallback width and margin, used only when an exception is thrown while
                // the platform values are chosen.
                w = 20;
                xMargin = 2;
            }
            // The width is w times the window's widescreen ratio, and the height is w times the
            // ratio for the platform and orientation. Example: a phone in portrait gives 60 *
            // ratio wide and 60 * 0.5 = 30 high.
            if (Platform.IsDesktop())
            {
                size = new Size(w * _program._window._xWidescreenRatio, w * FLAG_DRAW_RATIO_DESKTOP);
            }
            else
            {
                if (_program.IsOrientationPortraitOrPortraitUpsideDown())
                {
                    size = new Size(w * _program._window._xWidescreenRatio, w * FLAG_DRAW_RATIO_MOBILE_PORTRAIT);
                }
                else
                {
                    size = new Size(w * _program._window._xWidescreenRatio, w * FLAG_DRAW_RATIO_MOBILE_LANDSCAPE);
                }
            }

            // Space is reserved for xMargin on both sides, so a 100-wide button leaves 90 for the
            // flag.
            maxSize.W -= xMargin * 2;

            // When the button has no positive width or height left, the shrink step is skipped and
            // the starting size stays.
            if (maxSize.W > 0 && maxSize.H > 0)
            {
                // Shrink until it fits

                for (int n = 0; n < 2; ++n)
                {
                    // Each step scales width and height together, so the aspect ratio is kept. The
                    // check is run twice, in width-then-height order.
                    if (size.W > maxSize.W)
                    {
                        float ratio = maxSize.W / size.W;
                        size.W *= ratio;
                        size.H *= ratio;
                    }
                    if (size.H > maxSize.H)
                    {
                        float ratio = maxSize.H / size.H;
                        size.W *= ratio;
                        size.H *= ratio;
                    }
                }
            }
            // Instead of only shrinking, scales the flag up or down until it touches the limit on
            // one axis. In the 90x20 example the width fit gives 90x72, which is too tall, so the
            // height fit of 25x20 is used.
            if (fillMaxSize)
            {
                float eps = 0.001f;
                float xRatio = maxSize.W / size.W;
                float yRatio = maxSize.H / size.H;
                Size xSize = new Size(size.W * xRatio, size.H * xRatio);
                Size ySize = new Size(size.W * yRatio, size.H * yRatio);
                // eps absorbs float rounding, so a size that lands exactly on the limit still
                // passes.
                if (xSize.W <= maxSize.W + eps && xSize.H <= maxSize.H + eps)
                {
                    size = xSize; return;
                }
                if (ySize.W <= maxSize.W + eps && ySize.H <= maxSize.H + eps)
                {
                    size = ySize; return;
                }
                // The size is left as it was after shrinking, and only the error is logged.
                Log.Error("Could not fill to max size."); return;
            }
        }

        /// <summary>
        /// Maps a country number to one cell of a 16x16 flag sheet, each cell being 1/16 of the
        /// texture on each axis. Example: PicNum 37 gives row 2 and column 5, so u runs 0.3125 to
        /// 0.375 and v 0.125 to 0.1875. Returns false with zeroed coordinates for a negative
        /// number, for 222, and for anything above 223.
        /// </summary>
        public bool GetFlagTextureCoordinates(int cnum, out TexCoords tcs)
        {
            tcs = new TexCoords();
            if (cnum < 0)
            {
                return false;
            }
            int index;
            if (cnum < NUM_COUNTRIES)
            {
                index = CountryInfos[cnum].PicNum;
            }
            else if (cnum == EXTRA_UK_NUM)
            {
                // The extra UK number is used directly as the cell, so 223 lands at row 13, column
                // 15: u from 0.9375 to 1.0, v from 0.8125 to 0.875.
                index = EXTRA_UK_NUM;
            }
            else
            {
                return false;
            }

            // Row-major layout: the row is index / 16 and the column is the remainder.
            int yi = index / 16;
            int xi = index - yi * 16;
            // A 16x16 grid holds cells 0 to 255; a larger index would put the row out of range,
            // and this check rejects it.
            if (xi < 0 || xi >= 16 || yi < 0 || yi >= 16) { return false; }

            float x1 = 1.0f / 16 * xi;
            float y1 = 1.0f / 16 * yi;
            float x2 = x1 + 1.0f / 16;
            float y2 = y1 + 1.0f / 16;

            tcs.TU1 = x1;
            tcs.TV1 = y1;
            tcs.TU2 = x2;
            tcs.TV2 = y2;
            return true;
        }

        /// <summary>
        /// Returns the loaded sheet, or null with a different log message when the texture was
        /// never created and when it exists but is not loaded.
        /// </summary>
        public Texture GetFlagsTexture()
        {
            if (_flagsTex == null)
            {
                Log.ErrorDoesNotExist();
                return null;
            }
            if (!_flagsTex.IsOk())
            {
                Log.ErrorNotSetup();
                return null;
            }
            return _flagsTex;
        }
    }
}
