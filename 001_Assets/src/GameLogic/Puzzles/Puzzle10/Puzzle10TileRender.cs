/*
 * Draws one Puzzle10 tile: a per-object material whose alpha follows an animated visibility flag,
 * plus an animated local position. Tiles in the first row start hidden with no collider, and the
 * others start visible. Init must be called before any move or SetPosition, since it stores the
 * grid size and the tile's starting cell.
 */
using UnityEngine;
using Utils;

namespace GameLogic
{
  public class Puzzle10TileRender : PuzzleTileRender
  {
    readonly Material Material;
    readonly MoveableBool Visible = new MoveableBool(false);
    VersionFloat01 VisibleVersion = new VersionFloat01();
    readonly MoveableVector3Imp Position = new MoveableVector3Imp();

    public RealCoord SetInfoRealCoord;
    public Index2<RealCoord> RealCoord;

    public Puzzle10TileRender(RightCoord setInfoRightCoord,
      GameObject puzzleGameObject, Index2<RightCoord> rightCoord, Index2<LevelSet> levelIndex, AssetBundleManager assetBundleManager) :
      base(puzzleGameObject, rightCoord, levelIndex, PrefabType.Mirror, MaterialType.Alpha, assetBundleManager)
    {
      // Renderer.material returns an instance for this object, so the colour changes below affect
      // this tile only.
      this.Material = this.GameObject.GetComponent<Renderer>().material;
      var show = setInfoRightCoord.Projector1.GetProj(rightCoord) != setInfoRightCoord.Projector1.SetInfo.MinIndex;
      this.Visible.Set(show, MoveableProcessType.Skip);
      this.SetColliderEnabled(show);
    }

    public void Init(RealCoord setInfoRealCoord, Index2<RealCoord> realCoord)
    {
      this.SetInfoRealCoord = setInfoRealCoord;
      this.RealCoord = realCoord;
      this.Position.Set(PuzzleHelper.GetPositionLocal(realCoord, PuzzleHelper.LayerTile));
    }

    public void MoveTo(Index2<RealCoord> realCoord)
    {
      // RealCoord is updated immediately, before the motion finishes, so grid lookups by cell
      // already find the tile at its target.
      this.RealCoord = realCoord;
      this.Position.MoveWithConstTime(PuzzleHelper.GetPositionLocal(realCoord, PuzzleHelper.LayerTile), Vector3.zero, 3f, Helper.Square, MoveableProcessType.Process);
    }

    public void MoveImpTo(Index2<RealCoord> realCoord)
    {
      this.RealCoord = realCoord;
      this.Position.MoveWithConstTime(PuzzleHelper.GetPositionLocal(realCoord, PuzzleHelper.LayerTile), new Vector3(0f, 1f, 0f), 3f, Helper.Trivial, MoveableProcessType.Process);
    }

    public void OnUpdate(float elapse)
    {
      this.Visible.OnUpdate(elapse);
      this.Position.OnUpdate(elapse);
      this.SetCurrentPosition(this.Position.Current);
      this.VisibleVersion.Set(this.Visible.ValueFloat);
      // The colour is rewritten only when the visibility value changed this frame.
      if (this.VisibleVersion.Changed)
      {
        this.Material.SetColor("_Color", RenderHelper.WhiteColor(this.Visible.ValueFloat));
      }

      // The GameObject is deactivated when visibility reaches zero and reactivated when it leaves
      // zero.
      if (this.Visible.IsZeroVersion.Changed)
      {
        this.GameObject.SetActive(this.Visible.NoZero());
      }
    }

    public void Show()
    {
      this.Visible.Set(true);
    }

    /// <summary>
    /// Clamps to the grid's local extent, with columns along +x and rows along -y. On a 5-column,
    /// 4-row grid, (7, 1) becomes (4, 0) and (-2, -5) becomes (0, -3).
    /// </summary>
    public void SetPosition(Vector3 pos)
    {
      if (pos.x < 0)
        pos.x = 0;
      if (pos.x > this.SetInfoRealCoord.ColumnCount - 1)
        pos.x = this.SetInfoRealCoord.ColumnCount - 1;
      if (pos.y > 0)
        pos.y = 0;
      if (pos.y < -(this.SetInfoRealCoord.RowCount - 1))
        pos.y = -(this.SetInfoRealCoord.RowCount - 1);
      this.Position.Set(pos);
    }
  }
}
