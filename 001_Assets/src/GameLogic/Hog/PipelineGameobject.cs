/*
 * Looks up the pipeline scene object and exposes its conveyer, gears and item container children
 * to PipelineController, plus the world position of the StartPoint marker. Show fires the
 * animator's show trigger at most once per instance. Disable deactivates the whole object and
 * clears Active, which the controller checks before each update.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class PipelineGameobject
    {
        readonly GameObject GameObject;
        readonly GameObject StartPoint;
        readonly Animator Animator;

        public readonly GameObject Conveyer;
        public readonly GameObject ItemContainer;
        public readonly GameObject Gears;

        /// <summary>
        /// Guards Show so the trigger fires only once; nothing in the class resets it.
        /// </summary>
        bool Visible = false;
        public bool Active = true;

        public PipelineGameobject(GameObject gameObject)
        {
            GameObject = gameObject;

            // The animator sits on GameObject_conveyer; conveyer, StartPoint, gears and
            // ItemContainer are found below it by fixed names.
            Animator = RenderHelper.GetChild(GameObject, "GameObject_conveyer").GetComponent<Animator>();
            Conveyer = RenderHelper.GetChild(RenderHelper.GetChild(GameObject, "GameObject_conveyer"), "conveyer");
            StartPoint = RenderHelper.GetChild(Conveyer, "StartPoint");
            Gears = RenderHelper.GetChild(Conveyer, "gears");

            ItemContainer = RenderHelper.GetChild(RenderHelper.GetChild(GameObject, "GameObject_conveyer"), "ItemContainer");
        }

        public static PipelineGameobject Find()
        {
            GameObject gameObject = RenderHelper.Find("Pipeline");
            return new PipelineGameobject(gameObject);
        }

        public XVector3<GlobalLinearSpace3> GetStartPoint()
        {
            // Reads the marker's position at call time, so it reflects any animation of the
            // conveyer.
            return new XVector3<GlobalLinearSpace3>(StartPoint.transform.position);
        }

        public void Show()
        {
            if (!Visible)
            {
                Visible = true;
                Animator.SetTrigger("show");
            }
        }

        public void Disable()
        {
            Active = false;
            GameObject.SetActive(false);
        }
    }
}
