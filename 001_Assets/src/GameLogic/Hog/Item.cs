/*
 * Wraps one spawned scene object that shows a single item as a four-vertex textured quad. The
 * constructor instantiates a prefab and takes its renderer, mesh and animator, then SetItemId
 * picks the material and maps the whole template rectangle onto the quad. Appearance comes from
 * cached state: ModulateColor and Monochrome become per-vertex colors, AdditiveColor switches
 * between the shared material and a per-renderer copy, and visibility needs both the Active flag
 * and a modulate alpha above 0.01. The stored UV corners let GetTexturePixel map a hit point on
 * the quad back to a texel of the atlas texture.
 */
namespace GameLogic
{
    using DataBaseLib;
    using UnityEngine;
    using Utils;

    public class Item : IRender
    {
        public bool Destroyed { get; private set; }

        public Transform Transform
        {
            get { return this.GameObject.transform; }
        }

        /// <summary>
        /// UvArray and ColorArray have exactly this many entries, one per mesh vertex, and each is
        /// reassigned whole to the mesh after it changes.
        /// </summary>
        private const int VertexCount = 4;

        private readonly GameObject GameObject;

        private readonly MeshRenderer MeshRenderer;

        private readonly Mesh Mesh;

        private readonly Color32[] ColorArray;

        private readonly Vector2[] UvArray;

        private readonly Animator Animator;

        /// <summary>
        /// Defaults to true, but the object is shown only when ModulateColor alpha is also above
        /// 0.01. ModulateColor starts all zero, so SetActive(true) alone leaves the object hidden
        /// until SetModulateColor gives it alpha.
        /// </summary>
        private bool Active = true;

        private bool Monochrome;

        /// <summary>
        /// The material passed to SetItemId; RefreshAdditiveColor puts it back after a per-renderer
        /// copy has been used.
        /// </summary>
        private Material SharedMaterial;

        private ItemTemplate ItemTemplate;

        private Texture2D Texture;

        /// <summary>
        /// Atlas UV corners of the rectangle currently shown, kept so GetTexturePixel can map hit
        /// points back to the texture.
        /// </summary>
        private Vector2 Corner1;

        private Vector2 Corner2;

        private Color ModulateColor;

        private float AdditiveColor;

        public Item(ItemTemplate itemTemplate, bool monochrome, Transform parentTransform, string name, Material material)
        {
            this.Monochrome = monochrome;
            this.GameObject = RenderHelper.CreateGameObject("HogGameplay/Object_universal_template");
            this.GameObject.name = name;
            this.GameObject.transform.parent = parentTransform;
            this.MeshRenderer = this.GameObject.GetComponent<MeshRenderer>();
            // MeshFilter.mesh gives this object its own mesh instance, so the colors and UVs
            // written later change only this item.
            this.Mesh = this.GameObject.GetComponent<MeshFilter>().mesh;
            this.Animator = this.GameObject.GetComponent<Animator>();
            this.UvArray = new Vector2[Item.VertexCount];
            // Vertex colors start black and are overwritten once SetModulateColor runs.
            this.ColorArray = new[] { (Color32)Color.black, (Color32)Color.black, (Color32)Color.black, (Color32)Color.black };
            this.Mesh.colors32 = this.ColorArray;
            this.Animator.enabled = false;
            // Runs after Mesh and UvArray are assigned, because SetItemId ends in
            // SetTextureCorner, which writes into both.
            this.SetItemId(itemTemplate, material);
        }

        public void SetLayer(int layer)
        {
            this.GameObject.layer = layer;
        }

        public void SetItemId(ItemTemplate itemTemplate, Material material)
        {
            this.SharedMaterial = material;
            this.MeshRenderer.sharedMaterial = this.SharedMaterial;

            this.ItemTemplate = itemTemplate;

            // The cast requires the material's main texture to be a Texture2D; GetTexturePixel
            // samples this texture.
            this.Texture = (Texture2D)material.mainTexture;
            // Relative corners (0,0) and (1,1) select the template's full rectangle. ItemTemplate
            // is assigned just above because SetTextureCorner reads its corners.
            this.SetTextureCorner(new Vector2(0, 0), new Vector2(1, 1));
        }

        public void SetModulateColor(Color color)
        {
            this.ModulateColor = color;
            // Alpha also decides visibility, so the vertex colors and the active state are both
            // refreshed.
            this.RefreshMeshColor();
            this.RefreshActive();
        }

        public void SetMonochrome(bool monochrome)
        {
            this.Monochrome = monochrome;
            this.RefreshMeshColor();
        }

        /// <summary>
        /// The mesh alpha is the modulate alpha passed through Helper.Interpolate with the bounds 0
        /// and 0.4 for monochrome items, and 0.6 and 1 otherwise. RGB is copied unchanged to all
        /// four vertices.
        /// </summary>
        private void RefreshMeshColor()
        {
            Color modulateColor = this.ModulateColor;
            if (this.Monochrome)
            {
                modulateColor.a = Helper.Interpolate(this.ModulateColor.a, 0f, 0.4f);
            }
            else
            {
                modulateColor.a = Helper.Interpolate(this.ModulateColor.a, 0.6f, 1);
            }

            Color32 meshModulateColor = modulateColor;
            foreach (int index in Helper.Traverse(Item.VertexCount))
            {
                this.ColorArray[index] = meshModulateColor;
            }

            // The array has to be reassigned to Mesh.colors32 for the change to reach the mesh;
            // editing ColorArray alone does not update it.
            this.Mesh.colors32 = this.ColorArray;
        }

        public void SetAdditiveColor(float color)
        {
            this.AdditiveColor = color;
            this.RefreshAdditiveColor();
        }

        /// <summary>
        /// Values above 0.01 write a gray tint with alpha 0 into _AdditiveColor. Reading
        /// MeshRenderer.material makes Unity create a per-renderer material copy, so only this item
        /// changes. At or below 0.01 that copy is dropped and the shared material is restored; for
        /// example, SetAdditiveColor(0) returns the item to SharedMaterial.
        /// </summary>
        public void RefreshAdditiveColor()
        {
            if (this.AdditiveColor > 0.01f)
            {
                this.MeshRenderer.material.SetColor(
                    "_AdditiveColor",
                    new Color(this.AdditiveColor, this.AdditiveColor, this.AdditiveColor, 0));
            }
            else
            {
                this.MeshRenderer.material = null;
                this.MeshRenderer.sharedMaterial = this.SharedMaterial;
            }
        }

        public void SetActive(bool active)
        {
            this.Active = active;
            this.RefreshActive();
        }

        private void RefreshActive()
        {
            // Uses the raw ModulateColor alpha, not the adjusted mesh alpha, so an alpha of 0.01
            // or less hides the object even when Active is true.
            this.GameObject.SetActive(this.Active && this.ModulateColor.a > 0.01f);
        }

        public void SetColliderEnable(bool enable)
        {
            // The prefab must carry a Collider; it is looked up again on every call.
            var collider = this.GameObject.GetComponent<Collider>();
            collider.enabled = enable;
        }

        public bool IsItem(GameObject go)
        {
            return this.GameObject == go;
        }

        /// <summary>
        /// rCorner1 and rCorner2 are relative positions inside the template's atlas rectangle, and
        /// each axis goes through Helper.Interpolate between the template corners. Vertex 0 gets
        /// (corner2.x, corner1.y), vertex 1 gets (corner1.x, corner2.y), vertex 2 gets corner1 and
        /// vertex 3 gets corner2.
        /// </summary>
        public void SetTextureCorner(Vector2 rCorner1, Vector2 rCorner2)
        {
            var corner1X = Helper.Interpolate(rCorner1.x, this.ItemTemplate.Corner1.x, this.ItemTemplate.Corner2.x);
            var corner1Y = Helper.Interpolate(rCorner1.y, this.ItemTemplate.Corner1.y, this.ItemTemplate.Corner2.y);
            var corner2X = Helper.Interpolate(rCorner2.x, this.ItemTemplate.Corner1.x, this.ItemTemplate.Corner2.x);
            var corner2Y = Helper.Interpolate(rCorner2.y, this.ItemTemplate.Corner1.y, this.ItemTemplate.Corner2.y);

            this.Corner1 = new Vector2(corner1X, corner1Y);
            this.Corner2 = new Vector2(corner2X, corner2Y);

            var corner3 = new Vector2(corner1X, corner2Y);
            var corner4 = new Vector2(corner2X, corner1Y);

            this.UvArray[0] = corner4;
            this.UvArray[1] = corner3;
            this.UvArray[2] = this.Corner1;
            this.UvArray[3] = this.Corner2;

            this.Mesh.uv = this.UvArray;
        }

        /// <summary>
        /// Maps a hit coordinate on the quad to atlas UVs using the stored corners. The x bounds
        /// are passed in reverse order (Corner2, then Corner1) and y in normal order. The result is
        /// scaled by the texture size and truncated to whole texels.
        /// </summary>
        public Color GetTexturePixel(Vector2 clickTexCoord)
        {
            var corner = new Vector2(
                Helper.Interpolate(clickTexCoord.x, this.Corner2.x, this.Corner1.x),
                Helper.Interpolate(clickTexCoord.y, this.Corner1.y, this.Corner2.y));

            return this.Texture.GetPixel((int)(this.Texture.width * corner.x), (int)(this.Texture.height * corner.y));
        }

        public void Destroy()
        {
            // The guard makes repeated calls harmless: the scene object is destroyed once and
            // Destroyed then stays true.
            if (!this.Destroyed)
            {
                RenderHelper.DestroyGameObject(this.GameObject);
                this.Destroyed = true;
            }
        }

        public void StopAnimation()
        {
            this.Animator.enabled = false;
        }

        public void StartAnimation()
        {
            this.Animator.enabled = true;
        }

        public void SetAnimationSpeed(float speed)
        {
            this.Animator.speed = speed;
        }
    }
}
