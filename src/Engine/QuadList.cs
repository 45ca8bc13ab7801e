/*
 * Keeps a batch of rectangles as client-side vertex and index arrays in one of five vertex
 * formats, and draws them through the graphics object's basic effect. The constructor fixes the
 * format and calls SetNumQuads. That call allocates four vertices per quad in the array for that
 * format, plus a shared index array of two triangles per quad. The Set methods write positions,
 * colours, texture coordinates or normals into that one array by quad and corner, and Render binds
 * the texture, applies the effect and issues one indexed draw per effect pass. A null index array
 * marks the list as not set up, and Destroy returns it to that state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace Engine
{
    /// <summary>
    /// Quad n owns vertices 4n to 4n + 3. Every method turns a quad number into that base index, so
    /// corner numbers 0 to 3 mean the same corner in every setter and getter.
    /// </summary>
    public class QuadList
    {
        /// <summary>
        /// Supplies the graphics device that Render draws with. When no device exists yet, it also
        /// supplies the window size that SetQuadPositionRatioed builds a viewport from.
        /// </summary>
        private Program _program;
        /// <summary>
        /// Both are cached from the program in the constructor. _window converts positions in
        /// SetQuadPositionRatioed, and _graphics owns the basic effect that Render configures and
        /// draws with.
        /// </summary>
        private Window _window;
        private Graphics _graphics;

        /// <summary>
        /// Set only by the constructor and never changed afterwards, so it decides which vertex
        /// array every setter, getter and Render works on.
        /// </summary>
        private Type _type;
        /// <summary>
        /// Optional. Only Render reads it, and only for the three textured formats; when it is null
        /// those formats draw without binding a texture.
        /// </summary>
        private Texture _texture;
        /// <summary>
        /// Number of quads the arrays were last sized for. Every quad-number range check compares
        /// against it, so while it is zero all quad numbers are rejected.
        /// </summary>
        private short _numQuads;

        /// <summary>
        /// Six indices per quad, built once by SetNumQuads. Every setter, getter and Render tests
        /// it for null to tell whether the list is set up.
        /// </summary>
        private short[] _indiiArray;
        /// <summary>
        /// Triangle count handed to the draw call: the index count divided by three, which is two
        /// per quad. For example, 5 quads give 30 indices and 10 triangles.
        /// </summary>
        private int _indiiArrayLength3;

        /// <summary>
        /// Only the array that matches _type is ever allocated and the others stay null. Each
        /// allocated array holds four vertices per quad.
        /// </summary>
        private VertexPositionColor[] _vertPosColArray;
        private VertexPositionNormalTexture[] _vertPosNormTexArray;
        private VertexPositionColorTexture[] _vertPosColTexArray;
        private VertexPosNormCol[] _vertPosNormColArray;
        private VertexPosNormColTex[] _vertPosNormColTexArray;

        public Type GetQuadListType()
        {
            return _type;
        }

        public Texture GetTexture()
        {
            return _texture;
        }

        /// <summary>
        /// Takes effect on the next Render. A null texture means Render neither binds nor clears
        /// the effect's texture for this list.
        /// </summary>
        public void SetTexture(Texture texture)
        {
            _texture = texture;
        }

        /// <summary>
        /// Selects which vertex array the list uses. Unset and PosTex have no case in SetNumQuads,
        /// so a list of either type never gets arrays and every setter reports it as not set up.
        /// </summary>
        public enum Type : int
        {
            Unset = 0,      //Unset
            PosTex = 1,         //Position and Texture Coordinates
            PosNormTex = 2,       //Position, Normal, and Texture Coordinates
            PosColTex = 3,      //Position, Color, and Texture Coordinates
            PosCol = 4,        //Position and Color
            PosNormColTex = 5,
            PosNormCol = 6
        }

        /// <summary>
        /// The requested count goes through SetNumQuads, and its result is not checked here. A
        /// rejected count only logs an error and leaves the list unallocated.
        /// </summary>
        public QuadList(Program program, Type quadListType, short numQuads, Texture texture = null)
        {
            _program = program;
            _type = quadListType;
            _texture = texture;
            // Starting at zero means that if SetNumQuads rejects the count, _numQuads stays zero
            // and every later quad-number check fails.
            _numQuads = 0;
            _window = _program.GetWindow();
            _graphics = _program.GetGraphics();
            SetNumQuads(numQuads);
        }

        /// <summary>
        /// Destroy only drops array references, so finalization releases no graphics resources and
        /// does not touch the texture.
        /// </summary>
        ~QuadList()
        {
            Destroy();
        }

        /// <summary>
        /// Rebuilds the list from scratch. Destroy runs first, so old vertex data is discarded even
        /// when the new count is rejected. The method returns false for a count of 8191 or more, or
        /// for a type without a vertex array. In both cases _numQuads keeps its previous value
        /// while the arrays are null, and the null index array makes the setters log that the list
        /// is not set up.
        /// </summary>
        public bool SetNumQuads(short numQuads)
        {
            Destroy();
            //0 is valid, not setup, but only 0
            if (numQuads <= 0)
            {
                _numQuads = 0;
                return true;
            }
            // Counts of 8191 and above are rejected, so at most 8190 quads are held. The largest
            // index is then 4 * 8190 - 1 = 32759, which fits in the short index array.
            if (numQuads >= 8191)
            {
                Log.Error("Too many quads");
                return false;
            }
            // Allocates only the array for this list's format, with four vertices per quad. Unset
            // and PosTex fall to the default branch and return false with nothing allocated, not
            // even the index array.
            switch (_type)
            {
                case Type.PosCol:
                    _vertPosColArray = new VertexPositionColor[4 * numQuads];
                    break;
                case Type.PosNormTex:
                    _vertPosNormTexArray = new VertexPositionNormalTexture[4 * numQuads];
                    break;
                case Type.PosColTex:
                    _vertPosColTexArray = new VertexPositionColorTexture[4 * numQuads];
                    break;
                case Type.PosNormCol:
                    _vertPosNormColArray = new VertexPosNormCol[4 * numQuads];
                    break;
                case Type.PosNormColTex:
                    _vertPosNormColTexArray = new VertexPosNormColTex[4 * numQuads];
                    break;
                default:
                    Log.Error("Not supported for type: " + _type.ToString());
                    return false;
            }
            // Each quad's six indices form the triangles (0, 2, 1) and (1, 2, 3) over its corners,
            // offset by 4 per quad, so quad 1 gets 4, 6, 5, 5, 6, 7. With the corner layout of
            // SetQuadPositionPure, corners 1 and 2 form the shared diagonal and both triangles
            // wind the same way.
            _indiiArray = new short[6 * numQuads];
            for (short i = 0; i < numQuads; i++)
            {
                int firstIndex = i * 6;
                _indiiArray[firstIndex + 0] = (short)(0 + 4 * i);
                _indiiArray[firstIndex + 1] = (short)(2 + 4 * i);
                _indiiArray[firstIndex + 2] = (short)(1 + 4 * i);
                _indiiArray[firstIndex + 3] = (short)(1 + 4 * i);
                _indiiArray[firstIndex + 4] = (short)(2 + 4 * i);
                _indiiArray[firstIndex + 5] = (short)(3 + 4 * i);
            }
            _indiiArrayLength3 = _indiiArray.Length / 3;
            // Stored last, so the count only changes once the vertex and index arrays for the new
            // size both exist.
            _numQuads = numQuads;
            return true;
        }

        public bool AddQuad()
        {
            if (_numQuads >= 8191)
            {
                Log.Error("Too many quads");
                return false;
            }
            Log.ErrorNotImplemented();
            return true;
        }

        /// <summary>
        /// Maps a rectangle given in the window's coordinate system into the normalized space the
        /// quads are drawn in, then stores it with SetQuadPositionPure. Unproject with identity
        /// world, view and projection matrices only rescales a screen point against the viewport.
        /// For example, in an 800 by 600 viewport at the origin, the point (200, 150) becomes x =
        /// 200 / 800 * 2 - 1 = -0.5 and y = -(150 / 600 * 2 - 1) = 0.5, so the Y axis is flipped.
        /// </summary>
        public void SetQuadPositionRatioed(int quadNum, in Dimension d)
        {
            // The first corner pairs X with Y + H and the second pairs X + W with Y. After
            // conversion these become pos1 and pos2, and their differences give the width and
            // height passed on.
            Vector3 screenMinPos = _window.ConvertToWindowCoordinates(new Vector3(d.X, d.Y + d.H, 0));
            Vector3 screenMaxPos = _window.ConvertToWindowCoordinates(new Vector3(d.X + d.W, d.Y, 0));
            // With no graphics device, or with a viewport that covers the whole window, the window
            // coordinates are unprojected as they are. Otherwise the else branch first converts
            // them into the viewport through _graphics.
            if (_program.GraphicsDevice == null || _graphics.IsViewportFullScreen())
            {
                Viewport viewport;
                if (_program.GraphicsDevice != null)
                {
                    viewport = _program.GraphicsDevice.Viewport;
                }
                else
                {
                    // Without a device, a viewport at the origin is built from the window size, so
                    // quad positions can be computed before a device exists.
                    viewport = new Viewport(0, 0, _program._window.Size.W, _program._window.Size.H);
                }
                Vector3 pos1 = viewport.Unproject(screenMinPos, Matrix.Identity, Matrix.Identity, Matrix.Identity);
                Vector3 pos2 = viewport.Unproject(screenMaxPos, Matrix.Identity, Matrix.Identity, Matrix.Identity);
                SetQuadPositionPure(quadNum, new Dimension(pos1.X, pos1.Y, pos2.X - pos1.X, pos2.Y - pos1.Y));
            }
            else
            {
                Viewport viewport;
                if (_program.GraphicsDevice != null)
                {
                    viewport = _program.GraphicsDevice.Viewport;
                }
                else
                {
                    viewport = new Viewport(0, 0, _program._window.Size.W, _program._window.Size.H);
                }
                // Both corners are converted against the same viewport that then unprojects them,
                // so the result is relative to that viewport rather than to the whole window.
                Vector3 newScreenMinPos = _graphics.ConvertWindowCoordinatesToViewportCoordinates(viewport, screenMinPos);
                Vector3 newScreenMaxPos = _graphics.ConvertWindowCoordinatesToViewportCoordinates(viewport, screenMaxPos);
                Vector3 pos1 = viewport.Unproject(newScreenMinPos, Matrix.Identity, Matrix.Identity, Matrix.Identity);
                Vector3 pos2 = viewport.Unproject(newScreenMaxPos, Matrix.Identity, Matrix.Identity, Matrix.Identity);
                SetQuadPositionPure(quadNum, new Dimension(pos1.X, pos1.Y, pos2.X - pos1.X, pos2.Y - pos1.Y));
            }
        }

        /// <summary>
        /// Writes the rectangle's corners straight into the quad at z = 0, with no conversion.
        /// Corner 0 is (X, Y), 1 is (X + W, Y), 2 is (X, Y + H) and 3 is (X + W, Y + H). For
        /// example, d = (10, 20, 30, 40) spans x from 10 to 40 and y from 20 to 60. Only positions
        /// change; colours, normals and texture coordinates set earlier stay as they were.
        /// </summary>
        public void SetQuadPositionPure(int quadNum, in Dimension d)
        {
            // While _numQuads is zero, every quad number fails here first. The not-set-up branch
            // below therefore only catches lists whose arrays were dropped after a count was
            // stored, as by Destroy or a rejected SetNumQuads.
            if (quadNum < 0 || quadNum >= _numQuads)
            {
                Log.Error("Bad quad num: " + quadNum.ToString());
                return;
            }
            if (_indiiArray == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            int vi0 = quadNum * 4;
            float x0 = d.X;
            float x1 = d.X + d.W;
            float y0 = d.Y;
            float y1 = d.Y + d.H;
            switch (_type)
            {
                case Type.PosCol:
                    _vertPosColArray[vi0 + 0].Position = new Vector3(x0, y0, 0);
                    _vertPosColArray[vi0 + 1].Position = new Vector3(x1, y0, 0);
                    _vertPosColArray[vi0 + 2].Position = new Vector3(x0, y1, 0);
                    _vertPosColArray[vi0 + 3].Position = new Vector3(x1, y1, 0);
                    break;
                case Type.PosNormTex:
                    _vertPosNormTexArray[vi0 + 0].Position = new Vector3(x0, y0, 0);
                    _vertPosNormTexArray[vi0 + 1].Position = new Vector3(x1, y0, 0);
                    _vertPosNormTexArray[vi0 + 2].Position = new Vector3(x0, y1, 0);
                    _vertPosNormTexArray[vi0 + 3].Position = new Vector3(x1, y1, 0);
                    break;
                case Type.PosColTex:
                    _vertPosColTexArray[vi0 + 0].Position = new Vector3(x0, y0, 0);
                    _vertPosColTexArray[vi0 + 1].Position = new Vector3(x1, y0, 0);
                    _vertPosColTexArray[vi0 + 2].Position = new Vector3(x0, y1, 0);
                    _vertPosColTexArray[vi0 + 3].Position = new Vector3(x1, y1, 0);
                    break;
                case Type.PosNormCol:
                    _vertPosNormColArray[vi0 + 0].Position = new Vector3(x0, y0, 0);
                    _vertPosNormColArray[vi0 + 1].Position = new Vector3(x1, y0, 0);
                    _vertPosNormColArray[vi0 + 2].Position = new Vector3(x0, y1, 0);
                    _vertPosNormColArray[vi0 + 3].Position = new Vector3(x1, y1, 0);
                    break;
                case Type.PosNormColTex:
                    _vertPosNormColTexArray[vi0 + 0].Position = new Vector3(x0, y0, 0);
                    _vertPosNormColTexArray[vi0 + 1].Position = new Vector3(x1, y0, 0);
                    _vertPosNormColTexArray[vi0 + 2].Position = new Vector3(x0, y1, 0);
                    _vertPosNormColTexArray[vi0 + 3].Position = new Vector3(x1, y1, 0);
                    break;
                default:
                    Log.Error("Not supported for type: " + _type.ToString());
                    break;
            }
        }

        /// <summary>
        /// Moves a single corner, so a quad can take any four-cornered shape. The vertex index is
        /// quadNum * 4 + vertexNum, so quad 2 corner 3 is vertex 11. The position is stored exactly
        /// as given, with no window or viewport conversion.
        /// </summary>
        public void SetQuadVertexPositionPure(int quadNum, int vertexNum, in Vector3 pos)
        {
            if (quadNum < 0 || quadNum >= _numQuads)
            {
                Log.Error("Bad quad num: " + quadNum.ToString());
                return;
            }
            if (vertexNum < 0 || vertexNum >= 4)
            {
                Log.Error("Bad vertex num: " + vertexNum.ToString());
                return;
            }
            if (_indiiArray == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            int vi = quadNum * 4 + vertexNum;
            switch (_type)
            {
                case Type.PosCol:
                    _vertPosColArray[vi].Position = pos;
                    break;
                case Type.PosNormTex:
                    _vertPosNormTexArray[vi].Position = pos;
                    break;
                case Type.PosColTex:
                    _vertPosColTexArray[vi].Position = pos;
                    break;
                case Type.PosNormCol:
                    _vertPosNormColArray[vi].Position = pos;
                    break;
                case Type.PosNormColTex:
                    _vertPosNormColTexArray[vi].Position = pos;
                    break;
                default:
                    Log.Error("Not supported for type: " + _type.ToString());
                    break;
            }
        }

        /// <summary>
        /// Returns a copy of one corner's position, so changing the result does not move the
        /// vertex. Failure also returns Vector3.Zero, which is a valid position, so callers must
        /// read gotPos rather than test the value.
        /// </summary>
        public Vector3 GetQuadVertexPositionPure(int quadNum, int vertexNum, out bool gotPos)
        {
            // Cleared up front so that every early return reports failure without setting the flag
            // again.
            gotPos = false;
            if (quadNum < 0 || quadNum >= _numQuads)
            {
                Log.Error("Bad quad num: " + quadNum.ToString());
                return Vector3.Zero;
            }
            if (vertexNum < 0 || vertexNum >= 4)
            {
                Log.Error("Bad vertex num: " + vertexNum.ToString());
                return Vector3.Zero;
            }
            if (_indiiArray == null)
            {
                Log.ErrorNotSetup();
                return Vector3.Zero;
            }
            int vi = quadNum * 4 + vertexNum;
            switch (_type)
            {
                case Type.PosCol:
                    {
                        gotPos = true;
                        return _vertPosColArray[vi].Position;
                    }
                case Type.PosNormTex:
                    {
                        gotPos = true;
                        return _vertPosNormTexArray[vi].Position;
                    }
                case Type.PosColTex:
                    {
                        gotPos = true;
                        return _vertPosColTexArray[vi].Position;
                    }
                case Type.PosNormCol:
                    {
                        gotPos = true;
                        return _vertPosNormColArray[vi].Position;
                    }
                case Type.PosNormColTex:
                    {
                        gotPos = true;
                        return _vertPosNormColTexArray[vi].Position;
                    }
                default:
                    Log.Error("Not supported for type: " + _type.ToString());
                    break;
            }
            return Vector3.Zero;
        }

        /// <summary>
        /// Only Axis.XY is handled: the quad lies in the plane z = a.Z, and b.Z is never used.
        /// Vertices 0 and 1 take b.Y and vertices 2 and 3 take a.Y. This pairs with
        /// SetQuadTextureCoordinates, where vertices 0 and 1 take TV2.
        /// </summary>
        public void SetQuadPosition3D(int quadNum, Texture.Axis axis, in Vector3 a, in Vector3 b)
        {
            if (quadNum < 0 || quadNum >= _numQuads)
            {
                Log.Error("Bad quad num: " + quadNum.ToString());
                return;
            }
            if (_indiiArray == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            // For example, a = (0, 0, 5) and b = (2, 1, 9) give corners (0, 1, 5), (2, 1, 5), (0,
            // 0, 5) and (2, 0, 5), in that order.
            int vi0 = quadNum * 4;
            // Any axis other than XY logs an error and leaves all four corners unchanged.
            switch (axis)
            {
                case Texture.Axis.XY:
                    switch (_type)
                    {
                        case Type.PosCol:
                            _vertPosColArray[vi0 + 0].Position = new Vector3(a.X, b.Y, a.Z);
                            _vertPosColArray[vi0 + 1].Position = new Vector3(b.X, b.Y, a.Z);
                            _vertPosColArray[vi0 + 2].Position = new Vector3(a.X, a.Y, a.Z);
                            _vertPosColArray[vi0 + 3].Position = new Vector3(b.X, a.Y, a.Z);
                            break;
                        case Type.PosNormTex:
                            _vertPosNormTexArray[vi0 + 0].Position = new Vector3(a.X, b.Y, a.Z);
                            _vertPosNormTexArray[vi0 + 1].Position = new Vector3(b.X, b.Y, a.Z);
                            _vertPosNormTexArray[vi0 + 2].Position = new Vector3(a.X, a.Y, a.Z);
                            _vertPosNormTexArray[vi0 + 3].Position = new Vector3(b.X, a.Y, a.Z);
                            break;
                        case Type.PosColTex:
                            _vertPosColTexArray[vi0 + 0].Position = new Vector3(a.X, b.Y, a.Z);
                            _vertPosColTexArray[vi0 + 1].Position = new Vector3(b.X, b.Y, a.Z);
                            _vertPosColTexArray[vi0 + 2].Position = new Vector3(a.X, a.Y, a.Z);
                            _vertPosColTexArray[vi0 + 3].Position = new Vector3(b.X, a.Y, a.Z);
                            break;
                        case Type.PosNormCol:
                            _vertPosNormColArray[vi0 + 0].Position = new Vector3(a.X, b.Y, a.Z);
                            _vertPosNormColArray[vi0 + 1].Position = new Vector3(b.X, b.Y, a.Z);
                            _vertPosNormColArray[vi0 + 2].Position = new Vector3(a.X, a.Y, a.Z);
                            _vertPosNormColArray[vi0 + 3].Position = new Vector3(b.X, a.Y, a.Z);
                            break;
                        case Type.PosNormColTex:
                            _vertPosNormColTexArray[vi0 + 0].Position = new Vector3(a.X, b.Y, a.Z);
                            _vertPosNormColTexArray[vi0 + 1].Position = new Vector3(b.X, b.Y, a.Z);
                            _vertPosNormColTexArray[vi0 + 2].Position = new Vector3(a.X, a.Y, a.Z);
                            _vertPosNormColTexArray[vi0 + 3].Position = new Vector3(b.X, a.Y, a.Z);
                            break;
                        default:
                            Log.Error("Not supported for type: " + _type.ToString());
                            break;
                    }
                    break;
                default:
                    Log.Error("Axis " + axis.ToString() + " not implemented.");
                    break;
            }
        }

        /// <summary>
        /// Same corner layout as the vector overload, with each component passed as a separate
        /// float. Corners 0 and 1 take by, corners 2 and 3 take ay, and every corner takes az.
        /// </summary>
        public void SetQuadPosition3D(int quadNum, Texture.Axis axis, float ax, float ay, float az, float bx, float by, float bz)
        {
            if (quadNum < 0 || quadNum >= _numQuads)
            {
                Log.Error("Bad quad num: " + quadNum.ToString());
                return;
            }
            if (_indiiArray == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            int vi0 = quadNum * 4;
            switch (axis)
            {
                case Texture.Axis.XY:
                    switch (_type)
                    {
                        case Type.PosCol:
                            _vertPosColArray[vi0 + 0].Position = new Vector3(ax, by, az);
                            _vertPosColArray[vi0 + 1].Position = new Vector3(bx, by, az);
                            _vertPosColArray[vi0 + 2].Position = new Vector3(ax, ay, az);
                            _vertPosColArray[vi0 + 3].Position = new Vector3(bx, ay, az);
                            break;
                        case Type.PosNormTex:
                            _vertPosNormTexArray[vi0 + 0].Position = new Vector3(ax, by, az);
                            _vertPosNormTexArray[vi0 + 1].Position = new Vector3(bx, by, az);
                            _vertPosNormTexArray[vi0 + 2].Position = new Vector3(ax, ay, az);
                            _vertPosNormTexArray[vi0 + 3].Position = new Vector3(bx, ay, az);
                            break;
                        case Type.PosColTex:
                            _vertPosColTexArray[vi0 + 0].Position = new Vector3(ax, by, az);
                            _vertPosColTexArray[vi0 + 1].Position = new Vector3(bx, by, az);
                            _vertPosColTexArray[vi0 + 2].Position = new Vector3(ax, ay, az);
                            _vertPosColTexArray[vi0 + 3].Position = new Vector3(bx, ay, az);
                            break;
                        case Type.PosNormCol:
                            _vertPosNormColArray[vi0 + 0].Position = new Vector3(ax, by, az);
                            _vertPosNormColArray[vi0 + 1].Position = new Vector3(bx, by, az);
                            _vertPosNormColArray[vi0 + 2].Position = new Vector3(ax, ay, az);
                            _vertPosNormColArray[vi0 + 3].Position = new Vector3(bx, ay, az);
                            break;
                        case Type.PosNormColTex:
                            _vertPosNormColTexArray[vi0 + 0].Position = new Vector3(ax, by, az);
                            _vertPosNormColTexArray[vi0 + 1].Position = new Vector3(bx, by, az);
                            _vertPosNormColTexArray[vi0 + 2].Position = new Vector3(ax, ay, az);
                            _vertPosNormColTexArray[vi0 + 3].Position = new Vector3(bx, ay, az);
                            break;
                        default:
                            Log.Error("Not supported for type: " + _type.ToString());
                            break;
                    }
                    break;
                default:
                    Log.Error("Axis " + axis.ToString() + " not implemented.");
                    break;
            }
        }

        /// <summary>
        /// The target of the reference that GetQuadVertexPosition returns when a lookup fails.
        /// Writes through that reference land in this one field rather than in any vertex, so
        /// callers must check the out flag before writing.
        /// </summary>
        private Vector3 _getQuadVertexPositionErrorVector = Vector3.Zero;

        /// <summary>
        /// Returns a reference into the vertex array, so assigning through it moves that corner
        /// with no further call. The reference points into the array that exists at the time of the
        /// call. After SetNumQuads or Destroy replaces the arrays, writes through an older
        /// reference no longer reach the vertices that Render draws.
        /// </summary>
        public ref Vector3 GetQuadVertexPosition(int quadNum, int vertexNum, out bool gotVectorPosition)
        {
            if (quadNum < 0 || quadNum >= _numQuads)
            {
                Log.Error("Bad quad num: " + quadNum.ToString());
                gotVectorPosition = false;
                return ref _getQuadVertexPositionErrorVector;
            }
            if (vertexNum < 0 || vertexNum >= 4)
            {
                Log.Error("Bad vertex num: " + vertexNum.ToString());
                gotVectorPosition = false;
                return ref _getQuadVertexPositionErrorVector;
            }
            if (_indiiArray == null)
            {
                Log.ErrorNotSetup();
                gotVectorPosition = false;
                return ref _getQuadVertexPositionErrorVector;
            }
            int vi0 = quadNum * 4;
            switch (_type)
            {
                case Type.PosCol:
                    {
                        gotVectorPosition = true;
                        return ref _vertPosColArray[vi0 + vertexNum].Position;
                    }
                case Type.PosNormTex:
                    {
                        gotVectorPosition = true;
                        return ref _vertPosNormTexArray[vi0 + vertexNum].Position;
                    }
                case Type.PosColTex:
                    {
                        gotVectorPosition = true;
                        return ref _vertPosColTexArray[vi0 + vertexNum].Position;
                    }
                case Type.PosNormCol:
                    {
                        gotVectorPosition = true;
                        return ref _vertPosNormColArray[vi0 + vertexNum].Position;
                    }
                case Type.PosNormColTex:
                    {
                        gotVectorPosition = true;
                        return ref _vertPosNormColTexArray[vi0 + vertexNum].Position;
                    }
                default:
                    gotVectorPosition = false;
                    Log.Error("Not supported for type: " + _type.ToString());
                    return ref _getQuadVertexPositionErrorVector;
            }
        }

        /// <summary>
        /// Builds an XNA Color from the four channels and passes it to the Color overload, which
        /// does the checks and the writes.
        /// </summary>
        public void SetQuadColour(int quadNum, in ColourRGBA col)
        {
            SetQuadColour(quadNum, new Color(col.R, col.G, col.B, col.A));
        }

        /// <summary>
        /// The alpha argument of 1f selects Color's float constructor, where 1 means fully opaque,
        /// so quads coloured through this overload are never transparent.
        /// </summary>
        public void SetQuadColour(int quadNum, in ColourRGB col)
        {
            SetQuadColour(quadNum, new Color(col.R, col.G, col.B, 1f));
        }

        /// <summary>
        /// Paints all four corners the same colour. PosNormTex has no colour field, so it falls to
        /// the default branch, logs an error and changes nothing.
        /// </summary>
        public void SetQuadColour(int quadNum, in Color color)
        {
            if (quadNum < 0 || quadNum >= _numQuads)
            {
                Log.Error("Bad quad num: " + quadNum.ToString());
                return;
            }
            if (_indiiArray == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            int vi0 = quadNum * 4;
            switch (_type)
            {
                case Type.PosCol:
                    _vertPosColArray[vi0 + 0].Color = color;
                    _vertPosColArray[vi0 + 1].Color = color;
                    _vertPosColArray[vi0 + 2].Color = color;
                    _vertPosColArray[vi0 + 3].Color = color;
                    break;
                case Type.PosColTex:
                    _vertPosColTexArray[vi0 + 0].Color = color;
                    _vertPosColTexArray[vi0 + 1].Color = color;
                    _vertPosColTexArray[vi0 + 2].Color = color;
                    _vertPosColTexArray[vi0 + 3].Color = color;
                    break;
                case Type.PosNormCol:
                    _vertPosNormColArray[vi0 + 0].Color = color;
                    _vertPosNormColArray[vi0 + 1].Color = color;
                    _vertPosNormColArray[vi0 + 2].Color = color;
                    _vertPosNormColArray[vi0 + 3].Color = color;
                    break;
                case Type.PosNormColTex:
                    _vertPosNormColTexArray[vi0 + 0].Color = color;
                    _vertPosNormColTexArray[vi0 + 1].Color = color;
                    _vertPosNormColTexArray[vi0 + 2].Color = color;
                    _vertPosNormColTexArray[vi0 + 3].Color = color;
                    break;
                default:
                    Log.Error("Not supported for type: " + _type.ToString());
                    break;
            }
        }

        /// <summary>
        /// Colours one corner. Corners with different colours are interpolated across the quad's
        /// two triangles when the effect uses vertex colours. Formats without a colour field log an
        /// error.
        /// </summary>
        public void SetQuadVertexColour(int quadNum, int vertexNum, in Color color)
        {
            if (quadNum < 0 || quadNum >= _numQuads)
            {
                Log.Error("Bad quad num: " + quadNum.ToString());
                return;
            }
            if (vertexNum < 0 || vertexNum >= 4)
            {
                Log.Error("Bad vertex num: " + vertexNum.ToString());
                return;
            }
            if (_indiiArray == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            int vi = quadNum * 4 + vertexNum;
            switch (_type)
            {
                case Type.PosCol:
                    _vertPosColArray[vi].Color = color;
                    break;
                case Type.PosColTex:
                    _vertPosColTexArray[vi].Color = color;
                    break;
                case Type.PosNormCol:
                    _vertPosNormColArray[vi].Color = color;
                    break;
                case Type.PosNormColTex:
                    _vertPosNormColTexArray[vi].Color = color;
                    break;
                default:
                    Log.Error("Not supported for type: " + _type.ToString());
                    break;
            }
        }

        /// <summary>
        /// Corners 0 and 1 take TV2 and corners 2 and 3 take TV1; TU1 goes on corners 0 and 2 and
        /// TU2 on corners 1 and 3. For example, with TU1 = 0, TV1 = 0, TU2 = 1 and TV2 = 1, corner
        /// 0 gets (0, 1) and corner 3 gets (1, 0). Under SetQuadPositionPure, TV2 therefore sits on
        /// the Y edge and TV1 on the Y + H edge.
        /// </summary>
        public void SetQuadTextureCoordinates(int quadNum, in TexCoords tc)
        {
            if (quadNum < 0 || quadNum >= _numQuads)
            {
                Log.Error("Bad quad num: " + quadNum.ToString());
                return;
            }
            if (_indiiArray == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            int vi0 = quadNum * 4;
            // Only the three formats with a texture coordinate field accept it. PosCol and
            // PosNormCol log an error and change nothing.
            switch (_type)
            {
                case Type.PosNormTex:
                    _vertPosNormTexArray[vi0 + 0].TextureCoordinate = new Vector2(tc.TU1, tc.TV2);
                    _vertPosNormTexArray[vi0 + 1].TextureCoordinate = new Vector2(tc.TU2, tc.TV2);
                    _vertPosNormTexArray[vi0 + 2].TextureCoordinate = new Vector2(tc.TU1, tc.TV1);
                    _vertPosNormTexArray[vi0 + 3].TextureCoordinate = new Vector2(tc.TU2, tc.TV1);
                    break;
                case Type.PosColTex:
                    _vertPosColTexArray[vi0 + 0].TextureCoordinate = new Vector2(tc.TU1, tc.TV2);
                    _vertPosColTexArray[vi0 + 1].TextureCoordinate = new Vector2(tc.TU2, tc.TV2);
                    _vertPosColTexArray[vi0 + 2].TextureCoordinate = new Vector2(tc.TU1, tc.TV1);
                    _vertPosColTexArray[vi0 + 3].TextureCoordinate = new Vector2(tc.TU2, tc.TV1);
                    break;
                case Type.PosNormColTex:
                    _vertPosNormColTexArray[vi0 + 0].TextureCoordinate = new Vector2(tc.TU1, tc.TV2);
                    _vertPosNormColTexArray[vi0 + 1].TextureCoordinate = new Vector2(tc.TU2, tc.TV2);
                    _vertPosNormColTexArray[vi0 + 2].TextureCoordinate = new Vector2(tc.TU1, tc.TV1);
                    _vertPosNormColTexArray[vi0 + 3].TextureCoordinate = new Vector2(tc.TU2, tc.TV1);
                    break;
                default:
                    Log.Error("Not supported for type: " + _type.ToString());
                    break;
            }
        }

        /// <summary>
        /// Sets one corner's texture coordinate exactly as given. Unlike SetQuadTextureCoordinates,
        /// no corner pattern is applied, so the caller decides which corner gets which value.
        /// </summary>
        public void SetQuadVertexTextureCoordinates(int quadNum, int vertexNum, in Vector2 tc)
        {
            if (quadNum < 0 || quadNum >= _numQuads)
            {
                Log.Error("Bad quad num: " + quadNum.ToString());
                return;
            }
            if (vertexNum < 0 || vertexNum >= 4)
            {
                Log.Error("Bad vertex num: " + vertexNum.ToString());
                return;
            }
            if (_indiiArray == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            int vi0 = quadNum * 4 + vertexNum;
            switch (_type)
            {
                case Type.PosNormTex:
                    _vertPosNormTexArray[vi0].TextureCoordinate = tc;
                    break;
                case Type.PosColTex:
                    _vertPosColTexArray[vi0].TextureCoordinate = tc;
                    break;
                case Type.PosNormColTex:
                    _vertPosNormColTexArray[vi0].TextureCoordinate = tc;
                    break;
                default:
                    Log.Error("Not supported for type: " + _type.ToString());
                    break;
            }
        }

        /// <summary>
        /// Gives all four corners one normal, so any lighting treats the quad as flat. Only the
        /// three formats with a normal field accept it; the others log an error.
        /// </summary>
        public void SetQuadNormal(int quadNum, in Vector3 normal)
        {
            if (quadNum < 0 || quadNum >= _numQuads)
            {
                Log.Error("Bad quad num: " + quadNum.ToString());
                return;
            }
            if (_indiiArray == null)
            {
                Log.ErrorNotSetup();
                return;
            }
            int vi0 = quadNum * 4;
            switch (_type)
            {
                case Type.PosNormTex:
                    _vertPosNormTexArray[vi0 + 0].Normal = normal;
                    _vertPosNormTexArray[vi0 + 1].Normal = normal;
                    _vertPosNormTexArray[vi0 + 2].Normal = normal;
                    _vertPosNormTexArray[vi0 + 3].Normal = normal;
                    break;
                case Type.PosNormCol:
                    _vertPosNormColArray[vi0 + 0].Normal = normal;
                    _vertPosNormColArray[vi0 + 1].Normal = normal;
                    _vertPosNormColArray[vi0 + 2].Normal = normal;
                    _vertPosNormColArray[vi0 + 3].Normal = normal;
                    break;
                case Type.PosNormColTex:
                    _vertPosNormColTexArray[vi0 + 0].Normal = normal;
                    _vertPosNormColTexArray[vi0 + 1].Normal = normal;
                    _vertPosNormColTexArray[vi0 + 2].Normal = normal;
                    _vertPosNormColTexArray[vi0 + 3].Normal = normal;
                    break;
                default:
                    Log.Error("Not supported for type: " + _type.ToString());
                    break;
            }
        }

        /// <summary>
        /// Draws every quad with one indexed draw per effect pass. Before drawing, PosNormTex turns
        /// vertex colour off because its vertices carry none, and the textured formats bind the
        /// texture only when one is set. After the passes, those changes are undone so that they do
        /// not carry over into later uses of the shared effect.
        /// </summary>
        public void Render()
        {
            // Without the basic effect nothing can be drawn, and a null index array means nothing
            // is allocated. Both cases return silently without logging.
            if (_graphics._basicEffect == null || _indiiArray == null) { return; } //Check if platform supports this
            try
            {
                switch (_type)
                {
                    case Type.PosNormTex:
                        _graphics._basicEffect.VertexColorEnabled = false;
                        if (_texture != null)
                        {
                            _graphics.SetBasicEffectTexture(_texture.Texture2D);
                        }
                        break;
                    case Type.PosColTex:
                        if (_texture != null)
                        {
                            _graphics.SetBasicEffectTexture(_texture.Texture2D);
                        }
                        break;
                    case Type.PosNormColTex:
                        if (_texture != null)
                        {
                            _graphics.SetBasicEffectTexture(_texture.Texture2D);
                        }
                        break;
                    case Type.PosCol:
                        break;
                    case Type.PosNormCol:
                        break;
                    default:
                        Log.Warning("Not implemented yet.");
                        break;
                }

                _program._graphics.ApplyBasicEffect();
                foreach (var pass in _graphics._basicEffect.CurrentTechnique.Passes)
                {
                    pass.Apply();
                    switch (_type)
                    {
                        case Type.PosCol:
                            // The whole vertex array is offered to the draw, and the triangle
                            // count is two per quad. For example, 3 quads draw 6 triangles from 18
                            // indices over 12 vertices.
                            _program.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, _vertPosColArray, 0, _vertPosColArray.Length, _indiiArray, 0, _indiiArrayLength3);
                            break;
                        case Type.PosNormTex:
                            _program.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, _vertPosNormTexArray, 0, _vertPosNormTexArray.Length, _indiiArray, 0, _indiiArrayLength3);
                            break;
                        case Type.PosColTex:
                            _program.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, _vertPosColTexArray, 0, _vertPosColTexArray.Length, _indiiArray, 0, _indiiArrayLength3);
                            break;
                        case Type.PosNormCol:
                            _program.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, _vertPosNormColArray, 0, _vertPosNormColArray.Length, _indiiArray, 0, _indiiArrayLength3);
                            break;
                        case Type.PosNormColTex:
                            _program.GraphicsDevice.DrawUserIndexedPrimitives(PrimitiveType.TriangleList, _vertPosNormColTexArray, 0, _vertPosNormColTexArray.Length, _indiiArray, 0, _indiiArrayLength3);
                            break;
                        default:
                            Log.Error("Not supported for type: " + _type.ToString());
                            break;
                    }
                }
                // This undo step runs only when every pass has finished. An exception jumps to the
                // catch below and skips it, which leaves vertex colour off or the texture still
                // bound on the shared effect.
                switch (_type)
                {
                    case Type.PosNormTex:
                        _graphics._basicEffect.VertexColorEnabled = true;
                        if (_texture != null)
                        {
                            _graphics.ClearBasicEffectTexture();
                        }
                        break;
                    case Type.PosColTex:
                        if (_texture != null)
                        {
                            _graphics.ClearBasicEffectTexture();
                        }
                        break;
                    case Type.PosNormColTex:
                        if (_texture != null)
                        {
                            _graphics.ClearBasicEffectTexture();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Drawing errors are logged and not rethrown, so a failed draw does not propagate
                // to the caller of Render.
                Log.Exception(ex);
            }
        }

        /// <summary>
        /// Drops the vertex and index arrays, returning the list to the not-set-up state in which
        /// setters log errors and Render draws nothing. _numQuads, _type and _texture are left as
        /// they are, so the list keeps its format and texture and can be reallocated with
        /// SetNumQuads.
        /// </summary>
        public void Destroy()
        {
            _indiiArray = null;
            _indiiArrayLength3 = 0;
            _vertPosColArray = null;
            _vertPosNormTexArray = null;
            _vertPosColTexArray = null;
            _vertPosNormColArray = null;
            _vertPosNormColTexArray = null;
        }
    }
}
