// Stand-in for UnityEngine.Matrix4x4 (column-vector convention, kept as the transposed System.Numerics matrix).
using System;
using N = System.Numerics;

namespace UnityEngine
{
	public struct Matrix4x4 : IEquatable<Matrix4x4>
	{
		N.Matrix4x4 t;

		Matrix4x4(N.Matrix4x4 t) { this.t = t; }

		public static Matrix4x4 identity => new Matrix4x4(N.Matrix4x4.Identity);
		public Matrix4x4 inverse => new Matrix4x4(N.Matrix4x4.Invert(this.t, out var r) ? r : default);

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) =>
			new Matrix4x4(N.Matrix4x4.CreateScale(s.N) * N.Matrix4x4.CreateFromQuaternion(q.Q) * N.Matrix4x4.CreateTranslation(pos.N));
		/// <summary>
		/// Internal here, and built from the half extents of a centred box; Unity's public Ortho
		/// takes left, right, bottom, top, near and far instead.
		/// </summary>
		internal static Matrix4x4 Ortho(float halfWidth, float halfHeight, float near, float far) =>
			new Matrix4x4(new N.Matrix4x4(1 / halfWidth, 0, 0, 0, 0, 1 / halfHeight, 0, 0, 0, 0, -2 / (far - near), 0, 0, 0, -(far + near) / (far - near), 1));

		public Vector3 MultiplyPoint(Vector3 p) => Vector3.From(N.Vector3.Transform(p.N, this.t));
		public Vector3 MultiplyVector(Vector3 v) => Vector3.From(N.Vector3.TransformNormal(v.N, this.t));

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs) => new Matrix4x4(rhs.t * lhs.t);
		public static Vector4 operator *(Matrix4x4 lhs, Vector4 v)
		{
			var r = N.Vector4.Transform(new N.Vector4(v.x, v.y, v.z, v.w), lhs.t);
			return new Vector4(r.X, r.Y, r.Z, r.W);
		}

		public bool Equals(Matrix4x4 o) => this.t == o.t;
		public override bool Equals(object o) => o is Matrix4x4 m && Equals(m);
		public override int GetHashCode() => this.t.GetHashCode();
	}
}
