/*
 * Casts a ray from a point along a direction onto a plane and returns the hit point. It returns
 * null for a zero direction or when there is no hit.
 */
using UnityEngine;

namespace Assets.Scripts.Helpers
{
    public static class Helper
    {
        public static Vector3? GetPointOnPlaneByPointAndDirection(Plane plane, Vector3 pt, Vector3 ptDir)
        {
            if (ptDir == Vector3.zero)
            {
                return null;
            }
            Ray r = new Ray(pt, ptDir.normalized);
            float f;
            // Raycast fails when the ray is parallel to the plane or the plane lies behind pt.
            if (!plane.Raycast(r, out f))
            {
                return null;
            }
            return r.GetPoint(f);
        }
    }
}
