/*
 * Defines a 28-byte vertex for lit, coloured geometry whose sequential pack-1 layout puts position
 * at byte 0, the normal at 12 and the 4-byte colour at 24.
 */
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine
{
    /// <summary>
    /// Vertex with position, normal and colour, for lit coloured geometry.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VertexPosNormCol : IVertexType
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Color Color;

        /// <summary>
        /// These offsets must match the fields, so reorder or resize a field and update them
        /// together.
        /// </summary>
        public static readonly VertexDeclaration VertexDeclaration = new VertexDeclaration(
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(12, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0),
            new VertexElement(24, VertexElementFormat.Color, VertexElementUsage.Color, 0));

        VertexDeclaration IVertexType.VertexDeclaration => VertexDeclaration;
    }
}
