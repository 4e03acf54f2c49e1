/*
 * Wraps one puzzle tile's scene object. The constructor creates it from a prefab under the puzzle
 * root, names it from its RightCoord, applies the chosen material and the episode background
 * texture, and sets unit scale. The Current* properties have private setters and change only
 * through the SetCurrent* methods, which also write the local transform. Other code, such as the
 * selection overlay, can therefore read the cached values instead of the transform.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class PuzzleTileRender : IPuzzleTileRender
    {
        public enum PrefabType
        {
            Simple,
            Mirror
        }

        public enum MaterialType
        {
            Unlit,
            Alpha,
            Blue,
            None
        }

        public Index2<RightCoord> RightCoord;

        private PuzzleTileRender(GameObject puzzleGameObject, Index2<RightCoord> rightCoord,
            Index2<LevelSet> levelIndex, string prefab, MaterialType materialType, AssetBundleManager assetBundleManager)
        {
            RightCoord = rightCoord;
            GameObject = RenderHelper.CreateGameObject(prefab);
            GameObject.transform.SetParent(puzzleGameObject.transform);
            // Example: a RightCoord of (2, 3) gives the name Tile_2_3.
            GameObject.name = string.Format("Tile_{0}_{1}", RightCoord.Value1, RightCoord.Value2);
            // Init is virtual and called from the constructor, so a subclass override runs before
            // that subclass's own constructor body.
            Init();
            // None keeps the prefab's own material. GetMaterialName would throw for None, and this
            // check keeps it from being called.
            if (materialType != MaterialType.None)
            {
                SetMaterial(RenderHelper.LoadMaterial(GetMaterialName(materialType)));
                // Blue gets only its material. Unlit and Alpha also receive the original
                // background texture for the level's episode, loaded from the asset bundle.
                if (materialType != MaterialType.Blue)
                {
                    SetMaterialTexture(assetBundleManager.Load<Texture>(AssetBundleManager.AssetType.PuzzleBackgroundsOrig,
                        PuzzleHelper.GetPuzzleBackgroundOrigTextureName(
                            SetInfoHelper.GetEpisodeIndex(levelIndex))));
                }
            }
            // Set through the setter so CurrentScale matches the transform from the start.
            SetCurrentScale(RenderHelper.FloatToScale(1));
        }

        public PuzzleTileRender(GameObject puzzleGameObject, Index2<RightCoord> rightCoord,
            Index2<LevelSet> levelIndex, PrefabType prefabType, MaterialType materialType, 
            AssetBundleManager assetBundleManager)
            : this(puzzleGameObject, rightCoord, levelIndex, GetPrefabName(prefabType), materialType, assetBundleManager)
        {
            
        }
        public GameObject GameObject { get; private set; }
        public Vector3 CurrentPosition { get; private set; }
        public Quaternion CurrentRotation { get; private set; }
        public Vector3 CurrentScale { get; private set; }

        public virtual void Init()
        {
        }

        /// <summary>
        /// Maps the enum to a prefab path; any undefined enum value throws.
        /// </summary>
        private static string GetPrefabName(PrefabType prefabType)
        {
            switch (prefabType)
            {
                case PrefabType.Simple:
                    return "Puzzle/PuzzleTilePref";
                case PrefabType.Mirror:
                    return "Puzzle/PuzzleTileMirrorPref";
                default:
                    throw new ImpossibleCaseException();
            }
        }

        private static string GetMaterialName(MaterialType materialType)
        {
            switch (materialType)
            {
                case MaterialType.Unlit:
                    return "Puzzle/PuzzleTileUnlitMat";
                case MaterialType.Alpha:
                    return "Puzzle/PuzzleTileAlphaMat";
                case MaterialType.Blue:
                    return "Puzzle/PuzzleTileBlueMat";
                default:
                    throw new ImpossibleCaseException();
            }
        }

        public void SetCurrentScale(Vector3 scale)
        {
            CurrentScale = scale;
            GameObject.transform.localScale = scale;
        }

        public void SetCurrentPosition(Vector3 position)
        {
            CurrentPosition = position;
            GameObject.transform.localPosition = position;
        }

        public void SetCurrentRotation(Quaternion rotation)
        {
            CurrentRotation = rotation;
            GameObject.transform.localRotation = rotation;
        }

        /// <summary>
        /// Assumes the prefab carries a Collider component.
        /// </summary>
        public void SetColliderEnabled(bool enabled)
        {
            var collider = GameObject.GetComponent<Collider>();
            collider.enabled = enabled;
        }
        
        /// <summary>
        /// Reading Renderer.material gives this renderer its own material instance in Unity. The
        /// _MainTex scale and offset therefore change only this tile, not others that share the
        /// asset.
        /// </summary>
        public virtual void SetMaterialScale(Vector2 scale, Vector2 offset)
        {
            var material = GameObject.GetComponent<MeshRenderer>().material;
            material.SetTextureScale("_MainTex", scale);
            material.SetTextureOffset("_MainTex", offset);
        }
        

        public virtual void SetMaterial(Material material)
        {
            GameObject.GetComponent<Renderer>().material = material;
        }

        /// <summary>
        /// Also goes through Renderer.material, so the texture lands on this tile's own instance of
        /// the material currently assigned.
        /// </summary>
        public virtual void SetMaterialTexture(Texture texture)
        {
            GameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", texture);
        }
    }
}
