/*
 * Shows a restriction's item inside a box GUI object, fading it in and out through a MoveableBool
 * whose float value becomes the item's alpha. Show creates the item on first use and afterwards
 * only swaps its template and shared material. Show(null) and Hide both start a fade-out. Every
 * Show or Hide returns the fade's process status, and OnUpdate must run each frame to advance the
 * fade and push the colour.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class RestrictionProgressRender
    {
        readonly MoveableBool Visible = new MoveableBool(false);
        readonly IMaterialStorage MaterialStorage;

        public readonly RestrictionProgress RestrictionProgress;
        readonly GameObjectGui BoxGui;
        readonly bool Monochrome;
        Item Item;

        public RestrictionProgressRender(RestrictionProgress restrictionProgress, GameObject boxGameObject, bool monochrome, IMaterialStorage materialStorage)
        {
            MaterialStorage = materialStorage;

            Monochrome = monochrome;
            RestrictionProgress = restrictionProgress;
            BoxGui = new GameObjectGui (boxGameObject);

            // The fade targets visible from construction, before any item exists.
            Visible.Set(true);
        }

        public void SetVisible(bool visible)
        {
            // Toggles the box object itself, independent of the fade.
            BoxGui.SetActive(visible);
        }

        public void OnUpdate(float elapse)
        {
            Visible.OnUpdate(elapse);

            if(Item != null)
            {
                // Monochrome tints the item grey at 0.5 instead of white; in both cases alpha
                // follows the fade value.
                var color = Monochrome ? new Color(0.5f, 0.5f, 0.5f, Visible.ValueFloat) : new Color(1, 1, 1, Visible.ValueFloat);
                Item.SetModulateColor(color);
            }
        }

        public IProcessStatus Hide()
        {
            return Visible.SetWithProcessStatus(false);
        }

        void CreateItem(ItemTemplate itemTemplate)
        {
            Item = new Item(itemTemplate, Monochrome, BoxGui.GameObject.transform, "RestrictionItem", MaterialStorage.GetSharedMaterial(itemTemplate.TextureName, Monochrome));
            // Sits at local z -1 inside the box, unrotated, with its collider off.
            Item.Transform.parent = BoxGui.GameObject.transform;
            Item.Transform.localPosition = new Vector3(0, 0, -1);
            Item.Transform.localRotation = Quaternion.identity;
            Item.SetColliderEnable(false);
        }

        public IProcessStatus Show(ItemTemplate itemTemplate)
        {
            if (itemTemplate == null)
            {
                // A null template fades out without touching the existing item.
                return Visible.SetWithProcessStatus(false);
            }

            if(Item == null)
            {
                CreateItem(itemTemplate);
            }
            else
            {
                // Reuses the existing Item rather than creating a second one under the box.
                var spriteMaterial = MaterialStorage.GetSharedMaterial(itemTemplate.TextureName, Monochrome);
                Item.SetItemId(itemTemplate, spriteMaterial);
            }  

            return Visible.SetWithProcessStatus(true);
        }
    }
}
