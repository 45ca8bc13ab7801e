/*
 * Splits one loaded image into a grid of xDivisions by yDivisions tiles and draws each tile at its
 * own rectangle. The constructor sizes the per-tile arrays, and Load reads the image into one
 * shared Texture. Each SetPosition call fixes the overall rectangle and recomputes every tile's
 * rectangle and, when enabled, its texture coordinates. Draw then moves that single texture to
 * each tile in turn.
 */
using Microsoft.Xna.Framework;
using static Engine.Texture;

namespace Engine
{
    public class TextureGrid
    {
        private readonly Program _program;
        private Texture _texture;

        private int _numX;
        private int _numY;
        /// <summary>
        /// The same value is used on both axes; it is a fraction of the whole size, scaled per tile
        /// in UpdateTexturePositions.
        /// </summary>
        private Vector2 _innerGap;
        /// <summary>
        /// When false, _texCoords stays unallocated and every tile draws with the texture's current
        /// coordinates.
        /// </summary>
        private bool _spreadTCs;

        // One rectangle, the overall size, from which the textures
        // positions of the tiles will be derived.
        private Dimension? _texturePos;
        private Dimension[] _texturePositions;
        private TexCoords[] _texCoords;


        public TextureGrid(Program program, int xDivisions, int yDivisions, float innerGap = 0, bool spreadTCs = true)
        {
            _program = program;

            // Both counts must be at least 1 because UpdateTexturePositions divides by them.
            if (xDivisions < 1 || yDivisions < 1)
            {
                throw new System.Exception("Bad parameters.");
            }
            _texture = new Texture(_program);
            _numX = xDivisions;
            _numY = yDivisions;
            _innerGap = new Vector2(innerGap, innerGap);
            _spreadTCs = spreadTCs;
            _texturePositions = new Dimension[_numY * _numX];
            if (_spreadTCs)
            {
                _texCoords = new TexCoords[_numY * _numX];
            }
            // Until a SetPosition call sets this, UpdateTexturePositions does nothing.
            _texturePos = null;
        }

        public bool Load(string fileName, bool wantAlpha = false, AlphaType alphaType = AlphaType.FromFileOrFull)
        {
            if (!_texture.Load(fileName, wantAlpha, alphaType))
            {
                return false;
            }

            return true;
        }

        public void Destroy()
        {
            _texture.Destroy();
        }

        public void SetPositionToFillScreen()
        {
            _texturePos = Texture.GetPositionForSetPositionToFillScreen(_program);
            UpdateTexturePositions();
        }

        public void SetPositionPure(ref Dimension d)
        {
            _texturePos = Texture.GetPositionForSetPositionPure(_program, ref d);
            UpdateTexturePositions();
        }

        public void SetPositionPure(float x, float y, float w, float h)
        {
            _texturePos = Texture.GetPositionForSetPositionPure(_program, x, y, w, h);
            UpdateTexturePositions();
        }

        private void UpdateTexturePositions()
        {
            if (!_texturePos.HasValue)
            {
                return;
            }

            float posX = _texturePos.Value.X;
            float posY = _texturePos.Value.Y;
            float texW = _texturePos.Value.W / _numX;
            float texH = _texturePos.Value.H / _numY;

            float tcX = 0;
            float tcY = 0;
            float tcW = 1.0f / _numX;
            float tcH = 1.0f / _numY;

            float innerGapX = 0.0f;
            float innerGapY = 0.0f;

            // A single column has no inner gap, so tiles keep the full width divided by the count.
            if (_numX > 1)
            {
                if (_innerGap.X != 0)
                {
                    // For example, W=100, four columns and a gap of 0.1 give a gap of 2.5 and a
                    // tile width of (100-7.5)/4=23.125. The tiles start at 0, 25.625, 51.25 and
                    // 76.875, and the last one ends exactly at 100.
                    innerGapX = (_innerGap.X * _texturePos.Value.W) / _numX;
                    texW = (_texturePos.Value.W - (innerGapX * (_numX - 1))) / _numX;
                }
            }
            if (_numY > 1)
            {
                if (_innerGap.Y != 0)
                {
                    innerGapY = (_innerGap.Y *_texturePos.Value.H) / _numY;
                    texH = (_texturePos.Value.H - (innerGapY * (_numY - 1))) / _numY;
                }
            }

            for (int y = 0; y < _numY; ++y)
            {
                // Tiles are stored row by row, so a tile's slot is y*_numX+x.
                int index = y * _numX;
                for (int x = 0; x < _numX; ++x)
                {
                    _texturePositions[index + x].SetFrom(posX, posY, texW, texH);
                    posX += texW + innerGapX;

                    if (_spreadTCs)
                    {
                        // Coordinates are in 0..1, so each tile takes a 1/_numX by 1/_numY slice
                        // of the image.
                        _texCoords[index + x].SetFrom(tcX, tcY, tcX + tcW, tcY + tcH);
                        tcX += tcW;
                    }
                }

                // Between rows, x returns to the left edge and y steps down one tile height plus
                // the gap.
                if (y < _numY - 1)
                {
                    posX = _texturePos.Value.X;
                    posY += texH + innerGapY;
                    if (_spreadTCs)
                    {
                        tcX = 0;
                        tcY += tcH;
                    }
                }
            }
        }

        public void Draw()
        {
            if (_texture == null)
            {
                return;
            }

            for (int y = 0; y < _numY; ++y)
            {
                int index = y * _numX;
                for (int x = 0; x < _numX; ++x)
                {
                    // Every tile shares one Texture, so its position and coordinates must be reset
                    // before each Draw.
                    _texture.SetPosition(_texturePositions[index + x]);

                    if (_spreadTCs)
                    {
                        _texture.SetTexCoords(_texCoords[index + x]);
                    }

                    _texture.Draw();
                }
            }
        }

    }
}
