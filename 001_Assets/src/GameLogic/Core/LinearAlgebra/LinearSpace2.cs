/*
 * Handles 2D screen geometry. A static helper measures the real screen and derives one scale
 * factor to a virtual screen sized against a 2560x1706 reference. Typed wrappers carry a tag for
 * the space a vector belongs to. Real positions such as the mouse become virtual through
 * RealToVirtualMap, which only multiplies by that factor. XVector2 is a point and XVectorDelta2 is
 * a displacement that can be added to points, scaled and inverted. The type parameter is only a
 * tag, and the data stays a plain Vector2.
 */
using UnityEngine;

namespace GameLogic
{
	public static class LinearSpaceHelper
	{
		public const int DefaultWidth = 2560;
		public const int DefaultHeight = 1706;
		public const float DefaultAspect = (float)DefaultWidth / DefaultHeight;

		/// <summary>
		/// These four are set together by Init. The static constructor calls Init once with the
		/// Screen size, and any later Init call replaces all four.
		/// </summary>
		public static RealScreenSpace RealScreenSpace;
		public static VirtualScreenSpace VirtualScreenSpace;
		public static RealToVirtualMap RealToVirtualMap;
		public static float RealToVirtualScaleFactor;

		static LinearSpaceHelper()
		{
			Init(Screen.width, Screen.height);
		}

		/// <summary>
		/// Nothing here re-reads Screen after the first call, so a new size is only picked up when
		/// Init is called again with it.
		/// </summary>
		public static void Init(int width, int height)
		{
			RealScreenSpace = new RealScreenSpace(width, height);
			RealToVirtualScaleFactor = GetRealToVirtualScaleFactor(width, height);
			RealToVirtualMap = new RealToVirtualMap(RealToVirtualScaleFactor);
			// The virtual size is the real size times the factor. For example, 1280x720 has aspect
			// 1.778, which is above the reference 1.5006, so the factor is 2560/1280 = 2 and the
			// virtual size is 2560x1440.
			VirtualScreenSpace = new VirtualScreenSpace(width * RealToVirtualScaleFactor, height * RealToVirtualScaleFactor);
		}


		/// <summary>
		/// Returns the sprite rect size in its own pixels, tagged as virtual without any scaling.
		/// </summary>
		public static XVectorDelta2<VirtualScreenSpace> GetSize(this Sprite sprite)
		{
			return new XVectorDelta2<VirtualScreenSpace>(sprite.rect.width, sprite.rect.height);
		}

		public static XVector2<RealScreenSpace> GetMouseRealPosition()
		{
			return new XVector2<RealScreenSpace>(Input.mousePosition);
		}

		/// <summary>
		/// Untyped variant of the same read. The Vector3 from Input.mousePosition converts
		/// implicitly to Vector2, dropping z.
		/// </summary>
		public static Vector2 GetMouseRealPosition2()
		{
			return Input.mousePosition;
		}

		public static XVector2<VirtualScreenSpace> GetMouseVirtualPosition()
		{
			return RealToVirtualMap.Map(GetMouseRealPosition());
		}


		/// <summary>
		/// Chooses the factor so the virtual screen matches the reference on its limiting axis.
		/// Screens narrower than the reference match height 1706, and equal or wider ones match
		/// width 2560. For example, 1024x768 has aspect 1.333, which is below 1.5006, so the factor
		/// is 1706/768 ≈ 2.221 and the virtual size is about 2275x1706.
		/// </summary>
		private static float GetRealToVirtualScaleFactor(int width, int height)
		{
			var aspect = (float)width / height;

			if (aspect < DefaultAspect)
			{
				return (float)DefaultHeight / height;
			}
			else
			{
				return (float)DefaultWidth / width;
			}
		}

		private static float GetRealToVirtualScaleFactor()
		{
			return GetRealToVirtualScaleFactor(Screen.width, Screen.height);
		}
		public static RaycastHit[] RaycastAll(this Ray3<GlobalLinearSpace3> ray, float maxDistance, int layerMask)
		{
			return Physics.RaycastAll(ray.Ray, maxDistance, layerMask);
		}

		/// <summary>
		/// Applies the camera projection times the world-to-camera matrix to the position. It uses
		/// x and y directly, with no divide by w. Each is taken from the -1..1 range by
		/// BackInterpolate, placed into -align..1-align by Interpolate, and scaled by Screen.width
		/// or Screen.height rather than by RealScreenSpace.
		/// </summary>
		public static XVector2<RealScreenSpace> GlobalToRealScreen(Camera camera, XVector3<GlobalLinearSpace3> position, Vector2 align)
		{
			var v = (camera.projectionMatrix * camera.transform.worldToLocalMatrix)
			        * RenderHelper.ToVector4(position.Vector3);

			return new XVector2<RealScreenSpace>(
				Utils.Helper.Interpolate(
					Utils.Helper.BackInterpolate(v.x, -1, 1),
					-align.x,
					1 - align.x)
				* Screen.width,
				Utils.Helper.Interpolate(
					Utils.Helper.BackInterpolate(v.y, -1, 1),
					-align.y,
					1 - align.y)
				* Screen.height);
		}
	}

	/// <summary>
	/// A width and height pair that gives a screen space its size. Aspect is Width divided by
	/// Height.
	/// </summary>
	public class LinearSpace2
	{
		public readonly float Width;
		public readonly float Height;

		public LinearSpace2(float width, float height)
		{
			this.Width = width;
			this.Height = height;
		}

		public float Aspect { get { return Width / Height; } }
	}


	public class RealScreenSpace : LinearSpace2
	{
		public RealScreenSpace(float width, float height) : base(width, height)
		{

		}
	}

	public class VirtualScreenSpace : LinearSpace2
	{
		public VirtualScreenSpace(float width, float height) : base(width, height)
		{

		}
	}

	/// <summary>
	/// Converts between real and virtual screen points by uniform scaling. The reverse factor is
	/// the reciprocal, computed once: a factor of 2 gives 0.5.
	/// </summary>
	public class RealToVirtualMap : IBilinearMap2<RealScreenSpace, VirtualScreenSpace>, ILinearMap2<RealScreenSpace, VirtualScreenSpace>
	{
		public readonly float RealToVirtualFactor;
		public readonly float VirtualtoRealFactor;

		public RealToVirtualMap(float realToVirtualFactor)
		{
			this.RealToVirtualFactor = realToVirtualFactor;
			this.VirtualtoRealFactor = 1.0f / realToVirtualFactor;
		}

		public XVector2<VirtualScreenSpace> Map(XVector2<RealScreenSpace> value)
		{
			return new XVector2<VirtualScreenSpace>(value.Vector2 * RealToVirtualFactor);
		}

		public XVector2<RealScreenSpace> BackMap(XVector2<VirtualScreenSpace> value)
		{
			return new XVector2<RealScreenSpace>(value.Vector2 * VirtualtoRealFactor);
		}
	}

	/// <summary>
	/// A point tagged with its space. Subtracting two points gives an XVectorDelta2 in the same
	/// space.
	/// </summary>
	public struct XVector2<T> : IElement2<T> where T : LinearSpace2
	{
		private Vector2 Vector2Prop;

		public XVector2(Vector2 vector)
		{
			Vector2Prop = vector;
		}

		public XVector2(float x, float y)
		{
			Vector2Prop = new Vector2(x, y);
		}

		public Vector2 Vector2 { get { return Vector2Prop; } }

		/// <summary>
		/// This is a mutable struct, so setting X or Y changes only the copy it is called on.
		/// </summary>
		public float X { get { return Vector2Prop.x; } set { Vector2Prop.x = value; } }

		public float Y { get { return Vector2Prop.y; } set { Vector2Prop.y = value; } }

		public static XVectorDelta2<T> operator -(XVector2<T> x, XVector2<T> y) { return new XVectorDelta2<T>(x.Vector2Prop - y.Vector2Prop); }
	}


	/// <summary>
	/// A displacement within one space. Map adds it to a point and BackMap subtracts it, so
	/// BackMap(Map(p)) gives p back, up to float rounding.
	/// </summary>
	public struct XVectorDelta2<T> : IElement2<T>, IBilinearMap2<T, T>, IVectorSpace<XVectorDelta2<T>>, IInvertable<XVectorDelta2<T>>, ILinearMap2<T, T>
		where T : LinearSpace2
	{
		private Vector2 Vector2Prop;

		public XVectorDelta2(Vector2 vector)
		{
			Vector2Prop = vector;
		}

		public XVectorDelta2(float x, float y)
		{
			Vector2Prop = new Vector2(x, y);
		}

		public Vector2 Vector2 { get { return Vector2Prop; } }

		public XVectorDelta2<T> Invert { get { return new XVectorDelta2<T>(-Vector2Prop); } }

		public float X { get { return Vector2Prop.x; } set { Vector2Prop.x = value; } }

		public float Y { get { return Vector2Prop.y; } set { Vector2Prop.y = value; } }

		public XVector2<T> Map(XVector2<T> value)
		{
			return new XVector2<T>(value.Vector2 + Vector2Prop);
		}

		public XVector2<T> BackMap(XVector2<T> value)
		{
			return new XVector2<T>(value.Vector2 - Vector2Prop);
		}

		public XVectorDelta2<T> Multiply(float a)
		{
			return new XVectorDelta2<T>(Vector2Prop * a);
		}

		public XVectorDelta2<T> Plus(XVectorDelta2<T> other)
		{
			return new XVectorDelta2<T>(Vector2Prop + other.Vector2Prop);
		}

		public static XVectorDelta2<T> operator *(XVectorDelta2<T> x, float a) { return x.Multiply(a); }
		/// <summary>
		/// Division multiplies by the reciprocal, so an a of 0 gives infinite or NaN components
		/// rather than an exception.
		/// </summary>
		public static XVectorDelta2<T> operator /(XVectorDelta2<T> x, float a) { return x.Multiply(1.0f / a); }
		public static XVectorDelta2<T> operator +(XVectorDelta2<T> x, XVectorDelta2<T> y) { return x.Plus(y); }
		/// <summary>
		/// Subtraction is addition of the inverted displacement.
		/// </summary>
		public static XVectorDelta2<T> operator -(XVectorDelta2<T> x, XVectorDelta2<T> y) { return x.Plus(y.Invert); }
		public static XVector2<T> operator +(XVector2<T> x, XVectorDelta2<T> y) { return y.Map(x); }
		public static XVector2<T> operator -(XVector2<T> x, XVectorDelta2<T> y) { return y.BackMap(x); }
	}
}
