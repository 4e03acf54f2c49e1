/*
 * Keeps one ItemProgress's on-screen object in step with its state. It builds an Item under the
 * HOG center transform, with a bubble child that is shown only when needed, and keeps animated
 * values for position, rotation, scale, color, alpha, visibility and selection. Game code starts
 * changes through calls such as SetSelected, HintFlash, Match, MoveTo or BurstBubble. Those
 * changes only advance when OnUpdate is called with the elapsed time, which then writes the
 * results to the Item's transform and material. While a pipeline animation is running, OnUpdate
 * stops writing the transform.
 */
namespace GameLogic
{
	using System;
	using DataBaseLib;
	using UnityEngine;
	using Utils;

	public class ItemProgressRender : IRender
	{
		private const float AnimationSpeed = 2f;
		private readonly MoveableBool Selection = new MoveableBool(false);
		private readonly IMaterialStorage MaterialStorage;
		public readonly HogSceneHierarchy SceneHierarchy;
		public readonly ItemProgress ItemProgress;
		private readonly GameObject Bubble;
		private readonly HogStartSettings HogStartSettings;
		private readonly Item Item;
		private bool IsBubble;
		private bool BubbleFlyEnable;
		private Vector3 BubbleSpeed;
		private VersionFloat01 AdditiveColorVersion = new VersionFloat01();
		private ColorVersion ModulateColorVersion = new ColorVersion();
		private bool PipelineAnimationStarted;
		private readonly MoveableFloat Rotation = new MoveableFloat(0f);
		private readonly ShifterMoveableVector3 PositionMoveable = new ShifterMoveableVector3();
		private readonly MoveableFloat ScaleFactor = new MoveableFloat(0f);
		private readonly MoveableColor Color = new MoveableColor();
		private readonly MoveableBool Visible = new MoveableBool(false);
		private readonly LoopSimpleAnimator HintFlashAnimator = new LoopSimpleAnimator(ItemProgressRender.AnimationSpeed);
		private readonly MoveableFloat Alpha = new MoveableFloat(0f);
		private readonly SimpleAnimator BurstAnimator = new SimpleAnimator(0.15f);
		private readonly SimpleAnimator SpawnAnimator = new SimpleAnimator(0.30f);
		private readonly SimpleAnimator HighlightBlockerAnimator = new SimpleAnimator(0.15f);
		private readonly LoopSimpleAnimator SelectionAnimator = new LoopSimpleAnimator(1f);
		private readonly LoopSimpleAnimator BubbleAnimator = new LoopSimpleAnimator(1f);
		private Vector2 Corner1;
		private Vector2 Corner2;
		private Vector2 Size;
		private Vector3 BubbleScale;
		private readonly float GlobalSettingsBubbleScale;

		public ItemProgressRender(HogSceneHierarchy sceneHierarchy, ItemProgress itemProgress, IMaterialStorage materialStorage, HogStartSettings hogStartSettings, Maybe<Texture> bubbleTextureMaybe, float globalSettingsBubbleScale)
		{
			this.HogStartSettings = hogStartSettings;
			this.MaterialStorage = materialStorage;
			this.SceneHierarchy = sceneHierarchy;
			this.ItemProgress = itemProgress;
			this.GlobalSettingsBubbleScale = globalSettingsBubbleScale;

			// The material is chosen by texture name and monochrome flag; SetSingleTexture later
			// asks for the same texture with the flag off.
			Material material = materialStorage.GetSharedMaterial(itemProgress.ItemInfo.ItemTemplate.TextureName, this.ItemProgress.ItemInfo.ItemColorInfo.IsMonochrome);
			// The object name is built from layer and index.
			Item = new Item(this.ItemProgress.ItemInfo.ItemTemplate, this.ItemProgress.ItemInfo.ItemColorInfo.IsMonochrome, sceneHierarchy.HogCenter.transform, string.Format("HogItem_{0}_{1}", itemProgress.Layer, itemProgress.Index), material);
			Item.SetLayer(HogHelper.HogItemLayer);
			// The bubble is the item's child object named "Bubble". It stays inactive unless the
			// progress is a bubble or SetBubble or SpawnBubble activates it.
			this.Bubble = RenderHelper.GetChild(Item.Transform.gameObject, "Bubble");
			// This loop runs for the whole life of the render and drives the bubble's wobble in
			// GetBubbleScale.
			BubbleAnimator.SetEnable(true);
			this.Bubble.SetActive(false);
			if (bubbleTextureMaybe.IsJust)
			{
				// Renderer.material returns this renderer's own material instance, so the texture
				// is set on this bubble only.
				this.Bubble.GetComponent<MeshRenderer>().material.SetTexture("_MainTex", bubbleTextureMaybe.Value);
			}

			// Corners and Size must be computed before OnUpdate below, because the item scale
			// multiplies by Size.
			RefreshMaterialSettings();
			// Skip makes the item start at its visibility without fading in.
			Visible.Set(this.ItemProgress.Visible, MoveableProcessType.Skip);
			Rotation.Set(itemProgress.Rotation);
			PositionMoveable.Set(HogHelper.GetItemPosition(itemProgress.Position, itemProgress.Layer).Vector3);
			// A zero elapse pushes the initial position, rotation, scale and colors to the Item
			// without advancing any animation.
			OnUpdate(0, 0);
			Selection.SetSpeed(3, 3);
			AdditiveColorVersion.Set(0);
			if (this.ItemProgress.Bubble)
			{
				IsBubble = true;
				this.Bubble.SetActive(true);
				BubbleFlyEnable = true;
				// The direction comes from the item's position and is scaled by the level's bubble
				// speed setting.
				BubbleSpeed = HogHelper.GetBubbleSpeed(this.ItemProgress.Position) * hogStartSettings.BubbleHogModeSpeed;
			}
		}

		/// <summary>
		/// Set by Destroy so that a repeated call does nothing.
		/// </summary>
		public bool Destroyed { get; private set; }

		/// <summary>
		/// Takes the texture corners from the split and mirror values, and scale, alpha and hue
		/// from the item info and start settings. Refresh then derives Size, BubbleScale and Shift
		/// from the corners.
		/// </summary>
		private void RefreshMaterialSettings()
		{
			HogHelper.GetMaterialTextureCoord(this.ItemProgress.ItemInfo.SplitValue, this.ItemProgress.HogProgress.StartSettings.SplitHogMode, this.ItemProgress.ItemInfo.MirrorValue, out Corner1, out Corner2);
			ScaleFactor.Set(this.ItemProgress.HogProgress.StartSettings.ItemScale * HogHelper.GetScaleFactor(this.ItemProgress.ItemInfo.SizeValue, this.HogStartSettings.SizeHogModeVariant, this.HogStartSettings.SplitHogMode, this.ItemProgress.ItemInfo.Pickable));
			Alpha.Set(HogHelper.GetAlpha(this.ItemProgress.HogProgress.StartSettings.AlphaHogMode));
			Color.Set(this.ItemProgress.ItemInfo.ItemColorInfo.HueColor);
			Refresh();
		}

		/// <summary>
		/// Example: corners (0,0) and (0.5,1) give center offset (-0.25,0), Size (0.5,1),
		/// BubbleScale (2,1,1) and Shift (0.25*Scale.x,0,0). BubbleScale is the inverse of Size so
		/// the bubble child cancels the Size factor in the item's local scale.
		/// </summary>
		private void Refresh()
		{
			Vector2 shiftSplit = (Corner2 + Corner1) / 2 - new Vector2(0.5f, 0.5f);
			Size = new Vector2(Mathf.Abs(Corner2.x - Corner1.x), Mathf.Abs(Corner2.y - Corner1.y));
			BubbleScale = new Vector3(1 / Size.x, 1 / Size.y, 1f);
			Shift = new Vector3(-shiftSplit.x * this.ItemProgress.Scale.x, shiftSplit.y * this.ItemProgress.Scale.y, 0);
			this.Item.SetTextureCorner(Corner1, Corner2);
		}

		/// <summary>
		/// Squashes and stretches by 5% per axis and is back at (1,1,1) at 0, 0.5 and 1, so a
		/// looping progress wobbles without a jump. The same table is used for selection and for
		/// the bubble.
		/// </summary>
		static AnimationPoint<Vector3>[] _selectionScaleAnimationPoint = new AnimationPoint<Vector3>[]
		{
			new AnimationPoint<Vector3>(0, new Vector3(1,   1,    1)),
			new AnimationPoint<Vector3>(0.25f, new Vector3(0.95f, 1.05f, 1.0f)),
			new AnimationPoint<Vector3>(0.5f, new Vector3(1,   1,    1.0f)),
			new AnimationPoint<Vector3>(0.75f, new Vector3(1.05f,   0.95f,   1.0f)),
			new AnimationPoint<Vector3>(1, new Vector3(1,   1,    1))
		};

		/// <summary>
		/// Adds between -1 and +1 degrees to the rotation, swinging twice per loop and ending at 0.
		/// </summary>
		private static AnimationPoint<float>[] _hintRotationAnimationPoint = new AnimationPoint<float>[]
		{
			new AnimationPoint<float>(0.0f, 0.0f),
			new AnimationPoint<float>(0.125f, -1.0f),
			new AnimationPoint<float>(0.250f, 0f),
			new AnimationPoint<float>(0.375f, 1.0f),
			new AnimationPoint<float>(0.5f, 0f),
			new AnimationPoint<float>(0.625f, -1f),
			new AnimationPoint<float>(0.75f, 0f),
			new AnimationPoint<float>(0.875f, 1f),
			new AnimationPoint<float>(1.0f, 0.0f)
		};

		/// <summary>
		/// The setter converts the value with GetItemPosition for this layer. The getter returns
		/// the stored result as is, without undoing that conversion.
		/// </summary>
		public XVector3<HogCenterLinearSpace3> Position
		{
			get
			{
				return new XVector3<HogCenterLinearSpace3>(PositionMoveable.Current);
			}

			set
			{
				PositionMoveable.Set(HogHelper.GetItemPosition(value.Vector3, this.ItemProgress.Layer).Vector3);
			}
		}

		public XVectorDelta3<HogCenterLinearSpace3> ShiftXVectorDelta3
		{
			get
			{
				return new XVectorDelta3<HogCenterLinearSpace3>(Shift);
			}
		}

		/// <summary>
		/// Offset of the shown split part from the full texture center, set in Refresh.
		/// RescaleToMaxSize subtracts it from the position.
		/// </summary>
		public Vector3 Shift;

		/// <summary>
		/// All moveables and animators advance first, so every value read below is for this frame.
		/// </summary>
		public void OnUpdate(float elapse, float snakeTotalShift)
		{
			Visible.OnUpdate(elapse);
			Selection.OnUpdate(elapse);
			PositionMoveable.OnUpdate(elapse);
			Rotation.OnUpdate(elapse);
			ScaleFactor.OnUpdate(elapse);
			Color.OnUpdate(elapse);
			HintFlashAnimator.OnUpdate(elapse);
			HighlightBlockerAnimator.OnUpdate(elapse);
			SelectionAnimator.OnUpdate(elapse);
			Alpha.OnUpdate(elapse);
			BubbleAnimator.OnUpdate(elapse);
			BurstAnimator.OnUpdate(elapse);
			SpawnAnimator.OnUpdate(elapse);

			var sizeFactor = 1f;
			var opacityFactor = 1f;
			if (BurstAnimator.InProgress)
			{
				// Over the burst, the bubble grows from 1x to 2x while its opacity falls from 1 to
				// 0.
				sizeFactor = Helper.Interpolate(BurstAnimator.Progress, 1f, 2f);
				opacityFactor = Helper.Interpolate(BurstAnimator.Progress, 1f, 0f);

				// Отключаем пузырь после анимации 
				if (BurstAnimator.Finished)
				{
					Bubble.SetActive(false);
				}
			}

			// This check runs after the burst one, so if both are in progress the spawn values
			// win.
			if (SpawnAnimator.InProgress)
			{
				sizeFactor = Helper.Interpolate(SpawnAnimator.Progress, 0f, 1f);
				opacityFactor = Helper.Interpolate(SpawnAnimator.Progress, 0f, 1f);
				// The bubble starts drifting only once its spawn has finished.
				if (SpawnAnimator.Finished)
					BubbleFlyEnable = true;
			}

			// The bubble material and scale are written only while it flies or animates. Its scale
			// is the global scale times the burst or spawn factor times the wobble, multiplied per
			// axis by BubbleScale.
			if (BubbleFlyEnable || BurstAnimator.InProgress || SpawnAnimator.InProgress)
			{
				Bubble.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, Visible.ValueFloat * opacityFactor));
				Bubble.transform.localScale = RenderHelper.Mult(GlobalSettingsBubbleScale * sizeFactor * GetBubbleScale(), BubbleScale);
			}

			if (this.ItemProgress.Snake)
			{
				// During gameplay, a snake item's end target is reset every frame to its point on
				// the snake path for the current total shift.
				if (this.ItemProgress.HogProgress.State == HogProgress.StateType.Gameplay)
				{
					PositionMoveable.SetEnd(HogHelper.GetItemPosition(GetTruePosition(snakeTotalShift), this.ItemProgress.Layer).Vector3);
				}
			}
			// The position is moved by speed times elapse. A speed component flips only when the
			// item is past a bound and still heading outward, so it cannot flip again while it is
			// returning.
			if (BubbleFlyEnable)
			{
				PositionMoveable.Set(PositionMoveable.Current + BubbleSpeed * elapse);
				Vector3 pos = PositionMoveable.Current;

				if (pos.x > HogHelper.GetHogRight(HogStartSettings.RestrictionHogMode) && BubbleSpeed.x > 0)
				{
					BubbleSpeed.x *= -1;
				}

				if (pos.x < HogHelper.HogLeft && BubbleSpeed.x < 0)
				{
					BubbleSpeed.x *= -1;
				}

				if (pos.y < HogHelper.HogBottom && BubbleSpeed.y < 0)
				{
					BubbleSpeed.y *= -1;
				}

				if (pos.y > HogHelper.HogTop && BubbleSpeed.y > 0)
				{
					BubbleSpeed.y *= -1;
				}
			}

			// While a pipeline animation runs, the transform is left to the Item's own animation.
			if (PipelineAnimationStarted == false)
			{
				Vector3 selectionScale = GetSelectionScale();
				Item.Transform.localPosition = PositionMoveable.Current;
				Item.Transform.localRotation = Quaternion.Euler(0, 0, Rotation.Current + GetHintRotation());
				// Example: Scale.x 1, Size.x 0.5, ScaleFactor 2 and no selection give an x scale
				// of 1.
				Item.Transform.localScale = new Vector3(
					this.ItemProgress.Scale.x * Size.x * ScaleFactor.Current * selectionScale.x,
					this.ItemProgress.Scale.y * Size.y * ScaleFactor.Current * selectionScale.y,
					1);
			}

			// The version wrappers report Changed, so each material setter runs only when its
			// value differs. The modulate alpha is Alpha times visibility.
			AdditiveColorVersion.Set(GetAdditiveColor());
			ModulateColorVersion.Set(RenderHelper.ReplaceAlpha(Color.Current, Alpha.Current * Visible.ValueFloat));
			if (ModulateColorVersion.Changed)
			{
				Item.SetModulateColor(ModulateColorVersion.CurrentValue);
			}

			if (AdditiveColorVersion.Changed)
			{
				Item.SetAdditiveColor(AdditiveColorVersion.CurrentValue);
			}
		}

		/// <summary>
		/// The bubble rests at 1.5 per axis and reaches 1.425 and 1.575 at the quarter points of
		/// the loop.
		/// </summary>
		private Vector3 GetBubbleScale()
		{
			return RenderHelper.Calc(_selectionScaleAnimationPoint, BubbleAnimator.Progress) * 1.5f;
		}

		private Vector3 GetSelectionScale()
		{
			if (SelectionAnimator.InProgress)
				return RenderHelper.Calc(_selectionScaleAnimationPoint, SelectionAnimator.Progress);
			return new Vector3(1, 1, 1);
		}

		private float GetHintRotation()
		{
			if (HintFlashAnimator.InProgress)
				return 1f * AnimationPointHelper.Calc(_hintRotationAnimationPoint, HintFlashAnimator.Progress);
			return 0f;
		}

		/// <summary>
		/// Sums the selection glow (0.5 when fully selected), the hint flash term and a 0.5 impulse
		/// from the blocker highlight. With no animator running, a selected item gives 0.5.
		/// </summary>
		private float GetAdditiveColor()
		{
			float result = 0.5f * Selection.ValueFloat;
			if (HintFlashAnimator.InProgress)
			{
				result += 0.4f * Helper.Cos(HintFlashAnimator.Progress * 2);
			}
			if (HighlightBlockerAnimator.InProgress)
			{
				result += 0.5f * Helper.Impulse(HighlightBlockerAnimator.Progress);
			}
			return result;
		}

		/// <summary>
		/// A click on the bubble counts if it lies within 0.45 times the global bubble scale of the
		/// texture center. For example, with a scale of 1, a click at (0.8,0.5) is 0.3 away and is
		/// a hit. Any other click counts only on an item pixel with alpha above 0.1.
		/// </summary>
		public bool CheckClick(Vector2 clickTexCoord, GameObject go)
		{
			if (this.ItemProgress.Bubble && go == Bubble)
			{
				if ((clickTexCoord - new Vector2(0.5f, 0.5f)).magnitude < 0.45f * GlobalSettingsBubbleScale)
				{
					return true;
				}
			}
			return Item.GetTexturePixel(clickTexCoord).a > 0.1f;
		}

		/// <summary>
		/// Selection drives the additive glow at the speed set in the constructor, and
		/// SelectionAnimator drives the wobble.
		/// </summary>
		public void SetSelected(bool selected)
		{
			Selection.Set(selected);
			SelectionAnimator.SetEnable(selected);
		}

		/// <summary>
		/// Process fades toward the target at the given speed; Skip jumps to it.
		/// </summary>
		public void SetVisible(bool visible, float speed, MoveableProcessType type = MoveableProcessType.Process)
		{
			Visible.Set(visible, type);
			Visible.SetSpeed(speed);
		}

		public void StopHintFlash()
		{
			SoundManager.Instance.StopAndDespawn(SoundType.HogHintFlash);
			HintFlashAnimator.SetEnable(false);
		}

		public void HintFlash()
		{
			SoundManager.Instance.Play(SoundType.HogHintFlash);
			HintFlashAnimator.SetEnable(true);
		}

		/// <summary>
		/// Matches either the item's own object or its bubble, so hits on both count.
		/// </summary>
		public bool IsItem(GameObject go)
		{
			return Item.IsItem(go) || go == Bubble;
		}

		public bool IsItem(ItemProgress itemProgress)
		{
			return ItemProgress == itemProgress;
		}

		/// <summary>
		/// Turns off the collider and snaps to the match position. It then moves scale and alpha to
		/// 1, color to white and rotation to a full turn, all with the same speed. Rotation below
		/// 180 goes to 360 and otherwise to 0; for example, 90 goes to 360 and 270 goes to 0. The
		/// rotation's status is returned.
		/// </summary>
		public IProcessStatus Match(float speed)
		{
			Item.SetColliderEnable(false);
			PositionMoveable.Set(HogHelper.GetItemPositionMatch(PositionMoveable.Current).Vector3);
			ScaleFactor.MoveToWithConstTime(1f, speed, Helper.Trivial, MoveableProcessType.Process);
			Alpha.MoveToWithConstTime(1f, speed, Helper.Trivial, MoveableProcessType.Process);
			Color.MoveWithConstTime(new Color(1f, 1f, 1f, 1f), speed, Helper.Trivial);
			return Rotation.MoveToWithConstTime(Rotation.Current < 180f ? 360 : 0, speed, Helper.Trivial, MoveableProcessType.Process);
		}

		public void RescaleToMaxSize()
		{
			// The old Shift must be removed before Refresh, because with full corners Refresh sets
			// Shift to zero and Size to (1,1).
			PositionMoveable.Set(PositionMoveable.Current - Shift);
			Corner1 = new Vector2(0f, 0f);
			Corner2 = new Vector2(1f, 1f);
			Refresh();
		}

		public void SetPosition(Vector3 position)
		{
			PositionMoveable.Set(position);
		}

		public void MoveScale(float scale, float speed, Func<float, float> func)
		{
			ScaleFactor.MoveTo(scale, speed, func);
		}

		public IProcessStatus MoveTo(XVector3<HogCenterLinearSpace3> position, float speed, Func<float, float> func)
		{
			return PositionMoveable.MoveWithConstTime(position.Vector3, speed, func);
		}

		/// <summary>
		/// The shifter is attached after the move starts, and the move itself uses Helper.Trivial.
		/// </summary>
		public IProcessStatus MoveTo(XVector3<HogCenterLinearSpace3> position, float speed, MoveableVector3Shifter shifter)
		{
			var res = PositionMoveable.MoveWithConstTime(position.Vector3, speed, Helper.Trivial);
			PositionMoveable.SetShifter(shifter);
			return res;
		}

		public void SetSnakeIndex(int snakeIndex)
		{
			ItemProgress.SnakeIndex = snakeIndex;
		}

		public void MoveRotation(float rotation, float speed)
		{
			Rotation.MoveToWithConstTime(rotation, speed, Helper.Trivial);
		}

		/// <summary>
		/// The trail is parented to the item at z 0.1 and returned to the caller.
		/// </summary>
		public GameObject CreateTrail(Color color, float width)
		{
			GameObject trail = F3DHelper.CreateTrail();
			trail.transform.parent = Item.Transform;
			trail.transform.localPosition = new Vector3(0, 0, 0.1f);
			trail.GetComponent<Renderer>().material.SetColor("_TintColor", color);
			trail.GetComponent<TrailRenderer>().startWidth = width;
			return trail;
		}

		public void HighlightBlocker()
		{
			HighlightBlockerAnimator.Start();
		}

		public void Hide()
		{
			Item.SetActive(false);
		}

		/// <summary>
		/// Only monochrome items swap to the non-monochrome material; others are left as they are.
		/// </summary>
		public void SetSingleTexture()
		{
			if (this.ItemProgress.ItemInfo.ItemColorInfo.IsMonochrome)
			{
				Material material = MaterialStorage.GetSharedMaterial(this.ItemProgress.ItemInfo.ItemTemplate.TextureName, false);
				Item.SetItemId(this.ItemProgress.ItemInfo.ItemTemplate, material);
				Item.SetMonochrome(false);
			}
		}

		public void StopPipelineAnimation()
		{
			this.PipelineAnimationStarted = false;
			this.Item.StopAnimation();
		}

		/// <summary>
		/// Reparents the item under the given parent and sets the animation speed to the base rate;
		/// OnUpdate stops writing the transform from here on.
		/// </summary>
		public void StartPipelineAnimation(GameObject parent)
		{
			this.PipelineAnimationStarted = true;
			this.Item.Transform.parent = parent.transform;
			this.Item.StartAnimation();
			this.SetAnimationSpeedScale(1f);
		}

		public void SetAnimationSpeedScale(float scale)
		{
			// The speed is 2 times scale; for example, a scale of 0.5 gives 1.
			this.Item.SetAnimationSpeed(ItemProgressRender.AnimationSpeed * scale);
		}

		public void Destroy()
		{
			if (Destroyed == false)
			{
				Item.Destroy();
				Destroyed = true;
			}
		}

		/// <summary>
		/// Starts flying at once at the given speed. Unlike SpawnBubble and the constructor, the
		/// speed is not multiplied by the level setting.
		/// </summary>
		public void SetBubble(Vector3 speed, Vector3 position)
		{
			BubbleFlyEnable = true;
			Bubble.SetActive(true);
			BubbleSpeed = speed;
			PositionMoveable.Set(position);
			IsBubble = true;
		}

		/// <summary>
		/// Does nothing unless the item is a bubble. It stops the drift, starts the burst and
		/// cancels any spawn. IsBubble stays set, so a second call restarts the burst.
		/// </summary>
		public void BurstBubble()
		{
			if (IsBubble == true)
			{
				BubbleFlyEnable = false;
				BurstAnimator.Start();
				SpawnAnimator.Stop();
			}
		}

		/// <summary>
		/// Flight is turned on by OnUpdate once the spawn animation finishes.
		/// </summary>
		public void SpawnBubble(Vector3 speed)
		{
			IsBubble = true;
			SpawnAnimator.Start();
			Bubble.SetActive(true);
			BubbleSpeed = speed * HogStartSettings.BubbleHogModeSpeed;
		}

		/// <summary>
		/// Snake items take their place from the current figure's snake path for the given shift.
		/// Other items use their stored position.
		/// </summary>
		public Vector3 GetTruePosition(float snakeTotalShift)
		{
			if (this.ItemProgress.Snake)
				return HogHelper.TransformPosition(this.ItemProgress.HogProgress.CurrentFigure.GetSnakePosition(snakeTotalShift, this.ItemProgress.SnakeIndex, HogStartSettings), HogStartSettings.RestrictionHogMode);
			return this.ItemProgress.Position;
		}
	}
}
