/*
 * Parses a text model file line by line into per-part flat position, normal and texture-coordinate
 * float arrays, then loads each part's texture. LoadFile reads the file twice. The first pass
 * counts lines containing "Mesh " to size the part array. The second pass feeds each line to
 * ParseLine, a state machine on _state that fills the intermediate arrays and tracks brace depth
 * in _level. When a part's data is complete, FillList converts those arrays and DoFillList writes
 * them into the part; LoadFile then sets the part's material, runs the optional callback and calls
 * Reset before the next part.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using Microsoft.Xna.Framework;

namespace Engine
{
    public class XFileParse
    {
        /// <summary>
        /// Set by AllocMemory and cleared by FreeMemory; the GetLastLoadedModelPart accessors log
        /// and return nothing useful while it is false.
        /// </summary>
        private bool _setupOk;
        /// <summary>
        /// Current ParseLine state: 0 scans for the next top-level block, 1 to 21 walk a mesh's
        /// vertices, faces, normals, material list and texture coordinates, 30 and 31 read a
        /// top-level material's texture name, and 40 and 41 read a frame transform matrix.
        /// </summary>
        private sbyte _state;
        /// <summary>
        /// Brace depth: raised by one for each line containing "{" and lowered by one for each line
        /// containing "}". FillList also uses it as the number of frame-matrix slots to combine.
        /// </summary>
        private int _level;
        /// <summary>
        /// One flag per brace depth reached so far, marking which _frameMatrices slots hold a
        /// matrix read from the file. The list only grows, so slot i always lines up with depth i +
        /// 1.
        /// </summary>
        private List<bool> _hasFrameMatrices;
        /// <summary>
        /// Frame matrix per brace depth. An Identity entry is appended the first time a depth is
        /// reached, and state 40 overwrites it with the matrix read from the file.
        /// </summary>
        private List<Matrix> _frameMatrices;
        /// <summary>
        /// 0 until state 11 reads a material count (then 1), and 2 once state 14 meets an inline
        /// "Material" definition. State 10 treats any nonzero value as "material list already
        /// read".
        /// </summary>
        private sbyte _gotMeshMaterials;
        /// <summary>
        /// Slot in _meshMaterials that states 14 to 18 are currently filling; state 18 advances it
        /// after the emissive colour.
        /// </summary>
        private int _curMeshMaterial;
        /// <summary>
        /// Rotation, flip, swap and winding options that FillList and DoFillList apply to every
        /// part. LoadFile replaces it with the caller's value.
        /// </summary>
        private XFile.Convert _convert;
        /// <summary>
        /// Makes the unexpected-state error appear once per part instead of once per line; Reset
        /// clears it.
        /// </summary>
        private bool _displayedError;
        /// <summary>
        /// Set once a part's texture coordinates are fully read, which makes FillList flip UVs and
        /// DoFillList write them. Reset does not clear it, so once set it stays set for the rest of
        /// the load.
        /// </summary>
        private bool _hasTexCoordinates;
        /// <summary>
        /// True when any scale component differs from exactly 1, so FillList runs the scale loop
        /// only when it changes something.
        /// </summary>
        private bool _scaleNeeded;
        /// <summary>
        /// Number of vertices stored so far by state 2; state 21 reuses it as the number of texture
        /// coordinates stored.
        /// </summary>
        private int _travVertices;
        /// <summary>
        /// Number of normals stored by state 7. State 19 treats a nonzero count as proof that this
        /// part's normals were already read before it finishes an untextured part.
        /// </summary>
        private int _travNormals;
        /// <summary>
        /// Number of faces stored by state 4; state 8 resets it so state 9 can reuse it for normal
        /// faces.
        /// </summary>
        private int _travFaces;
        /// <summary>
        /// Count of per-face material indices announced in state 12; state 13 reads exactly this
        /// many.
        /// </summary>
        private int _numMeshMaterialsIndii;
        /// <summary>
        /// The one material index applied to the whole part, taken from the first index state 13
        /// reads; -1 means none read yet. LoadFile falls back to 0 if the value is outside
        /// _meshMaterials.
        /// </summary>
        private int _meshMaterialsIndex;
        /// <summary>
        /// Number of material indices state 13 has consumed so far.
        /// </summary>
        private int _travMeshMaterialsIndii;
        private Vector3 _scale;
        private List<XfpMaterial> _allMaterials;
        /// <summary>
        /// Materials listed inside the current mesh, sized by state 11 and filled by states 14 to
        /// 18. LoadFile copies the colours of the entry at _meshMaterialsIndex into an untextured
        /// part.
        /// </summary>
        private XfpMaterial[] _meshMaterials;
        /// <summary>
        /// Model receiving the parts; its _parts array is created by LoadFile from the first-pass
        /// count.
        /// </summary>
        private XFile _xFile;
        /// <summary>
        /// Part currently being filled; it becomes null after the last part is finished.
        /// </summary>
        private XFile.Part _part;
        /// <summary>
        /// Index of _part within _xFile._parts, advanced by LoadFile each time ParseLine reports a
        /// finished part.
        /// </summary>
        private int _curPart;
        /// <summary>
        /// Top-level materials (name plus texture filename), plus filename-only entries added for
        /// textures named inside a mesh. A part's TexturedMaterialNum indexes this list, and
        /// LoadFile builds texture paths from it.
        /// </summary>
        private List<XfpMaterialNameAndFilename> _materialList;
        /// <summary>
        /// When false, Reset clears only counters and state, so the previous part's mesh materials
        /// and geometry arrays carry over into the next part.
        /// </summary>
        private bool _allowReset;
        /// <summary>
        /// Optional callback run with the finished part's index; a false result stops LoadFile,
        /// which then returns false.
        /// </summary>
        private XFile.PART_LOADED_CB _partParsedFunc;
        /// <summary>
        /// Output file opened by LoadFile when OutputFile was requested; the finalizer closes it if
        /// it is still open.
        /// </summary>
        private File _ofile;

        /// <summary>
        /// When set, LoadFile and FillList write display-list style text for each part to _ofile.
        /// </summary>
        bool _outputFile;
        /// <summary>
        /// When set, the same display-list style text goes to the log instead of a file.
        /// </summary>
        bool _outputToScreen;

        // METHODS ------------------------------------------------

        public void SetAfterPartLoadedCB(XFile.PART_LOADED_CB partParsedCb)
        {
            _partParsedFunc = partParsedCb;
        }

        bool _showLines;

        /// <summary>
        /// Turns on per-line logging in ParseLine and banners in LoadFile. LoadFile turns it off
        /// again at the end of a successful load, so it covers one load only.
        /// </summary>
        public void ShowLines()
        {
            _showLines = true;
        }

        /// <summary>
        /// Must be called before LoadFile, because LoadFile creates the output file only at its
        /// start.
        /// </summary>
        public void OutputFile()
        {
            _outputFile = true;
        }

        /// <summary>
        /// Also read from the start of LoadFile, so it must be set before the load begins.
        /// </summary>
        public void OutputToScreen()
        {
            _outputToScreen = true;
        }
        
        /// <summary>
        /// Counts input lines only while _showLines is set; it supplies the number shown in each
        /// logged line.
        /// </summary>
        uint _lineCount;

        /// <summary>
        /// Leaves the parser unallocated; LoadFile calls AllocMemory itself before parsing.
        /// </summary>
        internal XFileParse()
        {
            _setupOk = false;
            _vertices = null;
            _normals = null;
            _faces = null;
            _normalFaces = null;
            _texCoords = null;
            _texFilename = null;

            _state = 0;
            _level = 0;
            _hasFrameMatrices = null;
            _frameMatrices = null;
            _gotMeshMaterials = 0;
            _curMeshMaterial = 0;

            // A default Convert means _convert is non-null until LoadFile replaces it with the
            // caller's value.
            _convert = new XFile.Convert();
            _displayedError = false;
            _hasTexCoordinates = false;
            _scaleNeeded = false;
            _travVertices = 0;
            _travNormals = 0;
            _travFaces = 0;
            _numMeshMaterialsIndii = 0;
            // -1 marks that no per-face material index has been read yet.
            _meshMaterialsIndex = -1;
            _travMeshMaterialsIndii = 0;

            _allMaterials = null;
            _meshMaterials = null;
            _xFile = null;
            _part = null;
            _curPart = 0;

            // Resets are allowed by default, so each part starts with empty geometry and material
            // arrays.
            _allowReset = true;

            _partParsedFunc = null;

            _showLines = false;
            _lineCount = 0;

            _outputFile = false;
            _outputToScreen = false;
        }

        /// <summary>
        /// Runs on garbage collection: drops the array references and closes the output file if a
        /// load left it open, for example after an early return.
        /// </summary>
        ~XFileParse()
        {
            FreeMemory();

            if (_ofile != null && _ofile.IsOpen() == true)
            {
                _ofile.Close();
            }
        }

        /// <summary>
        /// If arrays from an earlier load are still set, it logs and frees them first. It then
        /// creates the two empty frame-matrix lists, which ParseLine grows one entry per new depth
        /// and FillList indexes without a null check. The geometry arrays stay null because
        /// ParseLine sizes them from counts in the file. It always returns true.
        /// </summary>
        public bool AllocMemory()
        {
            if (_vertices != null || _normals != null || _faces != null || _normalFaces != null || _texCoords != null ||
                _hasFrameMatrices != null || _frameMatrices != null || _allMaterials != null || _meshMaterials != null)
            {
                Log.Error("Memory not freed ok");
                FreeMemory();
            }

            _vertices           = null;
            _normals            = null;
            _faces              = null;
            _normalFaces        = null;
            _texCoords          = null;
            _hasFrameMatrices   = new List<bool>();
            _frameMatrices      = new List<Matrix>();
            _allMaterials       = new List<XfpMaterial>();
            _meshMaterials      = null;

            _setupOk = true;
            return true;
        }

        /// <summary>
        /// Drops the per-load arrays and clears _setupOk. _materialList, _xFile, _part and the
        /// options are left as they are.
        /// </summary>
        public void FreeMemory()
        {
            _vertices = null;
            _normals = null;
            _faces = null;
            _normalFaces = null;
            _texCoords = null;
            _hasFrameMatrices = null;
            _frameMatrices = null;
            _allMaterials = null;
            _meshMaterials = null;

            _setupOk = false;
        }

        // Still need to destroy textures, can't do here cos the drawing engine might be using them'
        public bool LoadFile(XFile xFile, string filename, string path, Vector3 scale, XFile.Convert convert, bool alphaTexs, 
                Texture.AlphaType alphaType, XFile.MATERIAL_OVERWRITE_FUNC materialOverwriteFunc)
        {
            // Returns true only when every line parsed and every referenced texture loaded. On any
            // failure it returns false, and parts already filled stay as they are.
            bool moveOntoNextPart;

            // Alloc memory
            if (AllocMemory() == false)
            {
                Log.ErrorNoMemory();
                return false;
            }

            // Requires a model and a non-empty filename. The path may be empty, in which case
            // texture filenames from the file are used unchanged.
            if (xFile == null || filename.IsEmpty())
            {
                Log.ErrorInternalError();
                return false;
            }

            _xFile = xFile;

            if (_outputFile == true)
            {
                // The output file is deleted and created again, so each load starts with an empty
                // file.
                string outFilename = "/Projects/XFP.Inc";
                File.Delete(outFilename, true);   // Local storage
                _ofile = new File();
                _ofile.CreateFile(outFilename);
            }

            if (_showLines == true)
            {
                Log.InfoShort("##########################################################");
                if (path.HasContent())
                    Log.InfoShort("###  PARSING MODEL     Path: <" + path + ">");
                else
                    Log.InfoShort("###  PARSING MODEL");
                Log.InfoShort("##########################################################");
                Log.InfoShort("###");
            }

            // Line numbering restarts for each load.
            _lineCount = 0;
            
            // Search for Meshes in .x file (_level == 0) to determine how many parts there are
            _curPart = 0;

            // The caller's conversion settings apply to every part of this load, because FillList
            // reads _convert each time it runs.
            _convert = convert;

            _curPart = 0;
            // A new list per load, so TexturedMaterialNum values refer only to materials found in
            // this file.
            _materialList = new List<XfpMaterialNameAndFilename>();

            File f = new File();
            if (f.OpenForReading(filename, true) == false)
            {
                Log.Error("Could not open file <" + filename + ">");
                return false;
            }

            int numParts = 0;

            // First pass: count the parts. Every line containing "Mesh " counts, nested ones
            // included, because depth is not checked. A file with two "Mesh body {" style headers
            // gives numParts = 2, while "MeshNormals {" is not counted because the character after
            // "Mesh" is not a space.
            while (true)
            {
                string lineIn;

                lineIn = f.ReadLine();
                if (lineIn == null)
                    break;

                string lineOut = FormatLine(lineIn);
                if (lineOut.HasContent())
                {
                    // Only interested in top level meshes (ie.  there is one for each part)
                    if (lineOut.Contains("Mesh ") == true)      // Explicitely without _level == 0 check
                    {
                        numParts++;
                    }
                }
            }

            f.Close();      // Not closing causes problems on next open

            // With no meshes the load fails before any parts are created.
            if (numParts == 0)
            {
                Log.Error("Could not find any meshes in model");
                return false;
            }

            // OpenAll stuff for reading
            if (f.OpenForReading(filename, true) == false)      // Should still be accessable, check
            {
                Log.Error("Could not open file a second time <" + filename + ">");
                return false;
            }

            // One Part per counted mesh; the parse loop fills them in order through _curPart.
            xFile._parts = new XFile.Part[numParts];
            for (int i = 0; i < numParts; i++)
            {
                xFile._parts[i] = new XFile.Part();
            }

            _part = xFile._parts[_curPart];

            // Exact comparison with 1.0: a scale of (1, 1, 1) skips scaling, and any other value,
            // even (1, 1, 1.0001), makes FillList scale.
            _scale = scale;
            if (scale.X == 1.0f && scale.Y == 1.0f && scale.Z == 1.0f)
                _scaleNeeded = false;
            else 
                _scaleNeeded = true;

            moveOntoNextPart = true;

            // Header of the text output, with the number of display lists taken from the part
            // count.
            if (_outputFile == true)
            {
                _ofile.WriteLine("\t// generate all display lists for this model");
                _ofile.WriteLine("\tm_display_list_id = glGenLists(" + xFile._parts.Length.ToString() + ");");
                _ofile.WriteLine("");
                _ofile.WriteLine("\t// init the first display list");
                _ofile.WriteLine("\tglNewList(_display_list_id, _COMPILE);");
                _ofile.WriteLine("");
                _ofile.WriteLine("");
            }

            if (_outputToScreen == true)
            {
                Log.InfoShort("    // generate all display lists for this model");
                Log.InfoShort("    mDisplayListId = glGenLists(" + xFile._parts.Length.ToString() + ");");
                Log.InfoShort("");
                Log.InfoShort("    // init the first display list");
                Log.InfoShort("    glNewList(_displayListId, _COMPILE);");
                Log.InfoShort("");
                Log.InfoShort("");
            }

            // Clears counters, and any geometry left over from an earlier load when resets are
            // allowed, before the first line is read.
            Reset(true);

            // Brace depth restarts at 0 for the second pass.
            _level = 0;
            sbyte parseLineRet = 0;

            // Second pass. parseLineRet 0 ends the loop, 1 keeps reading and 2 marks a finished
            // part. At end of file a null line sets 0 without calling ParseLine, so the loop exits
            // to the texture stage instead of returning false.
            do
            {
                // Read data to file
                string lineIn;

                lineIn = f.ReadLine();
                if (lineIn == null)
                {
                    parseLineRet = 0;
                }
                else
                {
                    parseLineRet = 1;
                }

                if (parseLineRet > 0)
                {
                    try
                    {
                        // Any exception thrown while parsing is logged and treated as a parse
                        // failure, for example an index past an array sized from the file's
                        // counts.
                        parseLineRet = ParseLine(lineIn);
                    }
                    catch (System.Exception ex)
                    {
                        Log.Exception(ex);
                        parseLineRet = 0;
                    }

                    // A parse failure stops the load at once; the input file is closed and false
                    // is returned.
                    if (parseLineRet == 0)
                    {
                        f.Close();
                        return false;
                    }
                }

                // A part has just been finished by FillList, so its material is set before moving
                // on.
                if (parseLineRet == 2)
                {
                    moveOntoNextPart = false;

                    // Set up material data for last part
                    if (_part.TexturedMaterialNum >= 0)
                    {
                        _part.Material.Ambient.SetWhite();
                        _part.Material.Diffuse.SetWhite();
                        _part.Material.Specular.SetWhite();
                        _part.Material.Shininess = 127;
                        _part.Material.Emission.SetBlack();
                    }
                    else
                    {
                        if (_meshMaterials != null && _meshMaterials.Length > 0)
                        {
                            // For example, index 3 with only 2 mesh materials is logged and
                            // replaced by material 0.
                            if (_meshMaterialsIndex < 0 || _meshMaterialsIndex >= _meshMaterials.Length)
                            {
                                Log.Error("_meshMaterialsIndex = " + _meshMaterialsIndex + " (" + _meshMaterials.Length + ")");
                                _meshMaterialsIndex = 0;
                            }
                            // The face colour serves as both ambient and diffuse. The specular and
                            // emissive colours are RGB only, so they are given an alpha of 1.
                            _part.Material.Ambient = _meshMaterials[_meshMaterialsIndex].FaceCol;
                            _part.Material.Diffuse = _meshMaterials[_meshMaterialsIndex].FaceCol;
                            _part.Material.Specular.SetFrom(_meshMaterials[_meshMaterialsIndex].SpecularCol, 1.0f);
                            _part.Material.Shininess = _meshMaterials[_meshMaterialsIndex].Shininess;
                            _part.Material.Emission.SetFrom(_meshMaterials[_meshMaterialsIndex].EmmisiveCol, 1.0f);

                            if (_showLines == true)
                            {
                                Log.InfoShort("Material:  " + _meshMaterials[_meshMaterialsIndex].ToString());
                            }
                        }
                        else
                        {
                            // With no mesh materials, the error is logged and the part keeps
                            // whatever material it already had.
                            Log.Error("No mesh materials");
                        }
                    }

                    if (_showLines == true)
                    {
                        Log.InfoShort("###");
                        Log.InfoShort("###  END PART " + _curPart + "  ##########################################");
                        Log.InfoShort("###");
                    }

                    // Check for next part
                    if (_partParsedFunc != null && _partParsedFunc(_curPart) == false)
                    {
                        f.Close();
                        return false;
                    }

                    _curPart++;

                    // After the last part _curPart equals the array length, which is allowed; only
                    // a value beyond that is an internal error.
                    if (_curPart > xFile._parts.Length)
                    {
                        Log.ErrorInternalError();
                        f.Close();
                        return false;
                    }

                    // If parts remain, it moves to the next part and clears all per-part data.
                    // After the last part, _part becomes null and Reset(false) keeps the geometry
                    // arrays, so they still hold the final part's data.
                    if (xFile._parts != null && _curPart < xFile._parts.Length)
                    {
                        moveOntoNextPart = true;

                        _part = xFile._parts[_curPart];
                        Reset(true);
                    }
                    else
                    {
                        _part = null;
                        Reset(false);
                    }

                    // Start a new display list
                    if (_outputFile == true)
                    {
                        _ofile.WriteLine("");
                        _ofile.WriteLine("\t// end current list");
                        _ofile.WriteLine("\tglEndList();");
                        _ofile.WriteLine("");
                        _ofile.WriteLine("");
                        _ofile.WriteLine("");
                        _ofile.WriteLine("");
                        _ofile.WriteLine("");
                        _ofile.WriteLine("");
                        _ofile.WriteLine("\t// init the next display list");
                        _ofile.WriteLine("\tglNewList(_display_list_id+" + _curPart + ", _COMPILE);");
                        _ofile.WriteLine("");
                        _ofile.WriteLine("");
                    }

                    if (_outputToScreen == true)
                    {
                        Log.InfoShort("");
                        Log.InfoShort("    // end current list");
                        Log.InfoShort("    glEndList();");
                        Log.InfoShort("");
                        Log.InfoShort("");
                        Log.InfoShort("");
                        Log.InfoShort("");
                        Log.InfoShort("");
                        Log.InfoShort("");
                        Log.InfoShort("    // init the next display list");
                        Log.InfoShort("    glNewList(_displayListId+" + _curPart + ", _COMPILE);");
                        Log.InfoShort("");
                        Log.InfoShort("");
                    }

                }
            } while (parseLineRet > 0);

            // Reached at end of file: each part counted in the first pass has had its chance to be
            // filled.
            f.Close();

            if (_showLines == true)
            {
                Log.InfoShort("###");
                Log.InfoShort("##########################################################");
                Log.InfoShort("###  END MODEL  ##########################################");
                Log.InfoShort("##########################################################");
                Log.InfoShort("###");
            }


            // Load textures
            if (xFile._parts == null || xFile._parts.Length == 0)
            {
                Log.Error("No parts.");
                return false;
            }

            // Texture stage. For each part with a valid TexturedMaterialNum, the path is the
            // overwrite callback's result if it is not null, otherwise path + "/" + filename,
            // otherwise the bare filename. For example, path "models" and filename "skin.png" give
            // "models/skin.png".
            for (int i = 0; i < xFile._parts.Length; i++)
            {
                XFile.Part tp = xFile._parts[i];

                if (tp.TexturedMaterialNum >= 0 && tp.TexturedMaterialNum < _materialList.Count)
                {
                    // Load texture
                    bool overwrite = false;
                    string texPath = "";

                    if (materialOverwriteFunc != null)
                    {
                        // The callback receives the model, the part index, the base path and the
                        // filename found in the file; returning null keeps the default path.
                        string overwrittenFilename = materialOverwriteFunc(xFile, i, path, _materialList[tp.TexturedMaterialNum].Filename);
                        if (overwrittenFilename != null)
                        {
                            overwrite = true;
                            texPath = overwrittenFilename;
                        }
                    }

                    if (overwrite == false)
                    {
                        if (path.HasContent())
                        {
                            texPath = path + "/" + _materialList[tp.TexturedMaterialNum].Filename;
                        }
                        else
                        {
                            texPath = _materialList[tp.TexturedMaterialNum].Filename;
                        }
                    }

                    // When the callback returns an empty string, the part's existing texture is
                    // destroyed and the part is marked untextured.
                    if (overwrite == true && texPath.IsEmpty())
                    {
                        if (tp.TexP != null)
                        {
                            tp.TexP.Destroy();
                            tp.TexP = null;
                        }
                        tp.TexturedMaterialNum = -1;
                    }
                    else if (texPath.HasContent())
                    {
                        // An existing Texture object on the part is reused and loaded again.
                        if (tp.TexP == null)
                        {
                            tp.TexP = new Texture(_xFile._program);
                        }

                        // A texture that fails to load stops the whole load; textures already
                        // loaded for earlier parts stay loaded.
                        if (tp.TexP.Load(texPath, alphaTexs, alphaType) == false)
                        {
                            Log.Error("Could not load texture <" + texPath + "> for part " + i + " of model");
                            tp.TexP = null;
                            return false;
                        }
                    }
                    else
                    {
                        // Without an override and with an empty filename in the material, the part
                        // ends up without a texture object.
                        tp.TexP = null;
                    }

                }
            }

            if (_showLines == true)
            {
                Log.InfoShort("###");
                Log.InfoShort("##########################################################");
                Log.InfoShort("###  END TEXTURES  #######################################");
                Log.InfoShort("##########################################################");
                Log.InfoShort("###");

                Log.InfoShort("##########################################################");
                Log.InfoShort("##########################################################");
                Log.InfoShort("##########################################################");
                Log.InfoShort(" ");

                // Line logging covers one load only; the next load is quiet unless ShowLines is
                // called again.
                _showLines = false;
            }

            // Closes the last display list in the text output and closes the file.
            if (_outputFile == true)
            {
                _ofile.WriteLine("");
                _ofile.WriteLine("\t// end current list");
                _ofile.WriteLine("\tglEndList();");
                _ofile.WriteLine("");
                _ofile.Close();
            }

            if (_outputToScreen == true)
            {
                Log.InfoShort("");
                Log.InfoShort("    // end current list");
                Log.InfoShort("    glEndList();");
                Log.InfoShort("");
                Log.InfoShort("");
                Log.InfoShort("");
                Log.InfoShort("");
            }

            return true;
        }

        /// <summary>
        /// With false, Reset keeps the previous part's mesh materials and geometry, so later parts
        /// can reuse them.
        /// </summary>
        public void AllowReset(bool allowReset)
        {
            _allowReset = allowReset;
        }

        /// <summary>
        /// Counters, the state and the error flag are always cleared. When resets are allowed,
        /// _meshMaterials is also cleared, and with incMeshData the geometry arrays too.
        /// </summary>
        public void Reset(bool incMeshData)
        {
            _state = 0;
            _gotMeshMaterials = 0;
            _curMeshMaterial = 0;
            _displayedError = false;
            _travVertices = 0;
            _travNormals = 0;
            _travFaces = 0;
            _travMeshMaterialsIndii = 0;

            // An early return here keeps _meshMaterials and all geometry arrays.
            if (_allowReset == false)
            {
                return;
            }

            _meshMaterials = null;

            if (incMeshData == true)
            {
                _vertices = null;
                _normals = null;
                _texCoords = null;
                _faces = null;
                _normalFaces = null;
            }
        }

        /// <summary>
        /// Format line in and make available for sorting
        /// </summary>
        /// <returns>Formatted line, empty line if it only holds whitespace, null if the input is empty</returns>
        public string FormatLine(string strIn)
        {
            // Null or empty input gives null; ParseLine treats that as a blank line.
            if (strIn.IsEmpty())
                return null;

            string lineOut;

            // Only leading tabs and spaces are removed. For example, "\t\t 1.0;2.0;3.0;;\r"
            // becomes "1.0;2.0;3.0;;". Inner tabs become single spaces and trailing spaces remain,
            // so the anchored number patterns will not match a line that ends in a space.
            lineOut = strIn.TrimStart(new char[] {'\t', ' '});
            // A line of only tabs and spaces returns "", which callers skip as blank.
            if (lineOut.IsEmpty())
                return "";

            lineOut = lineOut.Replace("\t", " ");
            lineOut = lineOut.TrimEnd(new char[] {'\n', '\r'});

            return lineOut;
        }

        /// <summary>
        /// Returns: 0 = end of file, 1 = more parsing, 2 = end of part reached
        /// </summary>
        /// <returns>Returns: 0 = end of file, 1 = more parsing, 2 = end of part reached</returns>
        public sbyte ParseLine(string strIn)
        {
            // A null line means end of input.
            if (strIn == null)
                return 0;

            if (_showLines == true)
            {
                // The count is taken before the blank-line check, so logged numbers match the
                // physical line numbers in the file.
                _lineCount++;
            }

            string strOut;
            strOut = FormatLine(strIn);
            // Blank lines change neither the level nor the state.
            if (strOut.IsEmpty())
            {
                return 1;
            }

            if (_showLines == true)
            {
                // Lines read in state 0 are not logged, so only lines inside a block being read
                // appear.
                if (_lineCount > 0 && _state > 0)        // Suppress frame stuff
                {
                    Log.InfoShort("### LC: " + _lineCount + "  ST: " + _state + "  LE: " + _level + "     " + strOut);
                }
            }

            // Track levels
            if (strOut.Contains("{") == true)
            {
                // Each line changes the level by at most one in each direction. A line holding
                // both braces, such as "{ Material01 }", leaves it unchanged. The first time a
                // depth is reached it gets its own frame-matrix slot.
                _level++;
                // Growing the lists here keeps index _level - 1 valid for state 40 and the loop in
                // FillList.
                if (_frameMatrices.Count < _level)
                    _frameMatrices.Add(Matrix.Identity);
                if (_hasFrameMatrices.Count < _level)
                    _hasFrameMatrices.Add(false);
            }
            if (strOut.Contains("}") == true)
            {
                // A negative level is logged but parsing continues.
                _level--;
                if (_level < 0)
                    Log.Error("Level: " + _level);
            }

            // The brace tracking above has already counted this line, so states that test for
            // braces see the updated level.
            switch (_state)
            {
                // In state 0, "Mesh " starts a mesh and "Material " starts a top-level material.
                // The _state == 0 test stops a frame header from being taken once another test on
                // this line has already changed the state.
                case 0:     // Looking for next group

                    if (strOut.StartsWith("Mesh ") == true)
                    {
                        _state = 1;     // Get number of vertices
                    }

                    if (strOut.StartsWith("Material ") == true)
                    {
                        // The name comes from the header; "Material Skin {" adds an entry named
                        // "Skin" with no filename yet, and state 30 then looks for its texture. If
                        // the header does not match, no entry is added, but the state still moves
                        // to 30.
                        Regex reg = new Regex("Material (.+) \\{");

                        Match m = reg.Match(strOut);
                        if (m.Success == true)
                        {
                            _materialList.Add(new XfpMaterialNameAndFilename() {Name = m.Groups[1].Value});
                        }

                        _state = 30;     // Get filename
                    }

                    if (_state == 0 && strOut.StartsWith("FrameTransformMatrix {") == true)
                    {
                        _state = 40;
                    }

                    break;  // 0

                // Waits for the vertex count line, for example "8;" gives 8. Non-matching lines
                // are logged and the state stays the same.
                case 1:     // Reading vertices
                {
                    int numVertices;

                    if (ReadIntFromLine(strOut, out numVertices, true) == true)
                    {
                        // intRegex accepts digits only, so this test only ever rejects a count of
                        // 0.
                        if (numVertices <= 0)
                        {
                            Log.Error("No vertices");
                            return 0;
                        }
                        _vertices = new Vector3[numVertices];

                        _travVertices = 0;

                        _state = 2;
                    }
                }
                    break;  // 1

                // Each "x;y;z;," line fills the next vertex, for example "1.0;2.0;3.0;," gives (1,
                // 2, 3). Lines that do not match are logged and skipped without advancing. After
                // the last vertex the state moves to the face count.
                case 2:     // Vertices
                {
                    float f1, f2, f3;

                    if (ReadThreeFloatsFromLine(strOut, out f1, out f2, out f3, true) == true)
                    {
                        _vertices[_travVertices].X = f1;
                        _vertices[_travVertices].Y = f2;
                        _vertices[_travVertices].Z = f3;
                        _travVertices++;

                        if (_travVertices >= _vertices.Length)
                        {
                            _state = 3;
                        }
                    }
                }
                    break;  // 2              

                // The face count sizes _faces, for example "12;" gives 12 faces.
                case 3:     // Num faces
                {
                    int numFaces;

                    if (ReadIntFromLine(strOut, out numFaces, true) == true)
                    {
                        if (numFaces <= 0)
                        {
                            Log.Error("No faces");
                            return 0;
                        }

                        _faces = new XfpFace[numFaces];

                        _travFaces = 0;

                        _state = 4;
                    }
                }
                    break;  // 3

                // A face line is "3;a,b,c;," for a triangle or "4;a,b,c,d;," for a quad; only the
                // first two characters are checked to pick the form. Any other leading count, such
                // as "5;" or "10;", stops the parse.
                case 4:     // Faces
                {
                    if (strOut.Length > 2 && strOut[0] == '3' && strOut[1] == ';')
                    {
                        int v1, v2, v3;
                        if (ReadThreeIntsFromLine(strOut.Substring(2), out v1, out v2, out v3, true) == true)
                        {
                            // Out-of-range indices are logged, but _travFaces still advances, so
                            // that slot keeps its default value with NumPoints 0. DoFillList later
                            // rejects such a slot.
                            if (v1 >= 0 && v1 < _vertices.Length && v2 >= 0 && v2 < _vertices.Length && v3 >= 0 && v3 < _vertices.Length)
                            {
                                _faces[_travFaces] = new XfpFace() {NumPoints = 3, V1 = v1, V2 = v2, V3 = v3};
                            }
                            else
                            {
                                Log.Error("Bad face vertices: " + strOut);
                            }
                        }
                    }
                    else if (strOut.Length > 2 && strOut[0] == '4' && strOut[1] == ';')
                    {
                        int v1, v2, v3, v4;
                        if (ReadFourIntsFromLine(strOut.Substring(2), out v1, out v2, out v3, out v4, true) == true)
                        {
                            if (v1 >= 0 && v1 < _vertices.Length && v2 >= 0 && v2 < _vertices.Length && v3 >= 0 && v3 < _vertices.Length && v4 >= 0 && v4 < _vertices.Length)
                            {
                                _faces[_travFaces] = new XfpFace() {NumPoints = 4, V1 = v1, V2 = v2, V3 = v3, V4 = v4};
                            }
                            else
                            {
                                Log.Error("Bad face vertices: " + strOut);
                            }
                        }
                    }
                    else
                    {
                        Log.Error("<" + strOut[0] + "> point faces not supported");
                        return 0;
                    }

                    _travFaces++;
                    // After the last face, state 5 looks for either the normals or the material
                    // list.
                    if (_travFaces >= _faces.Length)
                    {
                        _state = 5;
                    }
                }
                    break;  // 4

                // Lines other than these two headers are passed over, so blocks between the faces
                // and these headers are ignored. Either header can come first; the other is picked
                // up later through state 10 or state 19.
                case 5:     // Normals
                {
                    if (strOut.Contains("MeshNormals ") == true)  // MeshNormals // Number of Normals    // Normals    // MeshNormalsFaces // Number of faces   // faces
                    {
                        _state = 6;
                    }
                    if (strOut.Contains("MeshMaterialList ") == true)  // MeshMaterialList // MeshMaterials	// FaceIndexes
                    {
                        _state = 11;
                    }
                }
                    break;  // 5

                // Entered from state 5 or from state 19, whichever way the normals header is
                // found.
                case 6:     // Num normals
                {
                    int numNormals;

                    if (ReadIntFromLine(strOut, out numNormals, true) == true)
                    {
                        if (numNormals <= 0)
                        {
                            Log.Error("No normals");
                            return 0;
                        }

                        _normals = new Vector3[numNormals];

                        _travNormals = 0;

                        _state = 7;
                    }
                }
                    break;  // 6

                // Each normal is normalized as it is read, for example (0, 0, 2) becomes (0, 0,
                // 1).
                case 7:     // Normals
                {
                    float f1, f2, f3;

                    if (ReadThreeFloatsFromLine(strOut, out f1, out f2, out f3, true) == true)
                    {
                        _normals[_travNormals].X = f1;
                        _normals[_travNormals].Y = f2;
                        _normals[_travNormals].Z = f3;
                        _normals[_travNormals].Normalize();
                        _travNormals++;

                        if (_travNormals >= _normals.Length)
                        {
                            _state = 8;
                        }
                    }
                }
                    break;  // 7

                // The normal-face count must equal the face count, because DoFillList indexes
                // _normalFaces with the face index.
                case 8:     // Num faces
                {
                    int numFaces;

                    if (ReadIntFromLine(strOut, out numFaces, true) == true)
                    {
                        if (numFaces != _faces.Length)
                        {
                            Log.Error("Num normal faces (" + numFaces + ") != num faces (" + _faces.Length + ").");
                            return 0;
                        }

                        _normalFaces = new XfpFace[numFaces];

                        _travFaces = 0;

                        _state = 9;
                    }
                }
                    break;  // 8

                // Same face format as state 4, but the indices are checked against _normals.
                case 9:     // Faces
                {
                    if (strOut.Length > 2 && strOut[0] == '3' && strOut[1] == ';')
                    {
                        int v1, v2, v3;
                        if (ReadThreeIntsFromLine(strOut.Substring(2), out v1, out v2, out v3, true) == true)
                        {
                            if (v1 >= 0 && v1 < _normals.Length && v2 >= 0 && v2 < _normals.Length && v3 >= 0 && v3 < _normals.Length)
                            {
                                _normalFaces[_travFaces] = new XfpFace() {NumPoints = 3, V1 = v1, V2 = v2, V3 = v3};
                            }
                            else
                            {
                                Log.Error("Bad normal face vertices: " + strOut);
                            }
                        }
                    }
                    else if (strOut.Length > 2 && strOut[0] == '4' && strOut[1] == ';')
                    {
                        int v1, v2, v3, v4;
                        if (ReadFourIntsFromLine(strOut.Substring(2), out v1, out v2, out v3, out v4, true) == true)
                        {
                            if (v1 >= 0 && v1 < _normals.Length && v2 >= 0 && v2 < _normals.Length && v3 >= 0 && v3 < _normals.Length && v4 >= 0 && v4 < _normals.Length)
                            {
                                _normalFaces[_travFaces] = new XfpFace() {NumPoints = 4, V1 = v1, V2 = v2, V3 = v3, V4 = v4};
                            }
                            else
                            {
                                Log.Error("Bad normal face vertices: " + strOut);
                            }
                        }
                    }
                    else
                    {
                        Log.Error("<" + strOut[0] + "> point normal faces not supported");
                        return 0;
                    }

                    _travFaces++;
                    // _faces.Length equals _normalFaces.Length here because state 8 required it.
                    if (_travFaces >= _faces.Length)
                    {
                        // Fill normals list
                        _state = 10;
                    }
                }
                    break;  // 9

                // There are either no textures (ie. it is a material) (_gotMeshMaterials = 1)
                // Or there are and they need to be ignored (_gotMeshMaterials = 2)  
                // Or the mesh needs to skip past stuff (not sure why this isn't the same as _gotMeshMaterials = 2)
                // In any case, if section not present _gotMeshMaterials will already be zero
                case 10:
                {
                    // If the material list came first, the normals block has just ended: an
                    // untextured part finishes on this line, and a textured part waits for
                    // "MeshTextureCoords". If normals came first, the state waits for
                    // "MeshMaterialList" and then goes to 11.
                    if (_gotMeshMaterials > 0)       // Got MeshMaterialList
                    {
                        // Either in this group, or don't rely on groups
                        if (_part.TexturedMaterialNum < 0)
                        {
                            // Found whole part - easy? (there is no list of indexes to parse)
                            if (FillList() == false)
                            {
                                return 0;
                            }

                            return 2;
                        }
                        else
                        {
                            if (strOut.Contains("MeshTextureCoords ") == true)
                            {
                                _state = 20;
                            }
                        }

                    }
                    else if (strOut.Contains("MeshMaterialList ") == true)
                    {
                        _state++;        // Move on so don't waste time checking for MeshMaterialList all the time
                    }
                }
                    break; // 10

                // Material count for this mesh's list; it sizes _meshMaterials and marks the list
                // as read.
                case 11:    // Number materials
                {
                    int numMaterials;

                    if (ReadIntFromLine(strOut, out numMaterials, true) == true)
                    {
                        if (numMaterials <= 0)
                        {
                            Log.Error("No mesh materials");
                            return 0;
                        }

                        _curMeshMaterial = 0;
                        _meshMaterials = new XfpMaterial[numMaterials];
                        _gotMeshMaterials = 1;
                        _state++;
                    }
                }
                    break;  // 11

                // Number of per-face material indices that follow. The index is cleared to -1 so
                // that state 13 takes the first value it reads.
                case 12: // Number of indices required to parse for following materials
                {
                    int numIndii;

                    if (ReadIntFromLine(strOut, out numIndii, true) == true)
                    {
                        _numMeshMaterialsIndii = numIndii;
                        _travMeshMaterialsIndii = 0;
                        _meshMaterialsIndex = -1;       // Invalid
                        _state++;
                    }
                }
                    break;  // 12

                // Only one material per part is used: the first index is kept, and a different
                // later index is logged and ignored. For example, indices 0, 0, 1 keep 0 and warn
                // about 1.
                case 13:    // Indii
                {
                    int index;

                    if (ReadIntFromLine(strOut, out index, true) == true)
                    {
                        if (_meshMaterialsIndex < 0)
                        {
                            _meshMaterialsIndex = index;
                        }
                        else if (index != _meshMaterialsIndex)
                        {
                            Log.Error("Warning more than one material defined in a mesh - not supported yet. (" + index + ", " + _meshMaterialsIndex + ").");
                        }

                        _travMeshMaterialsIndii++;
                        // After the last index, state 14 expects the material definitions or
                        // references.
                        if (_travMeshMaterialsIndii >= _numMeshMaterialsIndii)
                        {
                            if (strOut.StartsWith("Material ") == true)
                            {
                                _state = 15;
                            }
                            else
                            {
                                _state = 14;
                            }
                        }
                    }
                }
                    break;  // 13

                case 14:    // Actual Material definitions   {
                    // Two forms are accepted. An inline "Material Name {" definition goes to state
                    // 15 to read colours. A "{ Name }" reference to a top-level material links the
                    // part into _materialList and goes to state 19. Any other line in this state
                    // stops the parse with an error.
                    if (strOut.StartsWith("Material ") == true)
                    {
                        _state = 15;
                        _gotMeshMaterials = 2;

                        if (_meshMaterials == null || _meshMaterials.Length == 0)
                        {
                            Log.Error("No mesh materials");
                            return 0;
                        }
                        if (_curMeshMaterial < 0 || _curMeshMaterial >= _meshMaterials.Length)
                        {
                            Log.Error ("Invalid cur material num (" + _curMeshMaterial + ", " + _meshMaterials.Length + ")");
                            return 0;
                        }
                        // For example, "Material Red {" names the current slot "Red" and records
                        // its position in the list.
                        Regex reg = new Regex("^Material (.+) {$");
                        Match m = reg.Match(strOut);
                        if (m.Success == true)
                        {
                            _meshMaterials[_curMeshMaterial].Name = m.Groups[1].Value;
                            _meshMaterials[_curMeshMaterial].MeshMatNum = _curMeshMaterial;
                        }
                        else
                        {
                            Log.Error ("Bad mesh material definition: " + strOut);
                            return 0;
                        }
                    }
                    else
                    {
                        if (_meshMaterials == null || _meshMaterials.Length == 0)
                        {
                            Log.Error("No mesh materials");
                            return 0;
                        }
                        if (_curMeshMaterial < 0 || _curMeshMaterial >= _meshMaterials.Length)
                        {
                            Log.Error ("Invalid cur material num (" + _curMeshMaterial + ", " + _meshMaterials.Length + ")");
                            return 0;
                        }

                        // For example, "{ Skin }" gives the name "Skin", which is then looked up
                        // among the top-level materials.
                        Regex reg = new Regex("^{ (.+) }$");
                        Match m = reg.Match(strOut);
                        if (m.Success == true)
                        {
                            _meshMaterials[_curMeshMaterial].Name = m.Groups[1].Value;
                            _meshMaterials[_curMeshMaterial].MeshMatNum = _curMeshMaterial;
                        }
                        else
                        {
                            Log.Error ("Bad mesh material definition 2: " + strOut);
                            return 0;
                        }

                        // Get and check material filename
                        if (_meshMaterials[_curMeshMaterial].Name.HasContent())
                        {
                            _part.TexturedMaterialNum = -1;
                            // If the name appears more than once, the last match wins. With no
                            // match the part stays at -1 and is treated as untextured.
                            for (int i = 0; i < _materialList.Count; i++)
                            {
                                if (_meshMaterials[_curMeshMaterial].Name.Is(_materialList[i].Name))
                                {
                                    _part.TexturedMaterialNum = i;
                                }
                            }
                            if (_part.TexturedMaterialNum == -1)
                            {
                                Log.Error("Could not find _material <" + _meshMaterials[_curMeshMaterial].Name + "> in file");
                            }
                            _state = 19;
                        }
                    }
                    break;  // 14

                // Face colour as RGBA, for example "1.0;0.0;0.0;1.0;;" gives opaque red.
                case 15:    // faceCol
                {
                    float f1, f2, f3, f4;

                    if (ReadFourFloatsFromLine(strOut, out f1, out f2, out f3, out f4, true) == true)
                    {
                        _meshMaterials[_curMeshMaterial].FaceCol = new ColourRGBA(f1, f2, f3, f4);
                        _state++;
                    }
                }
                    break; // 15

                // A single value such as "20.0;" is stored as the material's shininess.
                case 16:    // power
                {
                    float f;

                    if (ReadFloatFromLine(strOut, out f, true) == true)
                    {
                        _meshMaterials[_curMeshMaterial].Shininess = f;
                        _state++;
                    }
                }
                    break; // 16

                case 17:    // spec col
                {
                    float f1, f2, f3;

                    if (ReadThreeFloatsFromLine(strOut, out f1, out f2, out f3, true) == true)
                    {
                        // The file gives the RGB values of the specular colour on this line.
                        _meshMaterials[_curMeshMaterial].SpecularCol = new ColourRGB(f1, f2, f3);
                        _state++;
                    }
                }
                    break; // 17

                // After the emissive colour, the next material slot begins. With 2 materials,
                // finishing the second sets _curMeshMaterial to 2 and moves to state 19; otherwise
                // the state returns to 14 for the next definition.
                case 18:    // emm col
                {
                    float f1, f2, f3;

                    if (ReadThreeFloatsFromLine(strOut, out f1, out f2, out f3, true) == true)
                    {
                        _meshMaterials[_curMeshMaterial].EmmisiveCol = new ColourRGB(f1, f2, f3);
                        _curMeshMaterial++;

                        if (_curMeshMaterial >= _meshMaterials.Length)
                        {
                            _state++;
                        }
                        else
                        {
                            _state = 14;
                        }
                    }
                }
                    break; // 18

                case 19:    // texture file
                {
                    // Search for optional MeshNormals until textures gets included
                    if (strOut.StartsWith("MeshNormals ") == true)
                    {
                        _state = 6;
                    }
                    else if (_part.TexturedMaterialNum >= 0)
                    {
                        if (strOut.StartsWith("MeshTextureCoords ") == true)
                        {
                            _state++;   // 20;
                        }
                    }
                    else
                    {
                        // Get and check material filename
                        if (strOut.StartsWith("TextureFilename ") && strOut.Contains("\""))
                        {
                            // A texture named inside the mesh's own material adds a filename-only
                            // entry and links the part to it. For example, TextureFilename
                            // "wood.png"; records "wood.png". Returning 1 here means later lines
                            // take the textured branch above.
                            Regex reg = new Regex("TextureFilename \"(.+)\";");

                            Match m = reg.Match(strOut);
                            if (m.Success == true)
                            {
                                _texFilename = m.Groups[1].Value;
                                _materialList.Add(new XfpMaterialNameAndFilename() {Filename = _texFilename});
                                _part.TexturedMaterialNum = _materialList.Count - 1;
                                return 1;
                            }
                            else
                            {
                                Log.Error("Bad tex filename: " + strOut);
                                return 0;
                            }
                        }
                        else
                        {
                            // An untextured part whose normals were already read finishes on the
                            // next line that is not a texture filename. Without normals it keeps
                            // waiting for "MeshNormals".
                            if (_travNormals > 0)
                            {
                                if (FillList() == false)
                                {
                                    return 0;
                                }

                                return 2;
                            }
                        }
                    }

                }
                    break; // 19

                // Texture coordinates are stored per vertex, and DoFillList indexes them with
                // vertex indices, so their count must equal the vertex count.
                case 20:    // Tex coord num
                {
                    int numTexCoors;

                    if (ReadIntFromLine(strOut, out numTexCoors, true) == true)
                    {
                        if (numTexCoors != _vertices.Length)
                        {
                            Log.Error("Invalid num. text coordinates (" + numTexCoors + " not " + _vertices.Length + ").");
                            return 0;
                        }

                        _texCoords = new Vector2[numTexCoors];

                        _travVertices = 0;

                        _state++;
                    }
                }
                    break; // 20

                // Each "u;v;," line fills the next coordinate, for example "0.5;0.25;," gives
                // (0.5, 0.25). After the last one the part is converted and finished.
                case 21:    // Tex coords
                {
                    float f1, f2;

                    if (ReadTwoFloatsFromLine(strOut, out f1, out f2, true) == true)
                    {
                        _texCoords[_travVertices].X = f1;
                        _texCoords[_travVertices].Y = f2;
                        _travVertices++;

                        if (_travVertices >= _vertices.Length)
                        {
                            _hasTexCoordinates = true;

                            // Read faces
                            if (FillList() == false)
                            {
                                return 0;
                            }

                            return 2;
                        }
                    }
                }
                    break; // 21

                // Textures
                case 30:    // Find texture filename
                {
                    // Inside a top-level material, a line containing TextureFilename moves to
                    // state 31 to read the quoted name from a later line. A closing brace that
                    // comes first returns to state 0 and leaves the material without a filename.
                    if (strOut.Contains("TextureFilename") == true)
                    {
                        _state++;
                    }
                    if (strOut.Contains("}") == true)
                    {
                        _state = 0;
                    }
                }
                    break; // 30

                case 31:
                {
                    if (_materialList != null && _materialList.Count > 0)
                    {
                        // The filename is the text between the first and last double quote, for
                        // example "skin.png"; gives skin.png.
                        Regex reg = new Regex("\"(.+)\"");

                        Match m = reg.Match(strOut);
                        if (m.Success == true)
                        {
                            _texFilename = m.Groups[1].Value;

                            string matName = _materialList[_materialList.Count - 1].Name;
                            // Entries added from a mesh's own TextureFilename have no name, so if
                            // one of those is the latest entry the parse stops here.
                            if (matName.IsEmpty())
                            {
                                Log.Error("No material name set.");
                                return 0;
                            }

                            // The entry is replaced whole because a struct read from a List is a
                            // copy, so setting its field in place would not change the list.
                            _materialList[_materialList.Count - 1] = new XfpMaterialNameAndFilename() {Name = matName, Filename = _texFilename};

                            _state = 0;
                        }
                        else
                        {
                            Log.Error("Bad name: " + strOut);
                            return 0;
                        }
                    }
                    else
                    {
                        Log.Error("No materials exist.");
                        return 0;
                    }
                }

                    break;  // 31

                case 40:    // FrameTransformMatrix matrix - 16 floats
                    // Not very fast but who cares
                {
                    // The matrix is read only from the line containing ";;", which must hold all
                    // 16 values separated by ", ". A matrix spread over several lines fails here,
                    // because its last line alone has too few values.
                    if (strOut.Contains(";;"))              // End of group
                    {
                        Regex reg = new Regex("(.+), (.+), (.+), (.+), (.+), (.+), (.+), (.+), (.+), (.+), (.+), (.+), (.+), (.+), (.+), (.+);;");

                        Match m = reg.Match(strOut);
                        if (m.Success == true)
                        {
                            // The header's "{" has already raised _level, so the slot is that
                            // block's depth minus one. For example, inside one enclosing frame the
                            // header raises _level from 1 to 2 and the matrix goes into slot 1.
                            int level = _level - 1;

                            if (level < 0 || level >= XFile.MAX_LEVELS)
                            {
                                Log.Error("Invalid level (" + _level + ") for frame transform");
                                return 0;
                            }

                            float[] f = new float[16];

                            for (int i = 0; i < 16; i++)
                            {
                                // The invariant culture makes "1.5" parse the same way whatever
                                // the system locale.
                                if (float.TryParse(m.Groups[i + 1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f[i]) == false)
                                {
                                    Log.Error ("Bad num " + i + " in matrix line: " + strOut);
                                    return 0;
                                }
                            }

                            // Set up matrix
                            Log.ErrorNeedsUpdating();
                            // Values fill the Matrix constructor in file order, M11 through M44.
                            _frameMatrices[level] = new Matrix(f[0], f[1], f[2], f[3], f[4], f[5], f[6], f[7], f[8], f[9], f[10], f[11], f[12], f[13], f[14], f[15]);
                            _hasFrameMatrices[level] = true;
                            // State 41 waits for the matrix block's closing brace.
                            _state++;
                        }
                        else
                        {
                            Log.Error("Bad matrix line: " + strOut);
                            return 0;
                        }
                    }
                }

                    break;  // 40

                case 41:
                {
                    // The closing brace ends the matrix block and returns to scanning.
                    if (strOut.Contains("}") == true)
                    {
                        _state = 0;
                    }
                }

                    break;  // 41

                default:
                    // The state is left unchanged, so every later line of this part lands here
                    // until Reset, while the error is logged only once.
                    if (_displayedError == false)
                    {
                        Log.Error("Unexpected parse state: " + _state);
                        _displayedError = true;
                    }
                    break;
            }

            // 1 means keep reading.
            return 1;
        }

        /// <summary>
        /// The whole line must be digits followed by one ";" or ","; "24;" gives 24. There is no
        /// sign, so negative values never match.
        /// </summary>
        private Regex intRegex = new Regex("^(\\d+)[;|,]$");
        /// <summary>
        /// Everything before the final ";" is taken as the value.
        /// </summary>
        private Regex floatRegex = new Regex("^(.+);$");
        /// <summary>
        /// Used on face lines after the leading "3;" is removed, for example "0,1,2;,".
        /// </summary>
        private Regex threeIntsRegex = new Regex("^(\\d+),(\\d+),(\\d+);[,|;]$");
        /// <summary>
        /// Four indices separated by commas and followed by ";," or ";;".
        /// </summary>
        private Regex fourIntsRegex = new Regex("^(\\d+),(\\d+),(\\d+),(\\d+);[,|;]$");
        /// <summary>
        /// For example "0.5;0.25;," or "0.5;0.25;;".
        /// </summary>
        private Regex twoFloatsRegex = new Regex("^(.+);(.+);[,|;]$");
        /// <summary>
        /// Three values each followed by ";", then "," or ";" ends the line.
        /// </summary>
        private Regex threeFloatsRegex = new Regex("^(.+);(.+);(.+);[,|;]$");
        /// <summary>
        /// Four values, as in a face colour line "1.0;0.0;0.0;1.0;;".
        /// </summary>
        private Regex fourFloatsRegex = new Regex("^(.+);(.+);(.+);(.+);[,|;]$");

        /// <summary>
        /// num is 0 whenever the result is false. Callers ignore a false result and leave the state
        /// unchanged, so the state machine waits for a matching line. A line such as "99999999999;"
        /// matches the pattern but overflows an int, so TryParse fails and false is returned.
        /// </summary>
        private bool ReadIntFromLine(string line, out int num, bool showErrors = false)
        {
            num = 0;

            Match m = intRegex.Match(line);
            if (m.Success == false)
            {
                if (showErrors == true)
                {
                    Log.Error("No int in line: " + line);
                }

                return false;
            }

            if (int.TryParse(m.Groups[1].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out num) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad int in line: " + line);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// NumberStyles.Float with the invariant culture accepts forms such as "-1.5" and "1e-3",
        /// but not "1,5", because thousands separators are not allowed.
        /// </summary>
        private bool ReadFloatFromLine(string line, out float num, bool showErrors = false)
        {
            num = 0;

            Match m = floatRegex.Match(line);
            if (m.Success == false)
            {
                if (showErrors == true)
                {
                    Log.Error("No float in line: " + line);
                }

                return false;
            }

            if (float.TryParse(m.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out num) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad float in line: " + line);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Values are parsed in order and parsing stops at the first failure, so the outputs are
        /// only meaningful when true is returned.
        /// </summary>
        private bool ReadThreeIntsFromLine(string line, out int i1, out int i2, out int i3, bool showErrors = false)
        {
            i1 = 0;
            i2 = 0;
            i3 = 0;

            Match m = threeIntsRegex.Match(line);
            if (m.Success == false)
            {
                if (showErrors == true)
                {
                    Log.Error("No 3 ints in line: " + line);
                }

                return false;
            }

            if (int.TryParse(m.Groups[1].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i1) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad int 1 in line: " + line);
                }

                return false;
            }

            if (int.TryParse(m.Groups[2].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i2) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad int 2 in line: " + line);
                }

                return false;
            }

            if (int.TryParse(m.Groups[3].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i3) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad int 3 in line: " + line);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Same as the three-int reader, with a fourth group.
        /// </summary>
        private bool ReadFourIntsFromLine(string line, out int i1, out int i2, out int i3, out int i4, bool showErrors = false)
        {
            i1 = 0;
            i2 = 0;
            i3 = 0;
            i4 = 0;

            Match m = fourIntsRegex.Match(line);
            if (m.Success == false)
            {
                if (showErrors == true)
                {
                    Log.Error("No 4 ints in line: " + line);
                }

                return false;
            }

            if (int.TryParse(m.Groups[1].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i1) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad int 1 in line: " + line);
                }

                return false;
            }

            if (int.TryParse(m.Groups[2].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i2) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad int 2 in line: " + line);
                }

                return false;
            }

            if (int.TryParse(m.Groups[3].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i3) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad int 3 in line: " + line);
                }

                return false;
            }

            if (int.TryParse(m.Groups[4].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i4) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad int 4 in line: " + line);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Used for texture coordinate lines; the outputs are 0 unless both values parse.
        /// </summary>
        private bool ReadTwoFloatsFromLine(string line, out float f1, out float f2, bool showErrors = false)
        {
            f1 = 0;
            f2 = 0;

            Match m = twoFloatsRegex.Match(line);
            if (m.Success == false)
            {
                if (showErrors == true)
                {
                    Log.Error("No 2 floats in line: " + line);
                }

                return false;
            }

            if (float.TryParse(m.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f1) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad float 1 in line: " + line);
                }

                return false;
            }

            if (float.TryParse(m.Groups[2].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f2) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad float 2 in line: " + line);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Used for vertices, normals, specular and emissive colours.
        /// </summary>
        private bool ReadThreeFloatsFromLine(string line, out float f1, out float f2, out float f3, bool showErrors = false)
        {
            f1 = 0;
            f2 = 0;
            f3 = 0;

            Match m = threeFloatsRegex.Match(line);
            if (m.Success == false)
            {
                if (showErrors == true)
                {
                    Log.Error("No 3 floats in line: " + line);
                }

                return false;
            }

            if (float.TryParse(m.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f1) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad float 1 in line: " + line);
                }

                return false;
            }

            if (float.TryParse(m.Groups[2].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f2) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad float 2 in line: " + line);
                }

                return false;
            }

            if (float.TryParse(m.Groups[3].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f3) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad float 3 in line: " + line);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Used only for a material's face colour.
        /// </summary>
        private bool ReadFourFloatsFromLine(string line, out float f1, out float f2, out float f3, out float f4, bool showErrors = false)
        {
            f1 = 0;
            f2 = 0;
            f3 = 0;
            f4 = 0;

            Match m = fourFloatsRegex.Match(line);
            if (m.Success == false)
            {
                if (showErrors == true)
                {
                    Log.Error("No 4 floats in line: " + line);
                }

                return false;
            }

            if (float.TryParse(m.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f1) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad float 1 in line: " + line);
                }

                return false;
            }

            if (float.TryParse(m.Groups[2].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f2) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad float 2 in line: " + line);
                }

                return false;
            }

            if (float.TryParse(m.Groups[3].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f3) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad float 3 in line: " + line);
                }

                return false;
            }

            if (float.TryParse(m.Groups[4].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f4) == false)
            {
                if (showErrors == true)
                {
                    Log.Error("Bad float 4 in line: " + line);
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs once per finished part and changes the intermediate arrays in place, in this order:
        /// frame matrices, rotations, normal flips, vertex flips, Y/Z swaps, UV flips, scale, then
        /// DoFillList. Order matters: FlipVertices.Y negates the file's Y before SwapVectorsYz
        /// moves it into Z.
        /// </summary>
        private bool FillList()
        {
            bool combineMatrices = false;
            Matrix combineMatrix = Matrix.Identity;

            // If frame matrices are present, transform all points in part
            for (int i = 0; i < _level; i++)
            {
                if (_hasFrameMatrices[i] == true)
                {
                    if (_showLines == true)
                    {
                        Log.InfoShort("###");
                        Log.InfoShort("###   Applying frame matrix level " + i + " to part.");
                        Log.InfoShort("###");
                    }

                    combineMatrices = true;
                    combineMatrix = Matrix.Multiply(_frameMatrices[i], combineMatrix);
                }
            }

            if (combineMatrices == true)
            {
                // Vertices take the full transform, translation included.
                for (uint i = 0; i < _vertices.Length; i++)
                {
                    _vertices[i] = Vector3.Transform(_vertices[i], combineMatrix);
                }

                combineMatrix.M12 = 0.0f;
                combineMatrix.M13 = 0.0f;
                combineMatrix.M14 = 0.0f;

                // Normals are normalized again after the transform.
                for (uint i = 0; i < _normals.Length; i++)
                {
                    _normals[i] = Vector3.Transform(_normals[i], combineMatrix);
                    _normals[i].Normalize();
                }

                // Only the two slots nearest the current depth are cleared. Matrices in outer
                // slots stay flagged and also apply to later parts in the same file.
                if (_level > 0)
                {
                    _hasFrameMatrices[_level - 1] = false;       // Don't apply more than once
                }
                if (_level > 1)
                {
                    _hasFrameMatrices[_level - 2] = false;       // Don't apply more than once
                }
            }


            // Apply rotations
            Matrix combinedMatrix = Matrix.Identity;
            // Only axes with a nonzero angle are added. With RotOrder false the matrix is Rx * Ry
            // * Rz, so X is applied first; with true the order is Z, Y, X. The angles are in
            // radians.
            bool needsTransform = false;

            if (_convert.RotOrder == false)
            {
                if (_convert.Rot.X != 0.0f)
                {
                    Matrix m = Matrix.CreateRotationX(_convert.Rot.X);
                    combinedMatrix = Matrix.Multiply(combinedMatrix, m);
                    needsTransform = true;
                }
                if (_convert.Rot.Y != 0.0f)
                {
                    Matrix m = Matrix.CreateRotationY(_convert.Rot.Y);
                    combinedMatrix = Matrix.Multiply(combinedMatrix, m);
                    needsTransform = true;
                }
                if (_convert.Rot.Z != 0.0f)
                {
                    Matrix m = Matrix.CreateRotationZ(_convert.Rot.Z);
                    combinedMatrix = Matrix.Multiply(combinedMatrix, m);
                    needsTransform = true;
                }
            }
            else
            {
                if (_convert.Rot.Z != 0.0f)
                {
                    Matrix m = Matrix.CreateRotationZ(_convert.Rot.Z);
                    combinedMatrix = Matrix.Multiply(combinedMatrix, m);
                    needsTransform = true;
                }
                if (_convert.Rot.Y != 0.0f)
                {
                    Matrix m = Matrix.CreateRotationY(_convert.Rot.Y);
                    combinedMatrix = Matrix.Multiply(combinedMatrix, m);
                    needsTransform = true;
                }
                if (_convert.Rot.X != 0.0f)
                {
                    Matrix m = Matrix.CreateRotationX(_convert.Rot.X);
                    combinedMatrix = Matrix.Multiply(combinedMatrix, m);
                    needsTransform = true;
                }
            }

            if (needsTransform == true)
            {
                uint i;
                for (i = 0; i < _vertices.Length; i++)
                {
                    _vertices[i] = Vector3.Transform(_vertices[i], combinedMatrix);
                }

                for (i = 0; i < _normals.Length; i++)
                {
                    // Rotation keeps vector length, so normals need no renormalizing here.
                    _normals[i] = Vector3.Transform(_normals[i], combinedMatrix);
                }
            }

            // Invert normals
            if (_convert.FlipNormals.X == true)
            {
                // Each flip negates one component, for example FlipNormals.X turns (1, 2, 3) into
                // (-1, 2, 3).
                for (uint i = 0; i < _normals.Length; i++)
                {
                    _normals[i].X = -_normals[i].X;
                }
            }
            if (_convert.FlipNormals.Y == true)
            {
                for (uint i = 0; i < _normals.Length; i++)
                {
                    _normals[i].Y = -_normals[i].Y;
                }
            }
            if (_convert.FlipNormals.Z == true)
            {
                for (uint i = 0; i < _normals.Length; i++)
                {
                    _normals[i].Z = -_normals[i].Z;
                }
            }

            // Invert vertices
            if (_convert.FlipVertices.X == true)
            {
                // FlipVertices.Z, for example, turns (1, 2, 3) into (1, 2, -3); normals are
                // flipped only by their own settings.
                for (uint i = 0; i < _vertices.Length; i++)
                {
                    _vertices[i].X = -_vertices[i].X;
                }
            }
            if (_convert.FlipVertices.Y == true)
            {
                for (uint i = 0; i < _vertices.Length; i++)
                {
                    _vertices[i].Y = -_vertices[i].Y;
                }
            }
            if (_convert.FlipVertices.Z == true)
            {
                for (uint i = 0; i < _vertices.Length; i++)
                {
                    _vertices[i].Z = -_vertices[i].Z;
                }
            }

            // Swap vertices y and z
            if (_convert.SwapVectorsYz == true)
            {
                // For example, (1, 2, 3) becomes (1, 3, 2). Vertices and normals are swapped by
                // separate settings.
                for (uint i = 0; i < _vertices.Length; i++)
                {
                    float f = _vertices[i].Z;
                    _vertices[i].Z = _vertices[i].Y;
                    _vertices[i].Y = f;
                }
            }

            // Swap normals y and z
            if (_convert.SwapNormalsYz == true)
            {
                for (uint i = 0; i < _normals.Length; i++)
                {
                    float f = _normals[i].Z;
                    _normals[i].Z = _normals[i].Y;
                    _normals[i].Y = f;
                }
            }


            if (_hasTexCoordinates == true)
            {
                // Texture orientations
                if (_convert.FlipTexCoordsU == true)
                {
                    // The loop runs to _vertices.Length because state 20 required the coordinate
                    // count to match it. u becomes 1 - u, so 0.25 becomes 0.75.
                    for (uint i = 0; i < _vertices.Length; i++)
                    {
                        _texCoords[i].X = 1.0f - _texCoords[i].X;
                    }
                }
                if (_convert.FlipTexCoordsV == true)
                {
                    for (uint i = 0; i < _vertices.Length; i++)
                    {
                        _texCoords[i].Y = 1.0f - _texCoords[i].Y;
                    }
                }
            }

            // Apply scales - do this last
            if (_scaleNeeded == true)
            {
                // Scaling last means it acts on the final axes. For example, scale (1, 2, 1) with
                // SwapVectorsYz stretches what the file gave as Z.
                for (uint i = 0; i < _vertices.Length; i++)
                {
                    _vertices[i].X *= _scale.X;
                    _vertices[i].Y *= _scale.Y;
                    _vertices[i].Z *= _scale.Z;
                }
            }

            // Opens the triangle block in the text output before the faces are written.
            if (_outputFile == true)
            {
                _ofile.WriteLine("\t// fill the current display list");
                _ofile.WriteLine("");        // don't mess with vertex positions in here unless you want to emulate T&L
                _ofile.WriteLine("\tglBegin(_TRIANES);");
                _ofile.WriteLine("");
            }

            if (_outputToScreen == true)
            {
                Log.InfoShort("    // fill the current display list");
                Log.InfoShort("");           // don't mess with vertex positions in here unless you want to emulate T&L
                Log.InfoShort("    glBegin(_TRIANES);");
                Log.InfoShort("");
            }


            // DO THE FACES ********************************************
            if (DoFillList() == false)
            {
                // A failure in DoFillList makes ParseLine return 0, which ends the load.
                return false;
            }
            // *********************************************************
            if (_outputFile == true)
            {
                _ofile.WriteLine("\tglEnd();");           // don't mess with vertex positions in here unless you want to emulate T&L
            }
            if (_outputToScreen == true)
            {
                Log.InfoShort("    glEnd();");           // don't mess with vertex positions in here unless you want to emulate T&L
            }

            return true;
        }

        // Expects _vertices and _faces to be set up
        private bool DoFillList()
        {
            // Turns indexed faces into flat per-corner arrays on the part: 9 position floats and 9
            // normal floats per face, and 6 UV floats.
            if (_vertices == null || _vertices.Length == 0)
            {
                Log.Error("No vertices");
                return false;
            }
            if (_faces == null || _faces.Length == 0)
            {
                Log.Error("No faces");
                return false;
            }
            if (_part == null)
            {
                Log.ErrorInternalError();
                return false;
            }

            // The part's arrays must be unset, so each part is filled only once.
            if (_part.VertsPtr != null)
            {
                Log.Error("Memory not free (verts)");
                return false;
            }

            // Three corners per face, for example 12 faces give 108 floats each for positions and
            // normals and 72 for UVs.
            _part.VertsPtr = new float[_faces.Length * 3 * 3];
            if (_part.NormsPtr != null)
            {
                Log.Error("Memory not free (norms)");
                // Asks the model to release the current part's lists before failing.
                FreeCurrentMaterialLists();
                return false;
            }
            _part.NormsPtr = new float[_faces.Length * 3 * 3];
            if (_part.TcsPtr != null)
            {
                Log.Error("Memory not free (tcs)");
                FreeCurrentMaterialLists();
                return false;
            }
            _part.TcsPtr = new float[_faces.Length * 3 * 2];        // Allocate anyway - it gets freed.
            _part.NumFaces = _faces.Length;

            // The same index walks _faces and _normalFaces, pairing each face with its normal
            // face.
            for (int listNormalFacesVIndex = 0; listNormalFacesVIndex < _faces.Length; listNormalFacesVIndex++)
            {
                if (_faces[listNormalFacesVIndex].NumPoints == 3)
                {
                    int source1, source2, source3, nSource1, nSource2, nSource3;

                    // ChangeFaceOrder swaps the second and third corners, which reverses the
                    // winding: (0, 1, 2) becomes (0, 2, 1).
                    if (_convert.ChangeFaceOrder == false)
                    {
                        source1 = _faces[listNormalFacesVIndex].V1;
                        source2 = _faces[listNormalFacesVIndex].V2;
                        source3 = _faces[listNormalFacesVIndex].V3;
                    }
                    else
                    {
                        source1 = _faces[listNormalFacesVIndex].V1;
                        source2 = _faces[listNormalFacesVIndex].V3;
                        source3 = _faces[listNormalFacesVIndex].V2;
                    }

                    // Only upper bounds are checked here; state 4 had already rejected negative
                    // indices.
                    if (source1 >= _vertices.Length || source2 >= _vertices.Length || source3 >= _vertices.Length)
                    {
                        Log.Error("Bad Vertices (" + source1 + ", " + source2 + ", " + source3 + ").");
                        return false;
                    }

                    // The normal corners are reordered the same way, so each corner keeps its own
                    // normal.
                    if (_convert.ChangeFaceOrder == false)
                    {
                        nSource1 = _normalFaces[listNormalFacesVIndex].V1;
                        nSource2 = _normalFaces[listNormalFacesVIndex].V2;
                        nSource3 = _normalFaces[listNormalFacesVIndex].V3;
                    }
                    else
                    {
                        nSource1 = _normalFaces[listNormalFacesVIndex].V1;
                        nSource2 = _normalFaces[listNormalFacesVIndex].V3;
                        nSource3 = _normalFaces[listNormalFacesVIndex].V2;
                    }

                    if (nSource1 >= _normals.Length || nSource2 >= _normals.Length || nSource3 >= _normals.Length)
                    {
                        Log.Error("Bad Normals (" + nSource1 + ", " + nSource2 + ", " + nSource3 + ").");
                        FreeCurrentMaterialLists();
                        return false;
                    }

                    if (_hasTexCoordinates == true)
                    {
                        // XFile.h index num
                        int i1 = listNormalFacesVIndex * 9;     // 3 * 3 - 9 times larger list

                        _part.VertsPtr[i1] = _vertices[source1].X;
                        _part.VertsPtr[i1 + 1] = _vertices[source1].Y;
                        _part.VertsPtr[i1 + 2] = _vertices[source1].Z;
                        _part.VertsPtr[i1 + 3] = _vertices[source2].X;
                        _part.VertsPtr[i1 + 4] = _vertices[source2].Y;
                        _part.VertsPtr[i1 + 5] = _vertices[source2].Z;
                        _part.VertsPtr[i1 + 6] = _vertices[source3].X;
                        _part.VertsPtr[i1 + 7] = _vertices[source3].Y;
                        _part.VertsPtr[i1 + 8] = _vertices[source3].Z;

                        _part.NormsPtr[i1] = _normals[nSource1].X;
                        _part.NormsPtr[i1 + 1] = _normals[nSource1].Y;
                        _part.NormsPtr[i1 + 2] = _normals[nSource1].Z;
                        _part.NormsPtr[i1 + 3] = _normals[nSource2].X;
                        _part.NormsPtr[i1 + 4] = _normals[nSource2].Y;
                        _part.NormsPtr[i1 + 5] = _normals[nSource2].Z;
                        _part.NormsPtr[i1 + 6] = _normals[nSource3].X;
                        _part.NormsPtr[i1 + 7] = _normals[nSource3].Y;
                        _part.NormsPtr[i1 + 8] = _normals[nSource3].Z;

                        i1 = listNormalFacesVIndex * 6;         // 3 * 2 - 6 times larger list
                        // UVs are looked up by vertex index because the file gives one coordinate
                        // per vertex; face 2 writes UV floats 12 to 17.
                        _part.TcsPtr[i1] = _texCoords[source1].X;
                        _part.TcsPtr[i1 + 1] = _texCoords[source1].Y;
                        _part.TcsPtr[i1 + 2] = _texCoords[source2].X;
                        _part.TcsPtr[i1 + 3] = _texCoords[source2].Y;
                        _part.TcsPtr[i1 + 4] = _texCoords[source3].X;
                        _part.TcsPtr[i1 + 5] = _texCoords[source3].Y;

                        if (_outputFile == true)
                        {
                            Log.ErrorNeedsUpdating();
                        }

                        if (_outputToScreen == true)
                        {
                            // Each corner prints as normal, texture coordinate, then vertex.
                            Log.InfoShort("    glNormal3f(" + _normals[nSource1] + ");");
                            Log.InfoShort("    glTexCoord2f(" + _texCoords[source1] + ");");
                            Log.InfoShort("    glVertex3f(" + _vertices[source1] + ");");

                            Log.InfoShort("    glNormal3f(" + _normals[nSource2] + ");");
                            Log.InfoShort("    glTexCoord2f(" + _texCoords[source2] + ");");
                            Log.InfoShort("    glVertex3f(" + _vertices[source2] + ");");

                            Log.InfoShort("    glNormal3f(" + _normals[nSource3] + ");");
                            Log.InfoShort("    glTexCoord2f(" + _texCoords[source3] + ");");
                            Log.InfoShort("    glVertex3f(" + _vertices[source3] + ");");
                        }
                    }
                    else
                    {
                        Log.Error("Not verified ok for non-tex parts");

                        // XFile.h index num
                        int i1 = listNormalFacesVIndex * 9;    // 3 * 3 - size 9 list
                        // Untextured triangles leave their UV slots at the zeros the new array
                        // started with.
                        _part.VertsPtr[i1] = _vertices[source1].X;
                        _part.VertsPtr[i1 + 1] = _vertices[source1].Y;
                        _part.VertsPtr[i1 + 2] = _vertices[source1].Z;
                        _part.VertsPtr[i1 + 3] = _vertices[source2].X;
                        _part.VertsPtr[i1 + 4] = _vertices[source2].Y;
                        _part.VertsPtr[i1 + 5] = _vertices[source2].Z;
                        _part.VertsPtr[i1 + 6] = _vertices[source3].X;
                        _part.VertsPtr[i1 + 7] = _vertices[source3].Y;
                        _part.VertsPtr[i1 + 8] = _vertices[source3].Z;

                        _part.NormsPtr[i1] = _normals[nSource1].X;
                        _part.NormsPtr[i1 + 1] = _normals[nSource1].Y;
                        _part.NormsPtr[i1 + 2] = _normals[nSource1].Z;
                        _part.NormsPtr[i1 + 3] = _normals[nSource2].X;
                        _part.NormsPtr[i1 + 4] = _normals[nSource2].Y;
                        _part.NormsPtr[i1 + 5] = _normals[nSource2].Z;
                        _part.NormsPtr[i1 + 6] = _normals[nSource3].X;
                        _part.NormsPtr[i1 + 7] = _normals[nSource3].Y;
                        _part.NormsPtr[i1 + 8] = _normals[nSource3].Z;

                        if (_outputFile == true)
                        {
                            Log.ErrorNeedsUpdating();
                        }
                    }
                }
                else if (_faces[listNormalFacesVIndex].NumPoints == 4)
                {
                    int source1, source2, source3, source4;

                    if (_convert.ChangeFaceOrder == false)
                    {
                        // For quads, reversing the winding keeps V1 and reverses the rest: (0, 1,
                        // 2, 3) becomes (0, 3, 2, 1).
                        source1 = _faces[listNormalFacesVIndex].V1;
                        source2 = _faces[listNormalFacesVIndex].V2;
                        source3 = _faces[listNormalFacesVIndex].V3;
                        source4 = _faces[listNormalFacesVIndex].V4;
                    }
                    else
                    {
                        source1 = _faces[listNormalFacesVIndex].V1;
                        source2 = _faces[listNormalFacesVIndex].V4;
                        source3 = _faces[listNormalFacesVIndex].V3;
                        source4 = _faces[listNormalFacesVIndex].V2;
                    }

                    if (source1 >= _vertices.Length || source2 >= _vertices.Length || source3 >= _vertices.Length || source4 >= _vertices.Length)
                    {
                        Log.Error("Bad Vertices (" + source1 + ", " + source2 + ", " + source3 + ", " + source4 + ").");
                        return false;
                    }

                    int nSource1, nSource2, nSource3, nSource4;

                    if (_convert.ChangeFaceOrder == false)
                    {
                        nSource1 = _normalFaces[listNormalFacesVIndex].V1;
                        nSource2 = _normalFaces[listNormalFacesVIndex].V2;
                        nSource3 = _normalFaces[listNormalFacesVIndex].V3;
                        nSource4 = _normalFaces[listNormalFacesVIndex].V4;
                    }
                    else
                    {
                        nSource1 = _normalFaces[listNormalFacesVIndex].V1;
                        nSource2 = _normalFaces[listNormalFacesVIndex].V4;
                        nSource3 = _normalFaces[listNormalFacesVIndex].V3;
                        nSource4 = _normalFaces[listNormalFacesVIndex].V2;
                    }

                    if (nSource1 >= _normals.Length || nSource2 >= _normals.Length || nSource3 >= _normals.Length || nSource4 >= _normals.Length)
                    {
                        Log.Error("Bad Normals (" + nSource1 + ", " + nSource2 + ", " + nSource3 + ", " + nSource4 + ").");
                        FreeCurrentMaterialLists();
                        return false;
                    }

                    if (_hasTexCoordinates == true)
                    {
                        Log.Error("Not updated");
                        if (_outputFile == true)
                        {
                            Log.ErrorNeedsUpdating();
                        }
                    }
                    else
                    {
                        Log.Error("Not updated");
                        if (_outputFile == true)
                        {
                            Log.ErrorNeedsUpdating();
                        }
                    }

                    if (_outputFile == true)
                    {
                        Log.ErrorNeedsUpdating();
                    }

                    if (_outputToScreen == true)
                    {
                        Log.InfoShort("    glNormal3f(" + _normals[nSource1] + ")");
                        Log.InfoShort("    glVertex3f(" + _vertices[source1] + ")");
                        Log.InfoShort("    glNormal3f(" + _normals[nSource2] + ")");
                        Log.InfoShort("    glVertex3f(" + _vertices[source2] + ")");
                        Log.InfoShort("    glNormal3f(" + _normals[nSource3] + ")");
                        Log.InfoShort("    glVertex3f(" + _vertices[source3] + ")");
                    }
                }
                else
                {
                    // Any other corner count stops the fill, including 0 from a face slot that
                    // state 4 left unset.
                    Log.Error(_faces[listNormalFacesVIndex].NumPoints + " point faces not supported");
                    FreeCurrentMaterialLists();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Does nothing without a model or when _curPart is outside the parts array; otherwise the
        /// model frees the current part's lists.
        /// </summary>
        private void FreeCurrentMaterialLists()
        {
            if (_xFile == null)
            {
                return;
            }

            if (_xFile._parts == null || _curPart < 0 || _curPart >= _xFile._parts.Length)
            {
                return;
            }

            _xFile.FreePartMaterialLists(_curPart);
        }

        /// <summary>
        /// After a full load these accessors see the final part's arrays, because the last
        /// Reset(false) keeps them.
        /// </summary>
        private int GetLastLoadedModelPartNumVertices()
        {
            if (_setupOk == false)
            {
                Log.Error("Not setup ok.");
                return 0;
            }
            if (_vertices == null)
            {
                Log.Error("No vertices.");
                return 0;
            }

            return _vertices.Length;
        }

        // Access a vertex by index
        private ref Vector3 GetLastLoadedModelPartVertex(int num)
        {
            // Returns by reference so callers can edit the vertex in place. On error it returns
            // the shared dummy, so writes then change only the dummy.
            if (_setupOk == false)
            {
                Log.Error("Not setup ok.");
                return ref _dummyReturnVector3;
            }
            if (_vertices == null)
            {
                Log.Error("No vertices.");
                return ref _dummyReturnVector3;
            }
            if (num < 0 || num >= _vertices.Length)
            {
                Log.Error("Invalid num: " + num + " (" + _vertices.Length + ")");
                return ref _dummyReturnVector3;
            }

            return ref _vertices[num];
        }

        // Get number of normals set
        private int GetLastLoadedModelPartNumNormals()
        {
            // Count of normals in the most recent part, or 0 with an error logged when none exist.
            if (_setupOk == false)
            {
                Log.Error("Not setup ok.");
                return 0;
            }
            if (_normals == null)
            {
                Log.Error("No normals.");
                return 0;
            }

            return _normals.Length;
        }

        // Access a normal by index
        private ref Vector3 GetLastLoadedModelPartNormal(int num)
        {
            // Same checks as the vertex accessor; errors return the shared dummy vector.
            if (_setupOk == false)
            {
                Log.Error("Not setup ok.");
                return ref _dummyReturnVector3;
            }
            if (_normals == null)
            {
                Log.Error("No normals.");
                return ref _dummyReturnVector3;
            }
            if (num < 0 || num >= _normals.Length)
            {
                Log.Error("Invalid num: " + num + " (" + _normals.Length + ")");
                return ref _dummyReturnVector3;
            }

            return ref _normals[num];
        }

        private int GetLastLoadedModelPartNumFaces()
        {
            // Count of faces in the most recent part, or 0 with an error logged.
            if (_setupOk == false)
            {
                Log.Error("Not setup ok");
                return 0;
            }
            if (_faces == null)
            {
                Log.Error("No faces.");
                return 0;
            }

            return _faces.Length;
        }

        private ref XfpFace GetLastLoadedModelPartFace(int num)
        {
            // Returns a face by reference; errors return the shared dummy face.
            if (_setupOk == false)
            {
                Log.Error("Not setup ok");
                return ref _dummyReturnXfpFace;
            }
            if (_faces == null)
            {
                Log.Error("No faces.");
                return ref _dummyReturnXfpFace;
            }
            if (num < 0 || num >= _faces.Length)
            {
                Log.Error("Invalid num: " + num + "(" + _faces.Length + ")");
                return ref _dummyReturnXfpFace;
            }

            return ref _faces[num];
        }

        private ref XfpFace GetLastLoadedModelPartFaceNormals(int num)
        {
            // Normal faces run parallel to _faces, so the same index gives the matching normal
            // face.
            if (_setupOk == false)
            {
                Log.Error("Not setup ok");
                return ref _dummyReturnXfpFace;
            }
            if (_normalFaces == null)
            {
                Log.Error("No normal faces.");
                return ref _dummyReturnXfpFace;
            }
            if (num < 0 || num >= _normalFaces.Length)
            {
                Log.Error("Invalid num: " + num + "(" + _normalFaces.Length + ")");
                return ref _dummyReturnXfpFace;
            }

            return ref _normalFaces[num];
        }

        private ref Vector2 GetLastLoadedModelPartVertexTexCoord(int num)
        {
            // Without texture coordinates, every index returns the same _defaultTexCoords slot.
            if (_setupOk == false)
            {
                Log.Error("Not setup ok");
                return ref _dummyReturnVector2;
            }
            if (_hasTexCoordinates == false)
            {
                return ref _defaultTexCoords;
            }
            if (num < 0 || num >= _texCoords.Length)
            {
                Log.Error("Invalid num: " + num + "(" + _texCoords.Length + ")");
                return ref _dummyReturnVector2;
            }

            return ref _texCoords[num];
        }

        private string GetLastLoadedModelPartMaterialFilename()
        {
            // Returns null when not set up, when there is no current part, or when the part is
            // untextured. After LoadFile completes _part is null, so it then returns null.
            if (_setupOk == false)
            {
                Log.Error("Not setup ok");
                return null;
            }
            if (_part == null)
            {
                Log.Error("No part");
                return null;
            }
            if (_part.TexturedMaterialNum < 0)
            {
                // Not really an error - objects without textures do not need a name
                return null;
            }

            return _materialList[_part.TexturedMaterialNum].Filename;
        }


        // VARIABLES -----------------------------------------------------------


        // MATERIALS ---------------------------------------------------
        public struct XfpMaterial
        {
            /// <summary>
            /// Position of this material within the mesh's material list.
            /// </summary>
            public int MeshMatNum;
            public string Name;
            /// <summary>
            /// Used as both ambient and diffuse when the part is untextured.
            /// </summary>
            public ColourRGBA FaceCol;
            public float Shininess;
            public ColourRGB SpecularCol;
            public ColourRGB EmmisiveCol;

            /// <summary>
            /// Used by the per-line logging in LoadFile.
            /// </summary>
            public override string ToString()
            {
                return MeshMatNum + ": " + Name + ", Fc: " + FaceCol + ", Sh: " + Shininess + ", Sp: " + SpecularCol + ", Em: " + EmmisiveCol + ".";
            }
        }

        // AS READ FROM FILE
        public Vector3[] _vertices;
        /// <summary>
        /// These arrays hold only the current part and are replaced for each part. FillList
        /// converts them in place, so after a part finishes they hold converted values, not the
        /// values read from the file.
        /// </summary>
        public Vector3[] _normals;
        public XfpFace[] _faces, _normalFaces;
        public Vector2[] _texCoords; // u,v tex coords for every vertex
        /// <summary>
        /// The most recent texture filename read, whether from a mesh's own material or from a
        /// top-level material.
        /// </summary>
        public string _texFilename;


        // FACES ---------------------------------------------------
        public struct XfpFace
        {
            /// <summary>
            /// 3 or 4 for faces that were read; 0 in slots that state 4 left unset.
            /// </summary>
            public sbyte NumPoints;
            public int V1, V2, V3, V4;
        }

        /// <summary>
        /// Returned by reference from the face accessors when a lookup fails.
        /// </summary>
        private XfpFace _dummyReturnXfpFace;

        public struct XfpMaterialNameAndFilename
        {
            /// <summary>
            /// Empty for entries created from a texture filename found inside a mesh.
            /// </summary>
            public string Name;
            public string Filename;
        }

        private Vector3 _dummyReturnVector3 = Vector3.Zero;
        private Vector2 _dummyReturnVector2 = Vector2.Zero;
        /// <summary>
        /// Returned for every index when the part has no texture coordinates.
        /// </summary>
        private Vector2 _defaultTexCoords = new Vector2(0.9999f, 0.9999f);
    }
}
