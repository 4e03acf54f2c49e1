/*
 * Spawns floating score labels at the world positions where points were earned and removes them
 * once they finish. Add projects a position through Camera2 to real screen coordinates, maps it to
 * virtual screen space and creates a ScoreRecordGui from the HogGameplay/ScoreRecordGui prefab
 * under this container. OnUpdate advances every label, then destroys and drops those reporting
 * NeedDestroy. HideAll destroys every label at once.
 */
using System.Collections.Generic;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class ScoreContainerGui : GameObjectGui
    {
        readonly List<ScoreRecordGui> ScoreRecordGuiList = new List<ScoreRecordGui>();
        readonly ILocalizer Localizer;
        readonly HogSceneHierarchy SceneHierarchy;

        public ScoreContainerGui(HogSceneHierarchy sceneHierarchy, ILocalizer localizer, GameObject gameObject) : base(gameObject)
        {
            Localizer = localizer;
            SceneHierarchy = sceneHierarchy;
        }

        public static ScoreContainerGui Find(HogSceneHierarchy sceneHierarchy, ILocalizer localizer)
        {
            GameObject gameObject = RenderHelper.Find("ScoreContainerGui");
            return new ScoreContainerGui(sceneHierarchy, localizer, gameObject);
        }

        public void HideAll()
        {
            // The predicate always matches, so every record is destroyed and the list is emptied.
            Helper.RemoveAll(ScoreRecordGuiList, s => true, s =>
            {
                s.Destroy();
            });
        }

        public void Add(XVector3<GlobalLinearSpace3> position, int score, int timeBonus)
        {
            // The zero offset keeps the label on the projected point itself.
            var screenPosition = LinearSpaceHelper.GlobalToRealScreen(SceneHierarchy.Camera2, position,new Vector2(0,0));
            var virtualPosition = LinearSpaceHelper.RealToVirtualMap.Map(screenPosition);

            var scoreRecordGui = new ScoreRecordGui(score, timeBonus, this, virtualPosition, Localizer, RenderHelper.CreateGameObject("HogGameplay/ScoreRecordGui"));
            ScoreRecordGuiList.Add(scoreRecordGui);
        }

        public void OnUpdate(float elapse)
        {
            foreach (var scoreRecordGui in ScoreRecordGuiList)
            {
                scoreRecordGui.OnUpdate(elapse);
            }

            // Removal runs after the update loop, so the list is not changed while it is being
            // enumerated.
            Helper.RemoveAll(ScoreRecordGuiList, s => s.NeedDestroy(), s =>
           {
               s.Destroy();
           });
        }
    }
}
