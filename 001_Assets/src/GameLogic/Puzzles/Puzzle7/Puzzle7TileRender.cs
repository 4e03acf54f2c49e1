/*
 * Draws one two-sided mirror tile and animates it. MoveTo sends the tile to a neighbouring cell by
 * a half turn about an axis through the midpoint of the two cells, so it lands showing its other
 * face. MoveToSkip glides it straight to a cell instead. CalcFlip derives the showing faces from
 * the tile's distance to its own cell, and OnUpdate advances the movers and the animator and
 * pushes the result to the game object.
 */
using DataBaseLib;
using Utils;

using UnityEngine;

namespace GameLogic
{
    public class Puzzle7TileRender : PuzzleTileRender
    {
        public RealCoord SetInfoRealCoord;
        public Index2<RealCoord> RealCoord;
        private GameObject BackSide;
                     
        private readonly MoveableVector3 Position = new MoveableVector3();
        private readonly MoveableQuaternion Rotation = new MoveableQuaternion(Quaternion.identity);
        private readonly SimpleAnimator MoveAnimator = new SimpleAnimator(0.333f);

        /// <summary>
        /// Flip state for RealCoord; the Prev pair holds the state the running half turn starts
        /// from.
        /// </summary>
        private bool FlipVertical;
        private bool FlipHorizontal;

        private Vector3 AxisPosition;
        private Vector3 AxisShift;
        private Vector3 AxisDirection;
        private bool FlipVerticalPrev;
        private bool FlipHorizontalPrev;

        public Puzzle7TileRender(
            RealCoord setInfoRealCoord,
            GameObject puzzleGameObject,
            Index2<RightCoord> rightCoord,
            Index2<LevelSet> levelIndex,
            AssetBundleManager assetBundleManager)
            : base(puzzleGameObject, rightCoord, levelIndex, PrefabType.Mirror, MaterialType.Unlit, assetBundleManager)
        {
            SetInfoRealCoord = setInfoRealCoord;
        }

        public override void Init()
        {
            // Must run before the material setters below, which all write to BackSide.
            BackSide = GameObject.GetChild("BackSide");
        }

        public void Init(Index2<RealCoord> realCoord)
        {
            RealCoord = realCoord;
            CalcFlip(RealCoord, out FlipHorizontal, out FlipVertical);

            Position.Set(realCoord.GetPositionLocal(PuzzleHelper.LayerTileMirror)); 
            Rotation.Set(RotationFromFlip(FlipHorizontal, FlipVertical));
            
            SetCurrentPosition(Position.Current);
            SetCurrentRotation(Rotation.Current);
        }
        
        public void MoveTo(Index2<RealCoord> realCoord, bool first)
        {
            var realCoordPrev = RealCoord;
            RealCoord = realCoord;

            AxisPosition  = (realCoord.GetPositionLocal(PuzzleHelper.LayerTileMirror) + realCoordPrev.GetPositionLocal(PuzzleHelper.LayerTileMirror)) / 2;
            AxisShift = AxisPosition - realCoordPrev.GetPositionLocal(PuzzleHelper.LayerTileMirror);
            FlipHorizontalPrev = FlipHorizontal;
            FlipVerticalPrev = FlipVertical;
            
            MoveAnimator.Start();
            // Example: old cell at x=0 and new at x=1 give AxisPosition x=0.5, AxisShift (0.5,0,0)
            // and, with first true, axis (0,1,0). A half turn maps the shift to (-0.5,0,0), so
            // AxisPosition - rotation*AxisShift in OnUpdate runs from x=0 to x=1, leaving the
            // board plane halfway.
            AxisDirection = new Vector3(AxisShift.y, -AxisShift.x, 0).normalized * (first ? -1 : 1);

            // OnUpdate overrides these targets while the animation runs and restores them when it
            // finishes.
            Position.Set(realCoord.GetPositionLocal(PuzzleHelper.LayerTileMirror));
            CalcFlip(realCoord, out FlipHorizontal, out FlipVertical);
        }
        
        public void MoveToSkip(Index2<RealCoord> realCoord)
        {
            // Cell and flip change at once and MoveAnimator is not started; only the shown
            // position and rotation catch up over time.
            RealCoord = realCoord;
            CalcFlip(realCoord, out FlipHorizontal, out FlipVertical);
            
            Position.MoveWithConstTime(RealCoord.GetPositionLocal(PuzzleHelper.LayerTileMirror), 1, Helper.Slow, MoveableProcessType.Process);
            Rotation.MoveToWithConstTime(RotationFromFlip(FlipHorizontal, FlipVertical), 1, Helper.Slow, MoveableProcessType.Process);            
        }

        public void CalcFlip(Index2<RealCoord> realCoord, out bool flipHorizontal, out bool flipVertical)
        {
            // An odd column distance from the home cell means a horizontal flip, and an odd row
            // distance a vertical one. Example: right coordinate (2,3) at real (2,4) has column
            // difference 1, so flipHorizontal is true; at (2,5) it is false again.
            var dif = realCoord.ToOtherIndex<RightCoord>().Minus(RightCoord);
            flipHorizontal = dif.Column.Mod(2) == 1;
            flipVertical = dif.Row.Mod(2) == 1;
        }

        public void OnUpdate(float elapse)
        {
            Position.OnUpdate(elapse);
            Rotation.OnUpdate(elapse);
            MoveAnimator.OnUpdate(elapse);

            if (MoveAnimator.InProgress)
            {
               var rotation = Quaternion.AngleAxis(MoveAnimator.Progress * 180, AxisDirection);

               Position.Set(AxisPosition - rotation * AxisShift);
               Rotation.Set(rotation * RotationFromFlip(FlipHorizontalPrev, FlipVerticalPrev));

                // On the last frame the arc is replaced by the exact cell position and flip
                // rotation.
                if (MoveAnimator.Finished)
                {
                    Position.Set(RealCoord.GetPositionLocal(PuzzleHelper.LayerTileMirror));
                    Rotation.Set(RotationFromFlip(FlipHorizontal, FlipVertical));
                }
            }
            
            SetCurrentRotation(Rotation.Current);
            SetCurrentPosition(Position.Current);
        }

        /// <summary>
        /// A horizontal flip is a half turn about Y and a vertical flip a half turn about X; when
        /// both are set, the two apply in that order.
        /// </summary>
        public static Quaternion RotationFromFlip(bool flipHorizontal, bool flipVertical)
        {
            var result = Quaternion.identity;

            if (flipHorizontal)
            {
                result *= Quaternion.Euler(0, 180, 0);
            }

            if (flipVertical)
            {
                result *= Quaternion.Euler(180, 0, 0);
            }

            return result;
        }

        public override void SetMaterialScale(Vector2 scale, Vector2 offset)
        {
            base.SetMaterialScale(scale, offset);
            // The back face gets the same texture region as the front.
            var material = BackSide.GetComponent<MeshRenderer>().material;
            material.SetTextureScale("_MainTex", scale); 
            material.SetTextureOffset("_MainTex", offset);
        }
        
        public override void SetMaterialTexture(Texture texture)
        {
            base.SetMaterialTexture(texture);
            var renderer = BackSide.GetComponent<Renderer>();
            var material = renderer.material;

            material.SetTexture("_MainTex", texture); 
        }
        
        public override void SetMaterial(Material material)
        {
            base.SetMaterial(material);
            var renderer = BackSide.GetComponent<Renderer>();
            renderer.material = material;
        }
    }
}
