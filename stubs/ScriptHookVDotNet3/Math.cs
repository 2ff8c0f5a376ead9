// Plain stand-in for the script hook's vector type.
using System.Globalization;

namespace GTA.Math
{
	public struct Vector3
	{
		public float X;
		public float Y;
		public float Z;

		public Vector3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public static Vector3 Zero => new Vector3(0f, 0f, 0f);

		public float Length() => (float)System.Math.Sqrt(X * X + Y * Y + Z * Z);

		public float DistanceTo(Vector3 position) => (position - this).Length();

		public static Vector3 operator -(Vector3 left, Vector3 right) => new Vector3(left.X - right.X, left.Y - right.Y, left.Z - right.Z);

		/// <summary>
		/// Prints "(x, y, z)" in invariant culture, unlike the script hook's "X: Y: Z:" form.
		/// </summary>
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1}, {2})", X, Y, Z);
	}
}
