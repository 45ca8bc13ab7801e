/*
 * Keeps a flat vertex array with three entries per triangle, which callers fill by triangle index
 * with positions, normals, texture coordinates and colours. Render sends the array to the graphics
 * device in one DrawUserPrimitives call for each pass of the shared basic effect. Positions arrive
 * either already in world units or in the game's window units, which RatioedToPure maps through
 * the viewport. SetNumTriangles discards all vertex data, so callers set the count first and fill
 * the vertices afterwards.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Engine
{
    /// <summary>
    /// Batch of separate triangles, three vertices each, drawn in one call. The vertices carry
    /// every attribute; _type only decides whether the texture is bound when drawing.
    /// </summary>
    public class TriangleList
    {
        private Program _program;
        private Window _window;
        private Graphics _graphics;

        private Type _type;
        private Texture _texture;
        /// <summary>
        /// A short limits a list to 32767 triangles, which is 98301 vertices.
        /// </summary>
        private short _numTriangles;
        /// <summary>
        /// This is null when the list is empty or destroyed, and Render then does nothing.
        /// </summary>
        private VertexPosNormColTex[] _verts;

        public enum Type : int
        {
            Unset = 0,
            PosTex = 1,
            PosNormTex = 2,
            PosColTex = 3,
            PosCol = 4,
            PosNormColTex = 5,
            PosNormCol = 6
        }

        /// <summary>
        /// The window and graphics objects are fetched once here; RatioedToPure and Render use them
        /// later.
        /// </summary>
        public TriangleList(Program program, Type triangleListType, short numTriangles, Texture texture = null)
        {
            _program = program;
            _type = triangleListType;
            _texture = texture;
            _window = _program.GetWindow();
            _graphics = _program.GetGraphics();
            SetNumTriangles(numTriangles);
        }

        public Texture GetTexture() { return _texture; }

        public void SetTexture(Texture texture) { _texture = texture; }

        public short GetNumTriangles() { return _numTriangles; }

        public bool HasTriangles() { return _numTriangles > 0; }

        /// <summary>
        /// Reallocates the vertices, so everything set earlier is lost. New vertices are white.
        /// </summary>
        public bool SetNumTriangles(short numTriangles)
        {
            Destroy();
            // A count of zero or less leaves the list empty but still reports success.
            if (numTriangles <= 0)
            {
                return true;
            }
            _verts = new VertexPosNormColTex[3 * numTriangles];
            for (int i = 0; i < _verts.Length; i++)
            {
                // A default Color is transparent black, so vertices start white to show texture or
                // lighting unchanged until a colour is set.
                _verts[i].Color = Color.White;
            }
            _numTriangles = numTriangles;
            return true;
        }

        private bool CheckTriangle(int triNum)
        {
            // The upper bound is needed because _verts holds exactly three entries per triangle.
            if (triNum < 0 || triNum >= _numTriangles)
            {
                Log.Error("Bad triangle num: " + triNum.ToString());
                return false;
            }
            return true;
        }

        public void SetTrianglePositionPure(int triNum, in Vector3 a, in Vector3 b, in Vector3 c)
        {
            if (!CheckTriangle(triNum)) return;
            // Triangle n owns vertices 3n, 3n+1 and 3n+2, so triangle 2 uses vertices 6, 7 and 8.
            _verts[triNum * 3 + 0].Position = a;
            _verts[triNum * 3 + 1].Position = b;
            _verts[triNum * 3 + 2].Position = c;
        }

        public void SetTrianglePositionPure(int triNum, float x1, float y1, float z1, float x2, float y2, float z2, float x3, float y3, float z3)
        {
            SetTrianglePositionPure(triNum, new Vector3(x1, y1, z1), new Vector3(x2, y2, z2), new Vector3(x3, y3, z3));
        }

        /// <summary>
        /// Takes points in the game's own window units, as QuadList.SetQuadPositionRatioed does.
        /// </summary>
        public void SetTrianglePositionRatioed(int triNum, float x1, float y1, float z1, float x2, float y2, float z2, float x3, float y3, float z3)
        {
            SetTrianglePositionPure(triNum, RatioedToPure(x1, y1, z1), RatioedToPure(x2, y2, z2), RatioedToPure(x3, y3, z3));
        }

        private Vector3 RatioedToPure(float x, float y, float z)
        {
            // Window units go first to window pixel coordinates, and then to viewport pixels when
            // the viewport covers only part of the window.
            Vector3 screenPos = _window.ConvertToWindowCoordinates(new Vector3(x, y, z));
            // Without a graphics device, the viewport is built from the window size.
            Viewport viewport = _program.GraphicsDevice != null ? _program.GraphicsDevice.Viewport : new Viewport(0, 0, _program._window.Size.W, _program._window.Size.H);
            if (_program.GraphicsDevice != null && !_graphics.IsViewportFullScreen())
            {
                screenPos = _graphics.ConvertWindowCoordinatesToViewportCoordinates(viewport, screenPos);
            }
            // With identity matrices, Unproject only undoes the viewport mapping, turning pixels
            // into -1..1 with y flipped. For example, in an 800-wide viewport at x 0, pixel x 400
            // gives 0.
            return viewport.Unproject(screenPos, Matrix.Identity, Matrix.Identity, Matrix.Identity);
        }

        public void SetTriangleNormals(int triNum, in Vector3 a, in Vector3 b, in Vector3 c)
        {
            if (!CheckTriangle(triNum)) return;
            _verts[triNum * 3 + 0].Normal = a;
            _verts[triNum * 3 + 1].Normal = b;
            _verts[triNum * 3 + 2].Normal = c;
        }

        public void SetTriangleTextureCoordinates(int triNum, in Vector2 a, in Vector2 b, in Vector2 c)
        {
            if (!CheckTriangle(triNum)) return;
            _verts[triNum * 3 + 0].TextureCoordinate = a;
            _verts[triNum * 3 + 1].TextureCoordinate = b;
            _verts[triNum * 3 + 2].TextureCoordinate = c;
        }

        public void SetTriangleTextureCoordinates(int triNum, float u1, float v1, float u2, float v2, float u3, float v3)
        {
            SetTriangleTextureCoordinates(triNum, new Vector2(u1, v1), new Vector2(u2, v2), new Vector2(u3, v3));
        }

        public void SetTriangleColour(int triNum, in ColourRGBA col)
        {
            for (int v = 0; v < 3; v++)
            {
                SetTriangleVertexColour(triNum, v, col);
            }
        }

        public void SetTriangleVertexColour(int triNum, int vertexNum, in ColourRGBA col)
        {
            if (!CheckTriangle(triNum)) return;
            if (vertexNum < 0 || vertexNum >= 3)
            {
                Log.Error("Bad vertex num: " + vertexNum.ToString());
                return;
            }
            // The 0..1 float channels are converted to the packed Color that the vertex stores.
            _verts[triNum * 3 + vertexNum].Color = new Color(col.R, col.G, col.B, col.A);
        }

        /// <summary>
        /// Draws the whole batch with the shared effect; textured types bind the texture for the
        /// draw only. Failures are logged, not thrown.
        /// </summary>
        public void Render()
        {
            if (_graphics._basicEffect == null || _verts == null) { return; }
            // Only the four types ending in Tex bind the texture, and only when one is set;
            // PosCol, PosNormCol and Unset never bind a texture.
            bool textured = _texture != null && (_type == Type.PosColTex || _type == Type.PosNormColTex || _type == Type.PosTex || _type == Type.PosNormTex);
            try
            {
                if (textured)
                {
                    _graphics.SetBasicEffectTexture(_texture.Texture2D);
                }
                // The effect is set up before the pass loop because each pass.Apply pushes the
                // effect's current state to the device.
                _program._graphics.ApplyBasicEffect();
                foreach (var pass in _graphics._basicEffect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    // The primitive count is _numTriangles, so all 3 × _numTriangles vertices are
                    // drawn, starting at index 0.
                    _program.GraphicsDevice.DrawUserPrimitives(PrimitiveType.TriangleList, _verts, 0, _numTriangles);
                }
                if (textured)
                {
                    // The texture is cleared after drawing so later users of the shared effect do
                    // not draw with this list's texture.
                    _graphics.ClearBasicEffectTexture();
                }
            }
            catch (Exception ex)
            {
                // A failed draw is logged, and the caller carries on without an exception.
                Log.Exception(ex);
            }
        }

        public void Destroy()
        {
            // The type and texture are kept, so SetNumTriangles can refill the same list.
            _verts = null;
            _numTriangles = 0;
        }
    }
}
