/*
 * Nested types for the editor: Line holds one row's text and optional colour, and Selection holds
 * an inclusive range of line indices.
 */
#nullable enable annotations
namespace Engine.GUI;

public partial class Editor : Button
{
    private class Line
    {
        public TextContainer? Text;
        /// <summary>
        /// When not null, RenderText draws the row in this colour, ahead of the selection
        /// highlight.
        /// </summary>
        public ColourRGBA? Colour;
    }

    public class Selection
    {
        public int FirstLine;
        public int LastLine;

        public Selection()
        {

        }

        public Selection( int firstLine, int lastLine )
        {
            this.FirstLine = firstLine;
            this.LastLine = lastLine;
        }

        /// <summary>
        /// Selects one line, as a fresh click does.
        /// </summary>
        public Selection( int firstAndLastLine )
        {
            this.FirstLine = firstAndLastLine;
            this.LastLine = firstAndLastLine;
        }
    }
}
