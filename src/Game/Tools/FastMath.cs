/*
 * Geometry helpers that work on the x and y of Vector3 values: segment crossing, where a segment
 * crosses a rectangle's border, a point-in-rectangle test and vector rescaling.
 */
using System;
using UnityEngine;

namespace Game.Tools
{
    public static class FastMath
    {
        public static Vector3 LineIntersectionRect(Vector3 start, Vector3 end, Rect rect)
        {
            Vector3 result = Vector3.zero;
            // Edges are tried right, left, top, bottom, and the first crossing found is returned,
            // not the one nearest start; with no crossing the result stays Vector3.zero.
            if (Intersects(start, end, new Vector3(rect.xMax, rect.yMin), new Vector3(rect.xMax, rect.yMax), out result))
                return result;
            if (Intersects(start, end, new Vector3(rect.xMin, rect.yMin), new Vector3(rect.xMin, rect.yMax), out result))
                return result;
            if (Intersects(start, end, new Vector3(rect.xMin, rect.yMax), new Vector3(rect.xMax, rect.yMax), out result))
                return result;
            if (Intersects(start, end, new Vector3(rect.xMin, rect.yMin), new Vector3(rect.xMax, rect.yMin), out result))
                return result;
            return result;
        }


        /// <summary>
        /// Solves a1 + t*b = b1 + u*d with 2D cross products, and both t and u must lie in 0..1 for
        /// the segments to meet; (0,0)-(2,2) against (0,2)-(2,0) gives denominator -8, t = u = 0.5
        /// and point (1,1), and z is only interpolated along the first segment.
        /// </summary>
        public static bool Intersects(Vector3 a1, Vector3 a2, Vector3 b1, Vector3 b2, out Vector3 intersection)
        {
            intersection = Vector3.zero;

            var b = a2 - a1;
            var d = b2 - b1;
            var bDotDPerp = b.x * d.y - b.y * d.x;

            // if b dot d == 0, it means the lines are parallel so have infinite intersection points
            if (bDotDPerp == 0)
                return false;

            var c = b1 - a1;
            var t = (c.x * d.y - c.y * d.x) / bDotDPerp;
            if (t < 0 || t > 1)
                return false;

            var u = (c.x * b.y - c.y * b.x) / bDotDPerp;
            if (u < 0 || u > 1)
                return false;

            intersection = a1 + t * b;

            return true;
        }


        public static bool PointInRect(Vector3 viewportPos, Rect rect)
        {
            // Bounds are inclusive, so a point on an edge counts as inside.
            return viewportPos.x >= rect.xMin && viewportPos.x <= rect.xMax && viewportPos.y >= rect.yMin && viewportPos.y <= rect.yMax;
        }


        public static Vector3 SetVectorLength(Vector3 vector, float size)
        {
            // (3,4,0) with size 10 becomes (6,8,0), and a zero vector stays zero.
            var vectorNormalized = Vector3.Normalize(vector);
            return vectorNormalized *= size;
        }
    }
}
