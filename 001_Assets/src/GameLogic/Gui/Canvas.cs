/*
 * Wraps a GameObject and its RectTransform. A canvas can be found by name, sized to the virtual
 * screen dimensions from LinearSpaceHelper, and scaled. Subclasses use the protected constructor
 * and GetChild to reach child objects.
 */
namespace GameLogic
{
    using UnityEngine;

    public class Canvas
    {
        private readonly RectTransform RectTransform;
        public readonly GameObject GameObject;

        protected Canvas(GameObject gameObject)
        {
            GameObject = gameObject;
            RectTransform = GameObject.GetComponent<RectTransform>();
        }

        public static Canvas Find(string name)
        {
            var go = RenderHelper.Find(name);
            return new Canvas(go);
        }

        protected GameObject GetChild(string name)
        {
            return RenderHelper.GetChild(GameObject, name);
        }

        public void SetRealSize()
        {
            // SetSizeWithCurrentAnchors adjusts sizeDelta so the rect takes this width and height
            // whatever its anchors are.
            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, LinearSpaceHelper.VirtualScreenSpace.Width);
            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, LinearSpaceHelper.VirtualScreenSpace.Height);
        }

        public void SetScale(Vector3 scale)
        {
            this.RectTransform.localScale = scale;
        }
    }
}
