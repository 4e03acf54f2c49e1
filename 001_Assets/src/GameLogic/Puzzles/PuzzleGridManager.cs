/*
 * Base for the puzzle grid managers: it sizes and places the grid's scene objects from the
 * puzzle's row and column count, and maps mouse input to tiles and to puzzle-local positions.
 * Subclasses supply tile enumeration, per-frame update and init; the helpers here search those
 * tiles, set each tile's slice of the texture, and build a background tile.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
    public abstract class PuzzleGridManager<TPuzzleProgress, TPuzzleTileRender> : IPuzzleGridManager
        where TPuzzleProgress : IPuzzleProgress where TPuzzleTileRender : class, IPuzzleTileRender
    {
        protected AssetBundleManager AssetBundleManager;
        protected readonly TPuzzleProgress PuzzleProgress;
        protected readonly GameObject CenterGameObject;
        protected readonly GameObject PuzzleGameObject;

        /// <summary>
        /// Captured once in the constructor; later moves of PuzzleGameObject or its parents are not
        /// reflected in the mouse conversions.
        /// </summary>
        private Matrix4x4 WorldToLocalMatrix;

        public abstract IEnumerable<TPuzzleTileRender> TraversePuzzleTile();
        public abstract void OnUpdate(float elapse);
        public abstract void Init();

        protected PuzzleGridManager(TPuzzleProgress puzzleProgress, AssetBundleManager assetBundleManager)
        {
            AssetBundleManager = assetBundleManager;
            PuzzleProgress = puzzleProgress;
            CenterGameObject = RenderHelper.Find("CenterGameObject");
            CenterGameObject.transform.position = new Vector3(0, 0, -1);
            // The center object is scaled so the whole grid fills 10.9 by 8.1 units; e.g. 4
            // columns and 3 rows give a scale of 2.725 by 2.7.
            CenterGameObject.transform.localScale = new Vector3(10.9f / PuzzleProgress.Column, 8.1f / PuzzleProgress.Row, 1);

            PuzzleGameObject = RenderHelper.Find("PuzzleGameObject");
            // Shifts the grid root so tile centers, placed one unit apart, are centered on it: for
            // 4 columns x becomes -1.5, and for 3 rows y becomes 1.
            PuzzleGameObject.transform.localPosition = new Vector3(-(PuzzleProgress.Column - 1) * 0.5f, (PuzzleProgress.Row - 1) * 0.5f, -1);

            WorldToLocalMatrix = PuzzleGameObject.transform.worldToLocalMatrix;
        }

        public GameObject GetCenterGameObject()
        {
            return CenterGameObject;
        }

        /// <summary>
        /// Each tile samples a 1/column by 1/row slice of the texture. The row index is flipped
        /// because texture v grows upward while rows grow downward: with 4 columns and 3 rows, the
        /// tile at row 0, column 1 gets offset (0.25, 2/3).
        /// </summary>
        protected void SetScaleOffset(PuzzleTileRender puzzleTile)
        {
            var column = PuzzleProgress.Column;
            var row = PuzzleProgress.Row;
            puzzleTile.SetMaterialScale(new Vector2(1f / column, 1f / row),
                                         new Vector2(1f / column * puzzleTile.RightCoord.Value2,
                                                     1f / row * (row - 1 - puzzleTile.RightCoord.Value1)));
        }

        /// <summary>
        /// On mobile a tile counts as selected only while the finger or button is held; elsewhere
        /// hovering is enough. A hit on a collider that belongs to no tile also yields null.
        /// </summary>
        public TPuzzleTileRender GetSelectedPuzzleTile(Camera camera)
        {
            if (PlatformHelper.IsMobile())
            {
                if (!Input.GetMouseButton(0))
                    return null;
            }
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            var raycastHit = new RaycastHit();
            if (Physics.Raycast(ray, out raycastHit))
            {
                return GetPuzzleTile(raycastHit.collider.gameObject);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Takes the ray origin's x and y at z 0, with w 1 so the translation applies, and converts
        /// it to grid-local space through the cached matrix.
        /// </summary>
        public Vector3 GetMousePosition(Camera camera, float z)
        {
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);

            Vector3 origin = new Vector3(ray.origin.x, ray.origin.y, 0);
            
            var backVector4 = new Vector4(origin.x, origin.y, origin.z, 1);

            return WorldToLocalMatrix * backVector4;
        }

        /// <summary>
        /// Same conversion, but the local z is replaced by -z, matching the negated layer depths
        /// used in PuzzleHelper.
        /// </summary>
        public Vector3 GetMousePositionAtDepth(Camera camera, float z)
        {
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            Vector4 origin = new Vector4(ray.origin.x, ray.origin.y, 0, 1);
            var origin2 = WorldToLocalMatrix * origin;
            origin2.z = -z;
            return origin2;
        }

        /// <summary>
        /// Linear scan over the subclass's tiles, comparing game objects by reference; null when
        /// none matches.
        /// </summary>
        public TPuzzleTileRender GetPuzzleTile(GameObject gameObject)
        {
            foreach (var puzzleTile in TraversePuzzleTile())
            {
                if (puzzleTile.GameObject == gameObject)
                {
                    return puzzleTile;
                }
            }

            return null;
        }

        /// <summary>
        /// The background tile uses the default coordinate, sits at the grid's center, is scaled to
        /// the full grid size and shows the whole texture (scale 1, no offset).
        /// </summary>
        protected PuzzleTileRender CreateBackground<T>(SetInfo2<T> setInfo, PuzzleTileRender.MaterialType materialType,
                                                        Index2<LevelSet> levelIndex) where T : SetInfo2<T>
        {
            var puzzleTileRender = new PuzzleTileRender(PuzzleGameObject, default(Index2<RightCoord>), levelIndex, PuzzleTileRender.PrefabType.Simple, materialType, AssetBundleManager);
            puzzleTileRender.SetCurrentPosition(setInfo.GetCenterBackgroundPositionLocal(0));
            puzzleTileRender.SetCurrentScale(setInfo.GetCenterBackgroundScaleLocal());
            puzzleTileRender.SetMaterialScale(RenderHelper.FloatToScale(1), Vector2.zero);
            return puzzleTileRender;
        }
    }
}
