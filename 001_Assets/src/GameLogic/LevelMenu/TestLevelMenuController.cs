/*
 * Draws a test menu with Unity's immediate-mode GUILayout. Each labelled row of buttons picks one
 * value for a level parameter: set size, split, color, size, alpha, rotation, start position,
 * restriction, click action and blocker. Every choice lives in a private field, and only the
 * generic Button helper changes it, taking the field by ref. Since GUILayout rebuilds the whole
 * layout on each call, OnGui redraws every row each time, and the bracketed label always reflects
 * the current field values. The color and size rows add Pair/Triple/Quad buttons only while their
 * "Pick Same" mode is selected.
 */
using System;
using UnityEngine;
using Utils;
using DataBaseLib;

namespace GameLogic
{
    public class TestLevelMenuController
    {
        private readonly IStateMachine StateMachine;

        /// <summary>
        /// These defaults are the options shown bracketed when the menu first appears. Each must be
        /// one of the values offered by its row, or no button in that row is bracketed.
        /// </summary>
        private ParamVariant SetHogMode = ParamVariant.Pair;
        private SplitHogMode SplitHogMode = SplitHogMode.Single;
        private ColorHogMode ColorHogMode = ColorHogMode.Single;
        /// <summary>
        /// Editable only while ColorHogMode is HuePickSame. Choosing another color mode hides its
        /// buttons but keeps the last value.
        /// </summary>
        private ParamVariant ColorSameVariant = ParamVariant.Pair;
        private SizeHogMode SizeHogMode = SizeHogMode.Single;
        /// <summary>
        /// Editable only while SizeHogMode is PickSame, and it keeps its value when another size
        /// mode is chosen, just like ColorSameVariant.
        /// </summary>
        private ParamVariant SizeSameVariant = ParamVariant.Pair;
        private AlphaHogMode AlphaHogMode = AlphaHogMode.Opaque;
        private RotationHogMode RotationHogMode = RotationHogMode.NoRotation;
        private PositionHogMode PositionHogMode = PositionHogMode.Random;
        private RestrictionHogMode RestrictionHogMode = RestrictionHogMode.No;
        private ActionHogMode ActionHogMode = ActionHogMode.None;
        private BlockerHogMode BlockerHogMode = BlockerHogMode.No;


        public TestLevelMenuController(IStateMachine stateMachine)
        {
            this.StateMachine = stateMachine;
        }
        
        public void OnUpdate(float elapse)
        {
        }

        public void OnGui()
        {
            GUILayout.Label("Set");
            // Every row is wrapped in a BeginHorizontal/EndHorizontal pair, and the pairs must
            // stay balanced, because GUILayout reports layout errors when a group is left open.
            GUILayout.BeginHorizontal();
            {
                Button("Pair", ref this.SetHogMode, ParamVariant.Pair);
                Button("Triple", ref this.SetHogMode, ParamVariant.Triple);
                Button("Quad", ref this.SetHogMode, ParamVariant.Quad);
            }
            GUILayout.EndHorizontal();

            GUILayout.Label("Split");
            GUILayout.BeginHorizontal();
            {
                Button("None", ref this.SplitHogMode, SplitHogMode.Single);
                Button("Horizontal", ref this.SplitHogMode, SplitHogMode.SplitHorizontalPickDifferent);
                Button("Vertical", ref this.SplitHogMode, SplitHogMode.SplitVerticalPickDifferent);
            }
            GUILayout.EndHorizontal();
            
            GUILayout.Label("Color");
            GUILayout.BeginHorizontal();
            {
                Button("None", ref this.ColorHogMode, ColorHogMode.Single);
                Button("Pick Different", ref this.ColorHogMode, ColorHogMode.HuePickDifferent);
                Button("Pick Same", ref this.ColorHogMode, ColorHogMode.HuePickSame);
                Button("Monochrome", ref this.ColorHogMode, ColorHogMode.Monochrome);

                // A 30-pixel gap separates the mode buttons from the optional variant buttons on
                // the same row.
                GUILayout.Space(30);
                // The variant buttons are drawn only in this mode. With ColorHogMode at
                // HuePickSame and ColorSameVariant at Pair, the row reads "None", "Pick
                // Different", "[Pick Same]", "Monochrome", then "[Pair]", "Triple", "Quad".
                if (this.ColorHogMode == ColorHogMode.HuePickSame)
                {
                    Button("Pair", ref this.ColorSameVariant, ParamVariant.Pair);
                    Button("Triple", ref this.ColorSameVariant, ParamVariant.Triple);
                    Button("Quad", ref this.ColorSameVariant, ParamVariant.Quad);
                }
            }
            GUILayout.EndHorizontal();

            GUILayout.Label("Size");
            GUILayout.BeginHorizontal();
            {
                Button("None", ref this.SizeHogMode, SizeHogMode.Single);
                Button("Pick Different", ref this.SizeHogMode, SizeHogMode.PickDifferent);
                Button("Pick Same", ref this.SizeHogMode, SizeHogMode.PickSame);

                GUILayout.Space(30);
                // Same pattern as the color row: the Pair/Triple/Quad buttons appear only while
                // the size mode is PickSame.
                if (this.SizeHogMode == SizeHogMode.PickSame)
                {
                    Button("Pair", ref this.SizeSameVariant, ParamVariant.Pair);
                    Button("Triple", ref this.SizeSameVariant, ParamVariant.Triple);
                    Button("Quad", ref this.SizeSameVariant, ParamVariant.Quad);
                }
            }
            GUILayout.EndHorizontal();

            GUILayout.Label("Alpha chanel");
            GUILayout.BeginHorizontal();
            {
                Button("Opaque", ref this.AlphaHogMode, AlphaHogMode.Opaque);
                Button("Transparent", ref this.AlphaHogMode, AlphaHogMode.Transparent);
            }
            GUILayout.EndHorizontal();

            GUILayout.Label("Rotation");
            GUILayout.BeginHorizontal();
            {
                Button("No", ref this.RotationHogMode, RotationHogMode.NoRotation);
                Button("Exist", ref this.RotationHogMode, RotationHogMode.ExistRotation);
            }
            GUILayout.EndHorizontal();
        
            GUILayout.Label("Start position");
            GUILayout.BeginHorizontal();
            {
                Button("Random", ref this.PositionHogMode, PositionHogMode.Random);
                Button("OneHeap", ref this.PositionHogMode, PositionHogMode.OneHeap);
            }
            GUILayout.EndHorizontal();

            GUILayout.Label("Restriction");
            GUILayout.BeginHorizontal();
            {
                Button("No", ref this.RestrictionHogMode, RestrictionHogMode.No);
                Button("Color", ref this.RestrictionHogMode, RestrictionHogMode.ColorRestriction);
                Button("Shape", ref this.RestrictionHogMode, RestrictionHogMode.ShapeRestriction);
            }
            GUILayout.EndHorizontal();

            GUILayout.Label("Actions on click");
            GUILayout.BeginHorizontal();
            {
                Button("None", ref this.ActionHogMode, ActionHogMode.None);
                Button("RemoveWaste", ref this.ActionHogMode, ActionHogMode.RemoveWaste);
                Button("AddWaste", ref this.ActionHogMode, ActionHogMode.AddWaste);
                Button("AddNecessary", ref this.ActionHogMode, ActionHogMode.AddNecessary);
            }
            GUILayout.EndHorizontal();

            GUILayout.Label("Blocker");
            GUILayout.BeginHorizontal();
            {
                Button("None", ref this.BlockerHogMode, BlockerHogMode.No);
                Button("Exist", ref this.BlockerHogMode, BlockerHogMode.Exist);
                Button("RemoveAfterN", ref this.BlockerHogMode, BlockerHogMode.ExistRemoveAfterN);
                Button("RemoveAfterSpecific", ref this.BlockerHogMode, BlockerHogMode.ExistRemoveAfterSpecific);
            }
            GUILayout.EndHorizontal();

            // A 20-pixel gap sets the larger 200x50 PLAY button apart from the option rows.
            GUILayout.Space(20);

            if(GUILayout.Button("PLAY", GUILayout.Width(200), GUILayout.Height(50)))
            {
                throw new NotActualException();
            }
        }

        /// <summary>
        /// Draws one 100x30 button. If variable already equals value, the label is wrapped in
        /// brackets: with SetHogMode at Pair, the three set buttons read "[Pair]", "Triple",
        /// "Quad". A click assigns value through the ref, so the caller's field changes, and the
        /// bracket moves to the clicked button on the next draw.
        /// </summary>
        private static void Button<T>(string name, ref T variable, T value)
        {
            // object.Equals compares the two values by value after boxing, so the check works for
            // any T. Two nulls count as equal.
            string actualName = object.Equals(variable, value) ? $"[{name}]" : name;
            if(GUILayout.Button(actualName, GUILayout.Height(30), GUILayout.Width(100)))
            {
                variable = value;
            }
        }
    }
}
