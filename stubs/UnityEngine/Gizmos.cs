// Stand-in for Unity's Gizmos: not the engine. With no renderer, each draw is recorded in Drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Gizmos
    {
        public struct Draw
        {
            public string Kind;
            public Mesh Mesh;
            public Vector3 Position;
            public Quaternion Rotation;
            public Vector3 Size;
            public Color Color;
            public Matrix4x4 Matrix;
        }

        public static readonly List<Draw> Drawn = new List<Draw>();

        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static void DrawCube(Vector3 center, Vector3 size)
        {
            Record("Cube", null, center, Quaternion.identity, size);
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            Record("WireCube", null, center, Quaternion.identity, size);
        }

        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation)
        {
            DrawMesh(mesh, position, rotation, Vector3.one);
        }

        public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Vector3 scale)
        {
            Record("Mesh", mesh, position, rotation, scale);
        }

        private static void Record(string kind, Mesh mesh, Vector3 position, Quaternion rotation, Vector3 size)
        {
            Drawn.Add(new Draw
            {
                Kind = kind, Mesh = mesh, Position = position, Rotation = rotation, Size = size,
                Color = color, Matrix = matrix,
            });
        }

        internal static void Reset()
        {
            Drawn.Clear();
            color = Color.white;
            matrix = Matrix4x4.identity;
        }
    }
}
