/*
 * Defines fixed colours that the rest of the code reads as shared static fields. Each one is built
 * by C from three 0..255 byte channels, which ColourConverters.FromRGBBytes turns into a
 * ColourRGB. The fields are initialised in declaration order when the class is first used, and C
 * keeps no state, so the order does not matter.
 */
namespace Engine
{
	/// <summary>
	/// Named colours. The plain names are the usual web colours, the two-word names follow the
	/// common colour-naming lists, and the lettered ones (GreenA, BlueD3, White1..) are the game's
	/// own palette.
	/// </summary>
	public static class Colour
	{
		/// <summary>
		/// ColourRGB is a mutable struct, so a mutating call such as Colour.White.SetBlack() acts
		/// on a copy of the readonly field and leaves White unchanged. Copying it into a local and
		/// changing that also leaves the shared value alone.
		/// </summary>
		public static readonly ColourRGB White = C(255, 255, 255);
		public static readonly ColourRGB Black = C(0, 0, 0);
		public static readonly ColourRGB Red = C(255, 0, 0);
		/// <summary>
		/// Green follows the web value, 128 of 255, which is about half intensity; no
		/// full-intensity green is defined here.
		/// </summary>
		public static readonly ColourRGB Green = C(0, 128, 0);
		public static readonly ColourRGB Blue = C(0, 0, 255);
		public static readonly ColourRGB Gray = C(128, 128, 128);
		public static readonly ColourRGB DimGray = C(105, 105, 105);
		/// <summary>
		/// DarkGray (169) is lighter than Gray (128) and DimGray (105), as in the web list, so
		/// these names do not order the shades.
		/// </summary>
		public static readonly ColourRGB DarkGray = C(169, 169, 169);
		public static readonly ColourRGB DarkRed = C(139, 0, 0);
		public static readonly ColourRGB DarkGreen = C(0, 100, 0);
		public static readonly ColourRGB ForestGreen = C(34, 139, 34);
		public static readonly ColourRGB IndianRed = C(205, 92, 92);
		public static readonly ColourRGB SlateGray = C(112, 128, 144);
		public static readonly ColourRGB LightGoldenrodYellow = C(250, 250, 210);
		public static readonly ColourRGB Beige = C(245, 245, 220);

		public static readonly ColourRGB SelectiveYellow = C(255, 186, 0);
		public static readonly ColourRGB Pelorous = C(62, 171, 191);
		public static readonly ColourRGB MexicanRed = C(167, 37, 37);
		public static readonly ColourRGB FernGreen = C(79, 121, 66);
		public static readonly ColourRGB BlizzardBlue = C(163, 227, 237);
		public static readonly ColourRGB AstronautBlue = C(1, 62, 98);
		public static readonly ColourRGB Wafer = C(222, 203, 198);
		public static readonly ColourRGB MilanoRed = C(184, 17, 4);
		public static readonly ColourRGB MarigoldYellow = C(251, 232, 112);
		public static readonly ColourRGB JudgeGray = C(84, 67, 46);
		public static readonly ColourRGB DonkeyBrown = C(166, 146, 121);
		public static readonly ColourRGB BrickRed = C(198, 45, 66);

		/// <summary>
		/// White1 to White4 step down by 12 or 13 per level: 242, 230, 217, 204.
		/// </summary>
		public static readonly ColourRGB White1 = C(242, 242, 242);
		public static readonly ColourRGB White2 = C(230, 230, 230);
		public static readonly ColourRGB White3 = C(217, 217, 217);
		public static readonly ColourRGB White4 = C(204, 204, 204);
		public static readonly ColourRGB Gray1 = C(200, 200, 200);
		public static readonly ColourRGB Gray2 = C(170, 170, 170);
		/// <summary>
		/// Gray4 at 48 is far darker than Gray1 (200) and Gray2 (170), so the digit does not scale
		/// evenly across the Gray names.
		/// </summary>
		public static readonly ColourRGB Gray4 = C(48, 48, 48);
		public static readonly ColourRGB GreenA = C(60, 179, 75);
		public static readonly ColourRGB GreenA1 = C(76, 175, 80);
		public static readonly ColourRGB GreenC1 = C(120, 200, 80);
		public static readonly ColourRGB RedA = C(220, 50, 47);
		public static readonly ColourRGB WineA = C(128, 24, 48);
		public static readonly ColourRGB WineA1 = C(150, 40, 64);
		public static readonly ColourRGB YellowA = C(250, 210, 40);
		public static readonly ColourRGB YellowA1 = C(255, 225, 90);
		public static readonly ColourRGB YellowB = C(212, 175, 55);
		public static readonly ColourRGB BrownB = C(176, 110, 60);
		public static readonly ColourRGB BlueA = C(40, 110, 220);
		public static readonly ColourRGB BlueD3 = C(40, 60, 100);
		public static readonly ColourRGB BlueD4 = C(25, 40, 70);
		public static readonly ColourRGB CobaltB1 = C(60, 110, 200);
		public static readonly ColourRGB PurpleC1 = C(180, 120, 220);

		/// <summary>
		/// Takes bytes so the tables above can use the usual 0..255 notation.
		/// </summary>
		private static ColourRGB C(byte r, byte g, byte b) { return ColourConverters.FromRGBBytes(r, g, b); }
	}
}
