/*
 * Converts between latitude/longitude and ellipsoidal Mercator metres on the two axes declared
 * here. Project uses a closed formula and Unproject inverts it by iteration, while longitude
 * scales linearly and elevation passes through as Z.
 */
using JALRINIX.OSM.Generic;
namespace JALRINIX.OSM.Geography.Projection
{
    /// <summary>Project geographical coordinates using the ellipsoidal Mercator projection.</summary>
    public static class MercatorProject
    {
        private const double EARTH_RADIUS = 6378137.0;  // Earth's semi-major axis (meters)
        private const double R_MINOR = 6356752.314245179;  // Earth's semi-minor axis (meters)
        private const double D = Math.PI / 180.0;

        /// <summary>Project latitude/longitude to Mercator coordinates.</summary>
        public static HDPoint3d Project(LatLng LatLng)
        {
            double es = 1.0 - (R_MINOR / EARTH_RADIUS * R_MINOR / EARTH_RADIUS);
            double eccent = Math.Sqrt(es);
            double con = eccent * Math.Sin(LatLng.Lat * D);
            double complex = Math.Tan(Math.PI / 4 - LatLng.Lat * D / 2) / Math.Pow((1.0 - con) / (1.0 + con), eccent / 2);
            // The 1e-10 floor keeps the log finite at latitude 90, where the tangent is about
            // zero, and caps the northing near 1.47e8 m.
            double northing = -EARTH_RADIUS * Math.Log(Math.Max(complex, 1e-10));
            // Easting is longitude in radians times the semi-major axis, so 180 degrees gives
            // about 20,037,508 m.
            return new HDPoint3d(LatLng.Lng * D * EARTH_RADIUS, northing, LatLng.Elevation);
        }
        /// <summary>Unproject Mercator coordinates back to latitude/longitude.</summary>
        public static LatLng Unproject(HDPoint3d Pt)
        {
            double es = 1.0 - (R_MINOR / EARTH_RADIUS * R_MINOR / EARTH_RADIUS);
            double eccent = Math.Sqrt(es);
            double ts = Math.Exp(-Pt.Y / EARTH_RADIUS);
            double tol = 1e-7;
            double phi = Math.PI / 2 - 2 * Math.Atan(ts);
            double dphi = 0.1;
            double con = 0.0;
            // Refines the spherical first guess until a step drops below 1e-7 radians or 15 passes
            // have run, then returns the last estimate either way.
            for (int i = 0; i < 15 && Math.Abs(dphi) > tol; i++)
            {
                con = eccent * Math.Sin(phi);
                con = Math.Pow((1.0 - con) / (1.0 + con), eccent / 2);
                dphi = Math.PI / 2 - 2 * Math.Atan(ts * con) - phi;
                phi += dphi;
            }
            // The LatLng constructor range-checks this result, so an X beyond about 20,037,508 m
            // in either direction throws.
            return new LatLng(phi / D, Pt.X / D / EARTH_RADIUS, Pt.Z);
        }
    }
}
