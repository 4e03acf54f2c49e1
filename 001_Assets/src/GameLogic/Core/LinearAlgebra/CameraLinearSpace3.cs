/*
 * Binds a scene camera to the typed linear-space system, converting real screen-space points into
 * global-space rays or points. The Camera is fetched once at construction, and each conversion
 * goes through Camera.ScreenPointToRay.
 */
using UnityEngine;

namespace GameLogic
{
    public class CameraLinearSpace3: GameObjectLinearSpace3
    {
        public readonly Camera Camera;

        public CameraLinearSpace3(GameObject gameObject) : base(gameObject)
        {
            Camera = RenderHelper.GetComponentReliable<Camera>(gameObject); 
        }

        public Ray3<GlobalLinearSpace3> ToRay3(XVector2<RealScreenSpace> value)
        {
            var ray = Camera.ScreenPointToRay(value.Vector2);

            return new Ray3<GlobalLinearSpace3>(ray);
        }

        /// <summary>
        /// Returns only the ray origin, which for a Unity camera lies on the near clip plane under
        /// the given screen point, not on any scene surface.
        /// </summary>
        public XVector3<GlobalLinearSpace3> ToXVector3(XVector2<RealScreenSpace> value)
        {
            return new XVector3<GlobalLinearSpace3>(Camera.ScreenPointToRay(value.Vector2).origin);
        }
    }
}
