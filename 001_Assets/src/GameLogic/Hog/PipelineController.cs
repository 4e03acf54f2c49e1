/*
 * Runs the pipeline's conveyer belt and gear animations, so they move while HogProgress is in the
 * Gameplay state and stop otherwise. OnUpdate polls that state each frame through a VersionBool,
 * so speeds are written only when the running state changes. The same 0-or-1 rate is applied to
 * every ItemProgressRender registered through Add, and callers keep that list current with Remove
 * and Clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class PipelineController
    {
        /// <summary>
        /// Animator speed while running; stopping multiplies it by 0.
        /// </summary>
        const float Speed = 1.08f;

        readonly PipelineGameobject PipelineGameobject;
        readonly GameObject[] ConveyerGameObject;
        readonly HogProgress HogProgress;
        public readonly GameObject ItemContainer;

        readonly List<ItemProgressRender> ItemProgressRenderList = new List<ItemProgressRender>();

        /// <summary>
        /// Holds the last running state; the speed writes below depend on its Changed flag.
        /// </summary>
        VersionBool Conveer = new VersionBool(false);

        public PipelineController(HogProgress hogProgress, PipelineGameobject pipelineGameobject)
        {
            HogProgress = hogProgress;
            PipelineGameobject = pipelineGameobject;
            ItemContainer = pipelineGameobject.ItemContainer;

            // Slot 0 holds the belt; slots 1 to 9 hold the gear found under children GameObject1
            // to GameObject9.
            ConveyerGameObject = new GameObject[10];
            ConveyerGameObject[0] = RenderHelper.GetChild(pipelineGameobject.Conveyer, "conveyer_01");

            var GearContainerGameObject = pipelineGameobject.Gears;
            foreach (var i in Enumerable.Range(1, 9))
            {
                ConveyerGameObject[i] = RenderHelper.GetChild(RenderHelper.GetChild(GearContainerGameObject, "GameObject" + i), "conveyer_gear_01");
            }
        }

        public void OnUpdate()
        {
            // Once PipelineGameobject.Disable clears Active, nothing here is updated again.
            if(PipelineGameobject.Active)
            {
                Conveer.Set(HogProgress.State == HogProgress.StateType.Gameplay);
                if(Conveer.Changed)
                {
                    // Example: Gameplay gives rate 1 and animator speed 1.08; any other state
                    // gives 0, which freezes belt and gears.
                    var speedRate = Conveer.CurrentValue ? 1 : 0;

                    foreach (var gameObject in ConveyerGameObject)
                    {
                        gameObject.GetComponent<Animator>().speed = Speed * speedRate;
                    }

                    // An item added after a change keeps its own speed until the next change
                    // reaches this loop.
                    foreach (var itemProgressRender in ItemProgressRenderList)
                    {
                        itemProgressRender.SetAnimationSpeedScale(speedRate);
                    }
                }
            }
        }

        public void Add(ItemProgressRender itemProgressRender)
        {
            ItemProgressRenderList.Add(itemProgressRender);
        }

        public void Remove(ItemProgressRender itemProgressRender)
        {
            ItemProgressRenderList.Remove(itemProgressRender);
        }

        public void Clear()
        {
            ItemProgressRenderList.Clear();
        }
    }
}
