/*
 * Loads a model through XFileParse into an array of parts, then turns each part's flat vertex,
 * normal and texture-coordinate arrays into a TriangleList kept in the parallel _extras array at
 * the same index. Render draws those lists in part order. SetMaterialTextureFromFile swaps a
 * part's texture on both the part and its list. Destroy releases the lists, geometry arrays and
 * textures. LoadFromFile must succeed before textures are set or parts rendered, and each load
 * first destroys the previous model.
 */
using System;
using Microsoft.Xna.Framework;

namespace Engine {
	public class XFile {
		public delegate string MATERIAL_OVERWRITE_FUNC(XFile xf, int partNum, string path, string materialName);
		public delegate bool     PART_LOADED_CB      (int partNum);
		public delegate void     TRANSFORM_VERTS_CB  (Microsoft.Xna.Framework.Vector3 v1, Microsoft.Xna.Framework.Vector3 v2, float f1, float f2);

		public const int NO_TEX_COORDINATES = -9999;
		internal static readonly int MAX_LEVELS = 10;

		internal Program _program;
		internal Part[] _parts;
		private XFileParse _parse;
		private TRANSFORM_VERTS_CB _transformVertsCb;
		/// <summary>
		/// After a successful load this has the same length and order as _parts; entries stay
		/// without a list for parts that had no usable geometry.
		/// </summary>
		private PartExtra[] _extras;

		public XFile(Program program) {
			_program = program;
			_parse = null;
			_extras = null;
			Init();
		}
		
		/// <summary>
		/// The finalizer runs the same teardown as an explicit Destroy call.
		/// </summary>
		~XFile() {
			Destroy();
		}

		/// <summary>
		/// Logs and returns false when no parts exist or the index lies outside 0 to Length - 1.
		/// </summary>
		public bool CheckPartNum(string funcName, int part) {
			if(_parts == null) {
				Log.Error("Parts are not created.");
				return false;
			}

			if(part < 0 || part >= _parts.Length) {
				Log.Error("XFile only has "+_parts.Length+" materials (num = "+part+").");
				return false;
			}

			return true;
		}

		public bool FreeAllMaterialLists() {
			if(_parts == null) {
				return false;
			}

			bool result = true;

			for(int i=0; i<_parts.Length; i++) {
				// Keeps going after a failing part so every part is cleared; the result is false
				// if any part failed.
				if(!FreePartMaterialLists(i)) {
					result = false;
				}
			}

			return result;
		}

		public bool     FreePartMaterialLists(int partNum) {
			if(_parts == null) {
				Log.Error("No parts.");
				return false;
			}
			if(partNum < 0 || partNum >= _parts.Length) {
				Log.Error("Bad part num "+partNum+" ("+_parts.Length+").");
				return false;
			}
			Part xfp = _parts[partNum];
			

			// Drops the geometry arrays and face count but leaves the texture and material in
			// place.
			xfp.VertsPtr = null;
			xfp.NormsPtr = null;
			xfp.TcsPtr = null;
			
			xfp.NumFaces = 0;

			return true;
		}

		public void     Init() {
			_transformVertsCb = null;
		}
		
		public void     SetTransformVertsCB(TRANSFORM_VERTS_CB transformVertsCb) {
			_transformVertsCb = transformVertsCb;
		}

		public bool     LoadFromFile(string path, string filename, Vector3 scale, Convert convert, bool alphaTexs, Texture.AlphaType alphaType, MATERIAL_OVERWRITE_FUNC materialOverwriteFunc) {
			if (StringExtensions.IsEmpty(filename))
			{
				Log.Error("No file name");
				return false;
			}

			var pathLength = 0;

			if (path != null)
			{
				pathLength = path.Length;
			}

			// Rejects combined path and file name lengths above 511; a 500-character path with a
			// 12-character name gives 512 and fails.
			if(pathLength + filename.Length > 511) {
				Log.Error("Invalid file name <"+path+"><"+filename+">");
				return false;
			}

			string parseFilename = "";
			// A non-null path is joined to the name with a forward slash; a null path uses the
			// file name alone.
			if(path != null) {
				parseFilename = path + "/" + filename;
			}
			else {
				parseFilename = filename;
			}

			// Releases any previously loaded model before parsing.
			Destroy();
			_parts = null;

			_parse = null;

			_parse = new XFileParse();

			if (!_parse.LoadFile(this, parseFilename, path, scale, convert, alphaTexs, alphaType,
				materialOverwriteFunc))
			{
				Log.Error("Failed to parse the xfile");
				return false;
			}

			// _parts was nulled above, so this reads whatever parts parsing left there.
			if (_parts.Length < 1)
			{
				Log.Error("No parts.");
				Destroy();
				return false;
			}

			if ((_extras != null) && (_extras.Length > 0))
			{
				Log.Error("Extras already set.");
				Destroy();
				return false;
			}

			_extras = new PartExtra[_parts.Length];

			for(int matI=0; matI<_parts.Length; matI++) {
				Part xfp = _parts[matI];
			
				// Keeps the face count small enough for the (short) casts passed to TriangleList
				// below.
				if(xfp.NumFaces >= 32767) {
					Log.Error("Too many faces.");
					Destroy();
					return false;
				}

				// Parts with no faces, or with missing vertex or normal arrays, get no list, so
				// RenderPart later returns false for them.
				if(xfp.NumFaces > 0 && xfp.VertsPtr != null && xfp.NormsPtr != null) {
					ref PartExtra xp = ref _extras[matI];
					
				
					// A textured list needs a material index, a loaded texture and coordinates. If
					// the texture or coordinates are missing, the part falls to the untextured
					// branch, which still passes TexP.
					if(xfp.TexturedMaterialNum >= 0 && xfp.TexP != null && xfp.TcsPtr != null) {
						xp.TL = new TriangleList(_program, TriangleList.Type.PosNormColTex, (short)xfp.NumFaces, xfp.TexP);

						for(int i=0; i<xfp.NumFaces; i++) {
							// Each face uses nine floats, three vertices of x, y and z, so face 2
							// starts at index 18; normals share this layout.
							int vertsI = i*9;
							
							xp.TL.SetTrianglePositionPure(i, 
								new Vector3(xfp.VertsPtr[vertsI    ], xfp.VertsPtr[vertsI+1], xfp.VertsPtr[vertsI+2]), 
								new Vector3(xfp.VertsPtr[vertsI+3], xfp.VertsPtr[vertsI+4], xfp.VertsPtr[vertsI+5]), 
								new Vector3(xfp.VertsPtr[vertsI+6], xfp.VertsPtr[vertsI+7], xfp.VertsPtr[vertsI+8]));

							xp.TL.SetTriangleNormals(i, 
								new Vector3(xfp.NormsPtr[vertsI    ], xfp.NormsPtr[vertsI+1], xfp.NormsPtr[vertsI+2]), 
								new Vector3(xfp.NormsPtr[vertsI+3], xfp.NormsPtr[vertsI+4], xfp.NormsPtr[vertsI+5]), 
								new Vector3(xfp.NormsPtr[vertsI+6], xfp.NormsPtr[vertsI+7], xfp.NormsPtr[vertsI+8]));

							// Texture coordinates use six floats per face, three u, v pairs, so
							// face 2 starts at index 12.
							int fcoI = i*6;
							xp.TL.SetTriangleTextureCoordinates(i, 
								new Vector2(xfp.TcsPtr[fcoI  ], xfp.TcsPtr[fcoI+1]), 
								new Vector2(xfp.TcsPtr[fcoI+2], xfp.TcsPtr[fcoI+3]), 
								new Vector2(xfp.TcsPtr[fcoI+4], xfp.TcsPtr[fcoI+5]) 
							);

							// Every triangle gets the material's diffuse colour.
							xp.TL.SetTriangleColour(i, in xfp.Material.Diffuse);
						}
					}
					else if(xfp.TexturedMaterialNum >= 0) {
						xp.TL = new TriangleList(_program, TriangleList.Type.PosNormCol, (short)xfp.NumFaces, xfp.TexP);

						for(int i=0; i<xfp.NumFaces; i++) {
							int vertsI = i*9;
							
							xp.TL.SetTrianglePositionPure(i, 
								new Vector3(xfp.VertsPtr[vertsI    ], xfp.VertsPtr[vertsI+1], xfp.VertsPtr[vertsI+2]), 
								new Vector3(xfp.VertsPtr[vertsI+3], xfp.VertsPtr[vertsI+4], xfp.VertsPtr[vertsI+5]), 
								new Vector3(xfp.VertsPtr[vertsI+6], xfp.VertsPtr[vertsI+7], xfp.VertsPtr[vertsI+8]));

							xp.TL.SetTriangleNormals(i, 
								new Vector3(xfp.NormsPtr[vertsI    ], xfp.NormsPtr[vertsI+1], xfp.NormsPtr[vertsI+2]), 
								new Vector3(xfp.NormsPtr[vertsI+3], xfp.NormsPtr[vertsI+4], xfp.NormsPtr[vertsI+5]), 
								new Vector3(xfp.NormsPtr[vertsI+6], xfp.NormsPtr[vertsI+7], xfp.NormsPtr[vertsI+8]));

							xp.TL.SetTriangleColour(i, in xfp.Material.Diffuse);
						}
					}
					else {
						Log.ErrorNotImplemented();
					}
				}
			}
			
			// The parser is not kept after a successful load.
			_parse = null;
			
			return true;
		}

		public bool     SetAllMaterialsTexturesFromFile(string matFilename, bool loadAlpha, Texture.AlphaType alphaType, bool overwriteOnly) {
			bool result = true;

			// Applies the file to every part and continues past failures; the result is false if
			// any part failed.
			for(int i=0; i<_parts.Length; i++) {
				if(!SetMaterialTextureFromFile(i, matFilename, loadAlpha, alphaType, overwriteOnly)) {
					result = false;
				}
			}

			return result;
		}

		public bool     SetMaterialTextureFromFile(int matNum, string matFilename, bool loadAlpha, Texture.AlphaType alphaType, bool overwriteOnly) {
			if(matNum < 0 || matNum >= _parts.Length) {
				Log.Error("Model only has "+_parts.Length+" materials ["+matNum+"].");
				return false;
			}
			if(_extras == null) {
				Log.Error("No extras.");
				return false;
			}

			Part xfp = _parts[matNum];
			ref PartExtra xp = ref _extras[matNum];

			if(xp.TL == null) {
				Log.Error("No TL for part "+matNum+".");
				return false;
			}

			Texture tex = xp.TL.GetTexture();
			// The part and its list must hold the same texture object; otherwise nothing changes.
			if(xfp.TexP != tex) {
				Log.Error("Textures not the same." );
				return false;
			}

			// With overwriteOnly, a part that has no texture is left alone and counts as success.
			if(overwriteOnly && tex == null) {
				return true;
			}

			// Detaches the texture from the list before destroying it, so the list never holds a
			// destroyed texture.
			if(xfp.TexP != null) {
				xp.TL.SetTexture(null); // This is needed for sure.
				xfp.TexP.Destroy();
				xfp.TexP = null;
			}

			// An empty file name only removes the texture and succeeds.
			if(StringExtensions.IsEmpty(matFilename)) {
				return true;
			}

			xfp.TexP = new Texture(_program, null, false);
			if(!xfp.TexP.Load(matFilename, loadAlpha, alphaType)) {
				Log.Error("Could not load texture <"+matFilename+"> for model.");
				// After a failed load, both the part and its list are left with no texture.
				xfp.TexP = null;
				return false;
			}
			
			xp.TL.SetTexture(xfp.TexP);
			return true;
		}

		public void     Render() {
			if(_parts == null || _parts.Length == 0) {
				return;
			}

			for(int partNum=0; partNum<_parts.Length; partNum++) {
				 RenderPart(partNum);
			}
		}

		/// <summary>
		/// Requires a prior load; partNum is used directly as an index into _extras, so it must lie
		/// within the part count.
		/// </summary>
		public bool     RenderPart(int partNum) {
			if(_extras == null) {
				return false;
			}

			if(_extras[partNum].TL == null) {
				return false;
			}

			_extras[partNum].TL.Render();

			return true;
		}

		public bool     IsOk() {
			if (_parts != null && _parts.Length != 0)
				return true;
			return false;
		}

		public void     Destroy() {
			if(_extras != null) {
				// Lists are destroyed first, then the geometry arrays, then the textures, and
				// finally Init clears the transform callback. A second call finds both arrays null
				// and only resets the callback.
				for(int i=0; i<_parts.Length; i++) {
					if(_extras[i].TL != null) {
						_extras[i].TL.Destroy();
						_extras[i].TL = null;
					}
				}

				_extras = null;
			}

			_parse = null;

			FreeAllMaterialLists();

			if(_parts != null) {
				for(int i=0; i<_parts.Length; i++) {
					Part xfp = _parts[i];

					if(xfp.TexP != null) {
						xfp.TexP.Destroy();
						xfp.TexP = null;
					}
				}

				_parts = null;
			}

			Init();
		}

		public struct Convert {
			public BVector3d FlipNormals;
			public BVector3d FlipVertices;
			public bool RotOrder;
			public bool SwapVectorsYz;
			public bool SwapNormalsYz;
			public bool SwapTexCoords;
			public bool FlipTexCoordsU;
			public bool FlipTexCoordsV;
			public bool ChangeFaceOrder;
			public Microsoft.Xna.Framework.Vector3 Rot;
		}

		/// <summary>
		/// One entry per part, holding the list built from that part's geometry.
		/// </summary>
		public struct PartExtra {
			public TriangleList TL;
		}

		public struct PartMaterial {
			public ColourRGBA Ambient;
			public ColourRGBA Diffuse;
			public ColourRGBA Specular;
			public float Shininess;
			public ColourRGBA Emission;
		}

		public class Part {
			public PartMaterial Material;
			public int TexturedMaterialNum;
			public Texture TexP;
			public bool Hide;
			public int MaterialBlendType;
			public float[] VertsPtr;
			public float[] NormsPtr;
			public float[] TcsPtr;
			public int NumFaces;

			public Part() {
				// -1 marks no textured material; LoadFromFile builds a list only for parts whose
				// value is 0 or more.
				TexturedMaterialNum = -1;
			}
		}
	}
}
