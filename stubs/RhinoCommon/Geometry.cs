// Stand-in for RhinoCommon's Rhino.Geometry: points, intervals, planes, and curves as polylines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
	public struct Point3d
	{
		public Point3d(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public double X { get; set; }
		public double Y { get; set; }
		public double Z { get; set; }

		public double DistanceTo(Point3d other)
		{
			var difference = this - other;
			return Math.Sqrt(Dot(difference, difference));
		}

		internal static double Dot(Point3d a, Point3d b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
		/// <summary>
		/// Subtraction gives a Point3d here; in RhinoCommon, Point3d minus Point3d gives a
		/// Vector3d.
		/// </summary>
		public static Point3d operator -(Point3d a, Point3d b) => new Point3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
		public static Point3d operator +(Point3d a, Point3d b) => new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
		public static Point3d operator *(Point3d a, double t) => new Point3d(a.X * t, a.Y * t, a.Z * t);
	}

	public struct Interval
	{
		public Interval(double t0, double t1)
		{
			T0 = t0;
			T1 = t1;
		}

		public double T0 { get; set; }
		public double T1 { get; set; }
	}

	/// <summary>
	/// The axes are Point3d here and there is no ZAxis; RhinoCommon's Plane holds Vector3d axes and
	/// a ZAxis.
	/// </summary>
	public struct Plane
	{
		public Point3d Origin { get; set; }
		public Point3d XAxis { get; set; }
		public Point3d YAxis { get; set; }

		public static Plane WorldXY => new Plane { XAxis = new Point3d(1, 0, 0), YAxis = new Point3d(0, 1, 0) };
	}

	public enum PointContainment
	{
		Unset,
		Inside,
		Outside,
		Coincident,
	}

	/// <summary>A curve through its points, joined by straight segments.</summary>
	public class Curve
	{
		private readonly List<Point3d> points;
		private Interval? domain;

		protected Curve(IEnumerable<Point3d> points)
		{
			this.points = points.ToList();
		}

		public bool IsClosed => points.Count > 2 && points[0].DistanceTo(points[points.Count - 1]) == 0;

		/// <summary>0 to the segment count until it is set.</summary>
		public Interval Domain
		{
			get => domain ?? new Interval(0, points.Count - 1);
			set => domain = value;
		}

		public Point3d PointAt(double t)
		{
			var segments = points.Count - 1;
			var position = (t - Domain.T0) / (Domain.T1 - Domain.T0) * segments;
			var segment = Math.Min(Math.Max((int)Math.Floor(position), 0), segments - 1);
			return points[segment] + (points[segment + 1] - points[segment]) * (position - segment);
		}

		public PointContainment Contains(Point3d testPoint, Plane plane, double tolerance)
		{
			if (!IsClosed)
			{
				return PointContainment.Unset;
			}
			for (int i = 0; i + 1 < points.Count; i++)
			{
				if (DistanceToSegment(testPoint, points[i], points[i + 1]) <= tolerance)
				{
					return PointContainment.Coincident;
				}
			}
			// Even-odd rule: a ray along the plane's x axis crosses the outline an odd number of times from inside.
			double u(Point3d p) => Point3d.Dot(p - plane.Origin, plane.XAxis);
			double v(Point3d p) => Point3d.Dot(p - plane.Origin, plane.YAxis);
			var inside = false;
			for (int i = 0; i + 1 < points.Count; i++)
			{
				Point3d a = points[i], b = points[i + 1];
				if ((v(a) > v(testPoint)) != (v(b) > v(testPoint))
					&& u(testPoint) < u(a) + (v(testPoint) - v(a)) / (v(b) - v(a)) * (u(b) - u(a)))
				{
					inside = !inside;
				}
			}
			return inside ? PointContainment.Inside : PointContainment.Outside;
		}

		private static double DistanceToSegment(Point3d point, Point3d a, Point3d b)
		{
			var ab = b - a;
			var length = Point3d.Dot(ab, ab);
			var t = length == 0 ? 0 : Math.Min(Math.Max(Point3d.Dot(point - a, ab) / length, 0), 1);
			return point.DistanceTo(a + ab * t);
		}
	}

	public class PolylineCurve : Curve
	{
		public PolylineCurve(IEnumerable<Point3d> points) : base(points)
		{
		}
	}
}
