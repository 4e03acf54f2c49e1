/*
 * Describes 3D coordinate spaces by their matrices to and from world space. The global space is
 * the identity, and a GameObject space reads its transform on each call. BilinearMap3 combines two
 * spaces' matrices once, when it is built, to convert points between them. XVector3 and
 * XVectorDelta3 mirror the 2D point and displacement pair, and Ray3 tags a Unity Ray with a space.
 */
using UnityEngine;

namespace GameLogic
{
	/// <summary>
	/// Each space gives the matrix from its own coordinates to world space and the matrix from
	/// world space back.
	/// </summary>
	public abstract class LinearSpace3
	{
		public abstract Matrix4x4 ToGlobal();
		public abstract Matrix4x4 FromGlobal();
	}

	public class GlobalLinearSpace3 : LinearSpace3
	{
		public GlobalLinearSpace3()
		{
		}

		public override Matrix4x4 ToGlobal()
		{
			return Matrix4x4.identity;
		}

		public override Matrix4x4 FromGlobal()
		{
			return Matrix4x4.identity;
		}
	}

	public class GameObjectLinearSpace3 : LinearSpace3
	{
		protected readonly GameObject GameObject;

		public GameObjectLinearSpace3(GameObject gameObject)
		{
			this.GameObject = gameObject;
		}

		/// <summary>
		/// Reads the transform on every call, so the result follows the object's current placement.
		/// </summary>
		public override Matrix4x4 ToGlobal()
		{
			return GameObject.transform.localToWorldMatrix;
		}

		public override Matrix4x4 FromGlobal()
		{
			return GameObject.transform.worldToLocalMatrix;
		}
	}

	/// <summary>
	/// Converts points from space 1 to space 2 and back through world space.
	/// </summary>
	public class BilinearMap3<T1,T2> : IBilinearMap3<T1,T2>, ILinearMap3<T1, T2> where T1 : LinearSpace3 where T2 : LinearSpace3
	{
		private readonly LinearSpace3 Space1;
		private readonly LinearSpace3 Space2;
		private readonly Matrix4x4 From1To2;
		private readonly Matrix4x4 From2To1;

		/// <summary>
		/// Both matrices are fixed at construction. If a GameObject space moves afterwards, this
		/// map does not follow it, and a new map is needed.
		/// </summary>
		public BilinearMap3(LinearSpace3 space1, LinearSpace3 space2)
		{
			this.Space1 = space1;
			this.Space2 = space2;
			// Matrices apply right to left: Space1.ToGlobal takes a space-1 point into world
			// space, then Space2.FromGlobal takes it into space 2.
			this.From1To2 = Space2.FromGlobal() * Space1.ToGlobal();
			this.From2To1 = Space1.FromGlobal() * Space2.ToGlobal();
		}

		public XVector3<T2> Map(XVector3<T1> value)
		{
			// A w of 1 makes translation apply. The Vector4 result converts to Vector3 by dropping
			// w, with no perspective divide.
			return new XVector3<T2>(From1To2 * new Vector4(value.X, value.Y, value.Z, 1));
		}

		public XVector3<T1> BackMap(XVector3<T2> value)
		{
			return new XVector3<T1>(From2To1 * new Vector4(value.X, value.Y, value.Z, 1));
		}
	}

	public struct XVector3<T> : IElement3<T> where T : LinearSpace3
	{
		private Vector3 Vector3Prop;

		public XVector3(Vector3 vector)
		{
			this.Vector3Prop = vector;
		}

		public XVector3(float x, float y, float z)
		{
			this.Vector3Prop = new Vector3(x,y,z);
		}

		public Vector3 Vector3 { get { return this.Vector3Prop; } }

		public float X { get { return Vector3Prop.x; } set { Vector3Prop.x = value; } }

		public float Y { get { return Vector3Prop.y; } set { Vector3Prop.y = value; } }

		public float Z { get { return Vector3Prop.z; } set { Vector3Prop.z = value; } }

		public static XVectorDelta3<T> operator -(XVector3<T> x, XVector3<T> y) { return new XVectorDelta3<T>(x.Vector3Prop - y.Vector3Prop); }

		/// <summary>
		/// Scales every coordinate, which means scaling about the origin of the point's space.
		/// </summary>
		public static XVector3<T> operator *(XVector3<T> vector, float factor) { return new XVector3<T>(vector.Vector3Prop * factor); }
	}

	/// <summary>
	/// A displacement in one 3D space, with the same rules as XVectorDelta2. Map adds, BackMap
	/// subtracts, and Invert negates.
	/// </summary>
	public struct XVectorDelta3<T> : IElement3<T>, IBilinearMap3<T,T>, IVectorSpace<XVectorDelta3<T>>, IInvertable<XVectorDelta3<T>>, ILinearMap3<T, T>
		where T : LinearSpace3
	{
		private Vector3 Vector3Prop;

		public XVectorDelta3(Vector3 vector)
		{
			this.Vector3Prop = vector;
		}

		public XVectorDelta3(float x, float y, float z)
		{
			this.Vector3Prop = new Vector3(x, y, z);
		}

		public Vector3 Vector3 { get { return this.Vector3Prop; } }

		public XVectorDelta3<T> Invert { get { return new XVectorDelta3<T>(-Vector3Prop); } }

		public float X { get { return Vector3Prop.x; } set { Vector3Prop.x = value; } }

		public float Y { get { return Vector3Prop.y; } set { Vector3Prop.y = value; } }

		public float Z { get { return Vector3Prop.z; } set { Vector3Prop.z = value; } }

		public XVector3<T> Map(XVector3<T> value)
		{
			return new XVector3<T>(value.Vector3 + Vector3Prop);
		}

		public XVector3<T> BackMap(XVector3<T> value)
		{
			return new XVector3<T>(value.Vector3 - Vector3Prop);
		}

		public XVectorDelta3<T> Multiply(float a)
		{
			return new XVectorDelta3<T>(Vector3Prop * a);
		}

		public XVectorDelta3<T> Plus(XVectorDelta3<T> other)
		{
			return new XVectorDelta3<T>(Vector3Prop + other.Vector3Prop);
		}

		public static XVectorDelta3<T> operator *(XVectorDelta3<T> x, float a) { return x.Multiply(a); }
		/// <summary>
		/// Division goes through the reciprocal, so an a of 0 gives infinite or NaN components
		/// rather than an exception.
		/// </summary>
		public static XVectorDelta3<T> operator /(XVectorDelta3<T> x, float a) { return x.Multiply(1.0f/a); }
		public static XVectorDelta3<T> operator +(XVectorDelta3<T> x, XVectorDelta3<T> y) { return x.Plus(y); }
		public static XVectorDelta3<T> operator -(XVectorDelta3<T> x, XVectorDelta3<T> y) { return x.Plus(y.Invert); }
		public static XVector3<T> operator +(XVector3<T> x, XVectorDelta3<T> y) { return y.Map(x); }
		public static XVector3<T> operator -(XVector3<T> x, XVectorDelta3<T> y) { return y.BackMap(x); }
	}

	/// <summary>
	/// Pairs a Unity Ray with a space tag. The tag is not checked against the ray's data.
	/// </summary>
	public struct Ray3<T1> where T1 : LinearSpace3
	{
		public Ray Ray;

		public Ray3(Ray ray)
		{
			Ray = ray;
		}
	}
}
