// Stand-in for the Unity engine (UnityEngine): plain replacement so the game's scripts run; draws nothing.
// GeometryUtility: the camera's six frustum planes, from its projection and view matrices.

namespace UnityEngine
{
    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near and far planes; normals point into the frustum.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            return CalculateFrustumPlanes(camera.projectionMatrix * camera.worldToCameraMatrix);
        }

        public static Plane[] CalculateFrustumPlanes(Matrix4x4 m)
        {
            Vector4 r0 = m.GetRow(0), r1 = m.GetRow(1), r2 = m.GetRow(2), r3 = m.GetRow(3);
            return new[] { Make(r3 + r0), Make(r3 - r0), Make(r3 + r1), Make(r3 - r1), Make(r3 + r2), Make(r3 - r2) };
        }

        static Plane Make(Vector4 v)
        {
            Vector3 n = new Vector3(v.x, v.y, v.z);
            float len = n.magnitude;
            Plane p = new Plane();
            if (len > 1e-12f)
            {
                p.normal = n / len;
                p.distance = v.w / len;
            }
            return p;
        }
    }
}
