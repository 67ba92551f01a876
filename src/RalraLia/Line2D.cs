using UnityEngine;

namespace RalraLia
{
	public class Line2D
	{
		Vector2 mOrigin;
		Vector2 mDirection;

		public Line2D(Vector2 origin, Vector2 direction)
		{
			mOrigin = origin;
			mDirection = direction.normalized;
		}

		public Vector2 Origin
		{
			get { return mOrigin; }
		}

		public Vector2 Direction
		{
			get { return mDirection; }
		}

		// 2 Line
		// Line one : (x, y) = (x1, y1) + (xd1, yd1) * t1
		// Line two : (x, y) = (x2, y2) + (xd2, yd2) * t2
		public static Vector2 Cross(Line2D a, Line2D b)
		{
			// This is the 2D cross product of the directions. Zero means the lines are parallel,
			// and Vector2.zero is then returned, which is also a real crossing point, so call
			// IsCross first.
			float divider = b.Direction.x * a.Direction.y - b.Direction.y * a.Direction.x;
			if (divider == 0) // 2 Line is parallel
				return Vector2.zero;
			// t1 is the distance along b, not a, because directions are normalized. It is the
			// solution of a.O + a.D*s = b.O + b.D*t1.
			float t1 = ((a.Origin.x - b.Origin.x) * a.Direction.y - (a.Origin.y - b.Origin.y) * a.Direction.x) / divider;
			return b.Origin + b.Direction * t1;
		}

		public static bool IsCross(Line2D a, Line2D b)
		{
			// With unit directions, |dot| = 1 means parallel or opposite.
			return !Mathf.Approximately(Mathf.Abs(Vector2.Dot(a.Direction, b.Direction)), 1);
		}
	}
}
