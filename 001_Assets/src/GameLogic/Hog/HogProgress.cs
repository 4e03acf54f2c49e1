/*
 * Builds and runs one round of the hidden-object matching game. Init fills ItemProgressList with
 * main item groups, waste, stars, blockers and bubbles, and assigns the restriction slots. After
 * that, clicks, frame updates and timer-driven calls change that shared state and return a
 * MoveResult of effect processes, ordered with StartAfter, for the view to play. State controls
 * what can happen: OnUpdate, SetPosition and OnClick do nothing outside Gameplay. MakeShuffle,
 * ChangeRestriction and RemoveItemFromQueue throw unless their matching Check or Need method
 * returns true. ForceGameplayCompleted throws outside Gameplay and returns null unless IsWin or
 * IsLose holds.
 */
namespace GameLogic {
    using DataBaseLib;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using Utils;

    /// <summary>
    /// Each ItemProgress is built with a reference to this instance, and all of its mutable flags
    /// (Visible, Picked, Bubble, Snake, Position, Layer) are changed from here.
    /// </summary>
    public class HogProgress
    {
        private readonly IHogState HogState;
        private readonly ItemDatabase ItemDatabase;
        private readonly IStateMachineSwitcher StateMachine;
        private readonly IHogProfileManager HogProfileManager;
        
        /// <summary>
        /// One generator is shared by level building, shuffles, hint moves and bubble spawns, so
        /// every draw shifts all the draws that follow it.
        /// </summary>
        private readonly System.Random Random;

        /// <summary>
        /// Updates, clicks and drags take effect only in Gameplay. Every other value pauses the
        /// round's timers and input.
        /// </summary>
        public enum StateType
        {
            Gameplay,
            GameplayCompletedWin,
            GameplayCompletedLose,
            ShowSettings,
            ShowQuitDialog,
            ShowInstruction,
            ShowLose,
            ShowWin,
            ShowAchievement,
            Finished
        }

        public readonly HogStartSettings StartSettings;
        /// <summary>
        /// One slot for each RestrictionSet index. Each slot holds the ItemTemplate currently
        /// allowed. While restriction is enabled, only items whose template is held by some slot
        /// can be selected.
        /// </summary>
        public readonly Array1<RestrictionSet, RestrictionProgress> RestrictionArray;
        /// <summary>
        /// Holds every item in the round. After Shuffle, each item's Layer equals its index here,
        /// so code that walks the list backwards reaches the top-layer items first.
        /// </summary>
        public readonly List<ItemProgress> ItemProgressList = new();
        public readonly HintProgress HintProgress;
        /// <summary>
        /// Holds the current partial match. Every member is stackable with every other member. It
        /// is cleared by a match, by selecting an item that is not stackable, by UseHint, and when
        /// a restriction slot holding its template changes.
        /// </summary>
        private readonly List<ItemProgress> SelectedItemList = new();
        /// <summary>
        /// Holds groups matched in Expert mode, oldest first. Its Count raises the bonus level of
        /// the next match until records are dequeued.
        /// </summary>
        public readonly System.Collections.Generic.Queue<ItemQueueRecord> ItemQueue = new();
        /// <summary>
        /// Items already shown by a hint. They are skipped by later hints until no fresh group can
        /// be found, and then this set is cleared.
        /// </summary>
        public readonly HashSet<ItemProgress> HintItemList = new();
        public readonly GameplayMode GameplayMode;
        /// <summary>
        /// The shape passed to every GetRandomPosition call. GetFigure leaves it null for any
        /// PositionHogMode that is not a figure.
        /// </summary>
        public Figure CurrentFigure;
        /// <summary>
        /// Grows in OnUpdate and is reset by ChangeRestriction and by every match while restriction
        /// is enabled.
        /// </summary>
        private float RestrictionTimer;
        /// <summary>
        /// Set to false once ChangeRestriction finds no replacement template. It stays false until
        /// the next Init.
        /// </summary>
        bool RestrictionTimerEnable = true;
        bool RestrictionEnable;
        
        /// <summary>
        /// The number of groups still to match. The round is won when this reaches zero or below.
        /// </summary>
        public int MatchCount;
        public int Score;

        /// <summary>
        /// Can go negative. Only Expert mode treats a negative value as a loss.
        /// </summary>
        float MatchTimeLeft;
        public float MatchTimeTaken;

        private float ShuffleTimer;
        private bool ShuffleTimerEnable;


        private float BubbleTimer;
        private bool BubbleTimerEnable;

        /// <summary>
        /// Counts UseHint calls in this round, for the analytics reports.
        /// </summary>
        private int HintUsed;

        public StateType State;

        /// <summary>
        /// Stores the dependencies and creates one empty RestrictionProgress for each restriction
        /// slot. The level itself is generated only when Start, Restart or OnLosePanelOkButtonClick
        /// calls Init.
        /// </summary>
        public HogProgress(HogStartSettings startSettings, GameplayMode gameplayMode, ItemDatabase itemDatabase, IHogProfileManager hogProfileManager, IStateMachineSwitcher stateMachine, IHogState hogState) {
            this.GameplayMode = gameplayMode;
            this.HogState = hogState;
            this.ItemDatabase = itemDatabase;
            this.HogProfileManager = hogProfileManager;
            this.StateMachine = stateMachine;
            this.HintProgress = new HintProgress();
            this.Random = new System.Random();

            this.RestrictionArray = new Array1<RestrictionSet, RestrictionProgress>(SetInfoHelper.RestrictionSet);
            foreach (var i in this.RestrictionArray.TraverseIndex()) {
                this.RestrictionArray[i] = new RestrictionProgress();
            }

            this.StartSettings = startSettings;
        }

        /// <summary>
        /// Init sets State to Gameplay, but State is then changed to ShowInstruction, so timers and
        /// clicks stay idle until HideInstruction is called.
        /// </summary>
        public MoveResult Start() {
            this.Init();

            var moveResult = new MoveResult();
            
            moveResult.Add(new InitHogFxProcess());
            moveResult.Add(new ShowInstructionFxProcess());

            this.State = StateType.ShowInstruction;
            return moveResult;
        }

        /// <summary>
        /// Resets all counters and collections, then regenerates the level. Every call produces a
        /// new random layout.
        /// </summary>
        private void Init() {
            this.ShuffleTimer = 0;
            this.MatchTimeLeft = this.StartSettings.MatchTimeS;
            this.MatchTimeTaken = 0;
            this.Score = 0;

            this.State = StateType.Gameplay;
            // Each round starts with exactly one hint and an empty fill.
            this.HintProgress.Count = 1;
            this.HintProgress.Fill = 0;
            this.HintUsed = 0;

            this.SelectedItemList.Clear();
            this.ItemQueue.Clear();
            this.ItemProgressList.Clear();
            // These flags are read again by the Check methods every frame, so a new round picks up
            // its own modes.
            RestrictionEnable = StartSettings.RestrictionHogMode != RestrictionHogMode.No;
            RestrictionTimerEnable = true;
            ShuffleTimerEnable = StartSettings.ShuffleHogMode != ShuffleHogMode.No;
            BubbleTimerEnable = StartSettings.BubbleHogMode == BubbleHogMode.Exist;


            this.HintItemList.Clear();

            // Must run before any item is placed, because every position call takes CurrentFigure.
            CurrentFigure = GetFigure();


            var itemTemplateCollection = ItemDatabase.GetItemTemplateCollection(StartSettings);

            var itemColorInfoGenerator = new ItemColorInfoGenerator(StartSettings.ColorHogMode, Random);
            // Maps each main template to the items of its group. HideNecessaryItem and
            // GenerateBlocker use it to link hidden items and blockers to whole groups.
            var dict = new Dictionary<ItemTemplate, List<ItemProgress>>();

            this.GenerateMainObject(itemTemplateCollection, dict, itemColorInfoGenerator, ItemDatabase);
            // Runs straight after the main items are generated, so maxSet counts every main item,
            // including those HideNecessaryItem hides next.
            this.InitMatchCount();
            this.HideNecessaryItem(dict);
            // Stars are inserted before Shuffle so that Shuffle gives them layers along with
            // everything else.
            this.GenerateStar(ItemDatabase.StarItemTemplate, itemColorInfoGenerator);
            this.Shuffle();
            this.ShuffleGrid();
            this.ShuffleSnakeIndex();
            // Runs after the shuffles, so the start bubbles land on whatever is topmost in the
            // final order.
            this.GenerateStartBubble();

            this.InitRestriction();

            // Blockers are appended last, after Shuffle has written the layers, so their Layer of
            // ItemProgressList.Count puts each one above every earlier item.
            this.GenerateBlocker(itemTemplateCollection, dict, itemColorInfoGenerator);
        }

        /// <summary>
        /// Maps each figure mode to its shape. Grid and any other non-figure mode return null.
        /// </summary>
        private Figure GetFigure() {
            switch (this.StartSettings.PositionHogMode) {
                case PositionHogMode.FigureCross:
                    return FigureHelper.FigureCross;
                case PositionHogMode.FigureRound:
                    return FigureHelper.FigureRound;
                case PositionHogMode.FigureSquare:
                    return FigureHelper.FigureSquare;
                case PositionHogMode.FigureTriangle:
                    return FigureHelper.FigureTriangle;
                case PositionHogMode.FigureLines:
                    return FigureHelper.FigureLines;
                case PositionHogMode.FigureSpiral:
                    return FigureHelper.FigureSpiral;
                case PositionHogMode.FigureH:
                    return FigureHelper.FigureH;
                case PositionHogMode.FigureHeart:
                    return FigureHelper.FigureHeart;
                default:
                    return null;
            }
        }

        /// <summary>
        /// In Single set mode, exactly ItemGroupCount groups are added, and the rest of
        /// TotalObjectCount is filled with visible waste until the simple templates run out. In
        /// other modes, whole groups are added while the total is below TotalObjectCount. Since the
        /// test comes before each group, the last group can overshoot: with 18 items and groups of
        /// 6, the loop adds one more group and reaches 24.
        /// </summary>
        private void GenerateMainObject(ItemTemplateCollection collection, Dictionary<ItemTemplate, List<ItemProgress>> dict, ItemColorInfoGenerator itemColorInfoGenerator, ItemDatabase itemDatabase)
        {
            var bananaMode = StartSettings.SetHogMode == ParamVariant.Single;
            var splitCrossMode = StartSettings.SplitHogMode == SplitHogMode.SplitCrossPickDifferent;


            if (bananaMode)
            {
                // The result of AddItem is not checked here, because GetNextMainItem always
                // returns a template when bananaMode is true.
                foreach (var _ in Helper.Traverse(this.StartSettings.ItemGroupCount)) {
                    this.AddItem(collection, dict, itemColorInfoGenerator, bananaMode, splitCrossMode, itemDatabase);
                }
                while (ItemProgressList.Count < this.StartSettings.TotalObjectCount && !collection.SimpleIsEnded()) {
                    GenerateWasteObject(collection, itemColorInfoGenerator, null, true, false, 1);
                }
            }
            else
            {
                while (ItemProgressList.Count < this.StartSettings.TotalObjectCount) {
                    var result = this.AddItem(collection, dict, itemColorInfoGenerator, bananaMode, splitCrossMode, itemDatabase);
                    // Stops when the chosen template source is used up, even if the total has not
                    // been reached.
                    if (!result) {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Limits MatchCount to the number of complete sets the main items can form. For example,
        /// ItemGroupCount 3 in Pair mode with 5 main items gives maxSet 5 / 2 = 2, so the warning
        /// is logged and LimitUp is applied with 2 as the bound.
        /// </summary>
        private void InitMatchCount() {
            this.MatchCount = this.StartSettings.ItemGroupCount;
            var mainItemCount = ItemProgressList.Count(i => i.ItemType == ItemType.Main);
            var maxSet = mainItemCount / GetCount(this.StartSettings.SetHogMode);
            if (this.MatchCount > maxSet) {
                Debug.LogWarning("MatchCount > maxSet");
            }
            Helper.LimitUp(ref MatchCount, maxSet);
        }

        /// <summary>
        /// In Snake mode, makes 100 attempts to swap the SnakeIndex values of two random items.
        /// Draws that pick the same index are skipped, so fewer than 100 swaps may happen. On an
        /// empty list both draws are 0 and are skipped.
        /// </summary>
        private void ShuffleSnakeIndex() {
            if (StartSettings.DragHogMode != DragHogMode.Snake) {
                return;
            }
            foreach (var _ in Helper.Traverse(100)) {
                var index1 = Random.Next(ItemProgressList.Count);
                var index2 = Random.Next(ItemProgressList.Count);
                if (index1 == index2) {
                    continue;
                }
                var snakeIndex1 = ItemProgressList[index1].SnakeIndex;
                var snakeIndex2 = ItemProgressList[index2].SnakeIndex;
                ItemProgressList[index1].SnakeIndex = snakeIndex2;
                ItemProgressList[index2].SnakeIndex = snakeIndex1;
            }
        }

        /// <summary>
        /// In Grid mode, swaps the x and y of random pairs but keeps each item's own z, so depth
        /// stays with the item while grid cells are shuffled.
        /// </summary>
        private void ShuffleGrid() {
            if (StartSettings.PositionHogMode != PositionHogMode.Grid) {
                return;
            }
            foreach (var _ in Helper.Traverse(100)) {
                var index1 = Random.Next(ItemProgressList.Count);
                var index2 = Random.Next(ItemProgressList.Count);
                if (index1 == index2) {
                    continue;
                }
                var position1 = ItemProgressList[index1].Position;
                var position2 = ItemProgressList[index2].Position;
                ItemProgressList[index1].Position = new Vector3(position2.x, position2.y, position1.z);
                ItemProgressList[index2].Position = new Vector3(position1.x, position1.y, position2.z);
            }
        }

        /// <summary>
        /// Groups list indices by texture and shuffles the items of each texture among that
        /// texture's own slots. For example, if indices 2, 5 and 9 share a texture, those three
        /// items are only permuted among 2, 5 and 9. The loop at the end then makes each Layer
        /// equal to the new index.
        /// </summary>
        private void Shuffle() {
            var dict = new Dictionary<string, List<int>>();
            foreach (var indexPair in ItemProgressList.TraverseWithIndex()) {
                var pathFull = indexPair.Object.ItemInfo.ItemTemplate.TextureName;
                if (!dict.ContainsKey(pathFull))
                    dict.Add(pathFull, new List<int>());
                dict[pathFull].Add(indexPair.Index);
            }

            foreach (var pair in dict) {
                var list = pair.Value.Select(index => ItemProgressList[index]).ToList();
                list.Shuffle(this.Random);

                foreach (var keyPair in Helper.Zip(pair.Value, list)) {
                    ItemProgressList[keyPair.First] = keyPair.Second;
                }
            }

            foreach (var indexPair in ItemProgressList.TraverseWithIndex()) {
                indexPair.Object.Layer = indexPair.Index;
            }
        }

        /// <summary>
        /// Zip with Traverse(5) stops after five pairs, so at most five of the topmost items that
        /// can be bubbled get a bubble at the start.
        /// </summary>
        private void GenerateStartBubble() {
            if (StartSettings.BubbleHogMode != BubbleHogMode.Exist) {
                return;
            }
            var pairList = Helper.Zip(Helper.Traverse(5), ItemProgressList.TraverseBack().Where(CanBeBubbled));
            foreach (var pair in pairList) {
                pair.Second.Bubble = true;
            }
        }

        /// <summary>
        /// Places up to 16 blockers. Each blocker is linked through HideAfterItemPicked to one
        /// fully visible group that lies clear of it, and CheckWasteItem hides the blocker once
        /// that whole group is picked. Placement stops early when no valid position is found.
        /// </summary>
        private void GenerateBlocker(ItemTemplateCollection itemTemplateCollection, Dictionary<ItemTemplate, List<ItemProgress>> dict, ItemColorInfoGenerator itemColorInfoGenerator) {
            if (StartSettings.BlockerHogMode == BlockerHogMode.No) {
                return;
            }
            // Only groups whose items are all visible can be linked, so a group with an item
            // hidden by HideNecessaryItem never gets a blocker.
            var unblockedList = dict.Select(pair => new Cortege2<ItemTemplate, List<ItemProgress>>(pair.Key, pair.Value)).Where(p => p.Second.All(i => i.Visible)).ToList();
            unblockedList.Reverse();
            var blockerList = new List<ItemProgress>();
            foreach (var _ in Helper.Traverse(16)) {
                var maybePosition = GenerateBlockerPosition(unblockedList, blockerList);
                if (maybePosition.IsNothing) {
                    return;
                }
                // Narrows the list to groups with no item within 200 units of the new blocker.
                // Later blockers therefore pick from groups that are clear of every earlier
                // blocker too.
                unblockedList = FilterBlocked(unblockedList, maybePosition.Value).ToList();
                // The list cannot be empty here, because GenerateBlockerPosition returns a
                // position only when this same filter leaves at least one group. Removing entry 0
                // means each group is linked to at most one blocker.
                var itemProgressList = unblockedList[0].Second;
                unblockedList.RemoveAt(0);


                var itemTemplate = itemTemplateCollection.GetBlockerItemTemplate();
                var itemColorInfo = itemColorInfoGenerator.Get(ParamValueVariant.SinglePosition1);
                var itemProgress = new ItemProgress(new ItemInfo(itemTemplate, ParamValueVariant.SinglePosition1, ParamValueVariant.SinglePosition1, ParamValueVariant.SinglePosition1, ParamValueVariant.SinglePosition1, ParamValueVariant.SinglePosition1, itemColorInfo, false), ItemType.Blocker, ItemProgressList.Count, this) {
                    Position = maybePosition.Value,
                    Scale = GetItemScale().FloatToScale(),
                    Rotation = GetRandomRotation(Random, StartSettings.RotationHogMode),
                    Visible = true,
                    Layer = ItemProgressList.Count,
                    HideAfterItemPicked = itemProgressList,
                };

                ItemProgressList.Add(itemProgress);
                blockerList.Add(itemProgress);
            }
        }

        /// <summary>
        /// Base size for main, waste and blocker items. Stars use two thirds of it, which is 200.
        /// </summary>
        private float GetItemScale() {
            return 300f;
        }

        /// <summary>
        /// Makes up to 100 random tries. A position is accepted only when it is at least 200 units
        /// from every placed blocker and still leaves some group fully clear of it.
        /// Random.Next(10000) is passed where other calls pass the snake position.
        /// </summary>
        private Maybe<Vector3> GenerateBlockerPosition(List<Cortege2<ItemTemplate, List<ItemProgress>>> unblockedList, List<ItemProgress> blockerList) {
            foreach (var _ in Helper.Traverse(100)) {
                var blockerSet = GetRandom(StartSettings.SetHogMode, different: true);
                var blockerPosition = HogHelper.GetRandomPosition(Random, StartSettings.PositionHogMode, StartSettings.RestrictionHogMode, blockerSet, Random.Next(10000), CurrentFigure);
                var clearOfBlockers = blockerList.All(b => !IsBlocking(b, blockerPosition));
                if (clearOfBlockers) {
                    var filteredUnblockedList = this.FilterBlocked(unblockedList, blockerPosition);
                    if (filteredUnblockedList.Any()) {
                        return blockerPosition.ToJust();
                    }
                }
            }
            return Maybe<Vector3>.Nothing();
        }

        /// <summary>
        /// Empties every slot, then fills the slots in order with distinct templates of pickable
        /// main items, taken from the top layer down. Zip stops at the shorter sequence, so if
        /// there are fewer distinct templates than slots, the remaining slots stay null. This runs
        /// even when restriction is disabled, and IsMatchRestriction then ignores the slots.
        /// </summary>
        private void InitRestriction()
        {
            foreach (var restriction in RestrictionArray) {
                restriction.ItemTemplate = null;
            }

            var pairList = Helper.Zip(this.RestrictionArray, HogHelper.GetUnique(ItemProgressList.TraverseBack().Where(this.IsPickableMain), i => i.ItemInfo.ItemTemplate));
            foreach (var pair in pairList) {
                pair.First.ItemTemplate = pair.Second.ItemInfo.ItemTemplate;
            }
        }

        private IEnumerable<Cortege2<ItemTemplate, List<ItemProgress>>> FilterBlocked(IEnumerable<Cortege2<ItemTemplate, List<ItemProgress>>> list, Vector3 position) {
            return list.Where(pair => pair.Second.All(i => !IsBlocking(i, position)));
        }

        /// <summary>
        /// Measures distance in the x/y plane only, since z is zeroed. For example, items at (100,
        /// 150) and (0, 0) are 180 apart, which is under 200, so the item counts as blocking.
        /// </summary>
        private bool IsBlocking(ItemProgress itemProgress, Vector3 position) {
            var vector = itemProgress.Position - position;
            vector.z = 0;
            return vector.magnitude < 200;
        }

        /// <summary>
        /// In AddNecessary mode, makes 30 tries to hide one visible item of a random group. The
        /// hidden item is shown again once a different group with a later shuffled index is fully
        /// picked. Because bIndex is always greater than aIndex, these dependencies always point
        /// forward and cannot form a cycle.
        /// </summary>
        private void HideNecessaryItem(Dictionary<ItemTemplate, List<ItemProgress>> dict) {
            if (StartSettings.ActionHogMode != ActionHogMode.AddNecessary) {
                return;
            }
            var itemProgressList = dict.Select(pair => pair.Value).ToList();
            Helper.Shuffle(itemProgressList, this.Random);
            foreach (var _ in Helper.Traverse(30)) {
                var aIndex = Random.Next(itemProgressList.Count - 1);
                var bIndex = Random.Next(aIndex + 1, itemProgressList.Count);
                var list = itemProgressList[aIndex].Where(itemProgress => itemProgress.Visible).ToList();

                if (!list.Any()) {
                    continue;
                }
                var itemProgress = list.PeekRandom(Random);

                itemProgress.Visible = false;
                itemProgress.ShowAfterItemPicked = itemProgressList[bIndex];
                // Any bubble mode other than No bubbles the hidden item, not only Exist.
                if (StartSettings.BubbleHogMode != BubbleHogMode.No) {
                    itemProgress.Bubble = true;
                }
            }
        }

        /// <summary>
        /// Inserts stars counted back from the end of the list as it was before any insertion. For
        /// example, with 20 items and StarCount 3, stars go to indices 19, 16 and 13. Negative
        /// indices are skipped, so short lists get fewer stars. Stars share one texture, so Shuffle
        /// later permutes them only among these star slots.
        /// </summary>
        private void GenerateStar(ItemTemplate starItemTemplate, ItemColorInfoGenerator itemColorInfoGenerator) {
            var oldCount = ItemProgressList.Count;
            foreach (var i in Helper.Traverse(GameplayHelper.StarCount)) {
                var itemProgress = GetStarItemProgress(starItemTemplate, itemColorInfoGenerator);

                var position = oldCount - i * 3 - 1;
                if (position >= 0)
                    ItemProgressList.Insert(position, itemProgress);
            }
        }

        /// <summary>
        /// The random snakePosition is used for placement and as a temporary Layer, which Shuffle
        /// overwrites. SnakeIndex takes the list count before insertion, so stars created one after
        /// another get distinct values.
        /// </summary>
        private ItemProgress GetStarItemProgress(ItemTemplate starItemTemplate, ItemColorInfoGenerator itemColorInfoGenerator) {
            var snakePosition = Random.Next(ItemProgressList.Count);
            var snakeIndex = ItemProgressList.Count;
            var paramValueVariant = GetRandom(StartSettings.SetHogMode, true);
            var itemInfo = new ItemInfo(starItemTemplate, paramValueVariant,
                ParamValueVariant.SinglePosition1, ParamValueVariant.SinglePosition1, ParamValueVariant.SinglePosition1,
                ParamValueVariant.SinglePosition1, itemColorInfoGenerator.Get(ParamValueVariant.SinglePosition1), false);
            return new ItemProgress(itemInfo, ItemType.Star, snakePosition, this) {
                Position = HogHelper.GetRandomPosition(Random, StartSettings.PositionHogMode, StartSettings.RestrictionHogMode, paramValueVariant, snakePosition, CurrentFigure),
                Scale = (GetItemScale() * 2f / 3).FloatToScale(),
                Rotation = GetRandomRotation(Random, StartSettings.RotationHogMode),
                Visible = true,
                Layer = snakePosition,
                Snake = StartSettings.DragHogMode == DragHogMode.Snake,
                SnakeIndex = snakeIndex,
            };
        }

        /// <summary>
        /// Checks the sources in this order: bananaMode, which never returns Nothing, then
        /// split-cross templates, then simple templates.
        /// </summary>
        private Maybe<ItemTemplate> GetNextMainItem(bool bananaMode, bool splitCrossMode, ItemTemplateCollection itemTemplateCollection, ItemDatabase itemDatabase)
        {
            if (bananaMode) {
                return Maybe<ItemTemplate>.Just(itemTemplateCollection.GetBananaModeItemTemplate());
            }
            if (splitCrossMode) {
                if (itemTemplateCollection.SplitCrossIsEnded()) {
                    return Maybe<ItemTemplate>.Nothing();
                }
                return Maybe<ItemTemplate>.Just(itemTemplateCollection.GetSplitCrossItemTemplate());
            }
            if (itemTemplateCollection.SimpleIsEnded()) {
                return Maybe<ItemTemplate>.Nothing();
            }
            return Maybe<ItemTemplate>.Just(itemTemplateCollection.GetSimpleItemTemplate());
        }

        /// <summary>
        /// Returns false only when no main template is left. The group's list is stored in dict
        /// before it is filled, so the same list is later used by HideAfterItemPicked links and
        /// blocker links.
        /// </summary>
        private bool AddItem(ItemTemplateCollection itemTemplateCollection, Dictionary<ItemTemplate, List<ItemProgress>> dict, ItemColorInfoGenerator itemColorInfoGenerator, bool bananaMode, bool splitCrossMode, ItemDatabase itemDatabase)
        {
            var itemProgressList = new List<ItemProgress>();

            var maybeItemTemplate = GetNextMainItem(bananaMode, splitCrossMode, itemTemplateCollection, itemDatabase);
            if (maybeItemTemplate.IsNothing) {
                return false;
            }
            var itemTemplate = maybeItemTemplate.Value;

            // Assigning by key means that if a template comes up twice, only its latest group list
            // is kept in dict.
            dict[itemTemplate] = itemProgressList;

            this.GenerateMainObject(itemTemplate, itemProgressList, itemColorInfoGenerator);
            // Waste is added only in the two waste action modes. The outer condition guarantees
            // that exactly one of the branches below overwrites the default flags.
            if (this.StartSettings.ActionHogMode == ActionHogMode.AddWaste || this.StartSettings.ActionHogMode == ActionHogMode.RemoveWaste) {

                var visible = false;
                var showAfterPick = false;
                List<ItemProgress> hideAfterItemPicked = null;

                // AddWaste waste starts hidden and is revealed a few at a time by CheckWasteItem
                // after each match.
                if (this.StartSettings.ActionHogMode == ActionHogMode.AddWaste) {
                    visible = false;
                    showAfterPick = true;
                    hideAfterItemPicked = null;
                }

                // RemoveWaste waste starts visible and is hidden once every item of this group has
                // been picked.
                if (this.StartSettings.ActionHogMode == ActionHogMode.RemoveWaste) {
                    visible = true;
                    showAfterPick = false;
                    hideAfterItemPicked = itemProgressList;
                }

                this.GenerateWasteObject(itemTemplateCollection, itemColorInfoGenerator, hideAfterItemPicked, visible, showAfterPick, this.StartSettings.ActionHogModeWasteCount);
            }

            return true;
        }

        /// <summary>
        /// Adds TotalRepeat copies of each combination of set, split, color, size and mirror for
        /// one template, as main items. Clear runs once for the group before any Get call.
        /// </summary>
        private void GenerateMainObject(ItemTemplate itemTemplate, List<ItemProgress> list, ItemColorInfoGenerator itemColorInfoGenerator) {
            itemColorInfoGenerator.Clear();
            foreach (var i in Helper.Traverse(this.StartSettings.TotalRepeat)) {
                foreach (var combination in StartSettingsHelper.TraverseSplitColorSize(StartSettings.SetHogMode,
                    StartSettings.SplitHogMode, StartSettings.ColorHogMode, StartSettings.SameColorRepeat,
                    StartSettings.SizeHogMode, StartSettings.SameSizeRepeat, StartSettings.MirrorHogMode)) {
                    // The current list count serves as this item's SnakeIndex and starting Layer
                    // and is also passed to the position call. Layer is replaced by Shuffle later.
                    var snakePosition = ItemProgressList.Count;

                    var set = combination.SetParamValueVariant;
                    var split = combination.SplitParamValueVariant;
                    var color = combination.ColorParamValueVariant;
                    var size = combination.SizeParamValueVariant;
                    var flip = combination.MirrorParamValueVariant;

                    var setIndex = combination.SetIndex;

                    var itemColorInfo = itemColorInfoGenerator.Get(setIndex, color);
                    var itemProgress = new ItemProgress(new ItemInfo(itemTemplate, set, size, color, split, flip, itemColorInfo, true), ItemType.Main, snakePosition, this) {
                        Position = HogHelper.GetRandomPosition(Random, StartSettings.PositionHogMode, StartSettings.RestrictionHogMode, set, snakePosition, CurrentFigure),
                        Scale = this.GetItemScale().FloatToScale(),
                        Rotation = GetRandomRotation(Random, StartSettings.RotationHogMode),
                        Visible = true,
                        Snake = StartSettings.DragHogMode == DragHogMode.Snake,
                        SnakeIndex = snakePosition,
                        Layer = snakePosition,
                    };

                    list.Add(itemProgress);
                    ItemProgressList.Add(itemProgress);
                }
            }
        }

        /// <summary>
        /// Adds up to count waste items, each with a new simple template. The loop returns early
        /// when simple templates run out, so count is only an upper bound.
        /// </summary>
        private void GenerateWasteObject(ItemTemplateCollection itemTemplateCollection, ItemColorInfoGenerator itemColorInfoGenerator, List<ItemProgress> hideAfterItemPicked,
            bool visible, bool showAfterPick, int count) {
            foreach (var _ in Helper.Traverse(count)) {
                var snakePosition = ItemProgressList.Count;

                if (itemTemplateCollection.SimpleIsEnded()) {
                    return;
                }

                var itemTemplate = itemTemplateCollection.GetSimpleItemTemplate();
                var set = GetRandom(StartSettings.SetHogMode, true);
                // Each parameter is drawn at random only when its mode makes items differ in that
                // parameter. Otherwise it is SinglePosition1, so waste looks like main items under
                // the same rules.
                var size = GetRandom(StartSettings.SetHogMode, StartSettings.SizeHogMode == SizeHogMode.PickDifferent || StartSettings.SizeHogMode == SizeHogMode.PickSame);
                var color = GetRandom(StartSettings.SetHogMode, StartSettings.ColorHogMode == ColorHogMode.HuePickDifferent || StartSettings.ColorHogMode == ColorHogMode.HuePickSame || StartSettings.ColorHogMode == ColorHogMode.ColorMonochromePair);
                var split = GetRandom(StartSettings.SetHogMode, StartSettings.SplitHogMode == SplitHogMode.SplitHorizontalPickDifferent || StartSettings.SplitHogMode == SplitHogMode.SplitVerticalPickDifferent);
                var mirror = GetRandom(StartSettings.SetHogMode, StartSettings.MirrorHogMode != MirrorHogMode.Single);

                var itemInfo = new ItemInfo(itemTemplate, set, size, color, split, mirror, itemColorInfoGenerator.Get(color), false);
                var itemProgress = new ItemProgress(itemInfo, ItemType.Waste, snakePosition, this) {
                    Position = HogHelper.GetRandomPosition(Random, StartSettings.PositionHogMode, StartSettings.RestrictionHogMode, set, snakePosition, CurrentFigure),
                    Scale = GetItemScale().FloatToScale(),
                    Rotation = GetRandomRotation(Random, StartSettings.RotationHogMode),
                    Bubble = StartSettings.BubbleHogMode == BubbleHogMode.Exist && !visible,
                    Snake = StartSettings.DragHogMode == DragHogMode.Snake,
                    SnakeIndex = snakePosition,
                };
                this.ItemProgressList.Add(itemProgress);
                itemProgress.Visible = visible;
                itemProgress.ShowAfterPick = showAfterPick;
                itemProgress.HideAfterItemPicked = hideAfterItemPicked;
            }
        }

        /// <summary>
        /// Random.Next excludes its upper bound, so Pair draws underlying value 2 or 3, Triple
        /// draws 4 to 6, and Quad draws 7 to 10. When different is false, the result is always
        /// SinglePosition1.
        /// </summary>
        private ParamValueVariant GetRandom(ParamVariant paramVariant, bool different) {
            if (!different) {
                return ParamValueVariant.SinglePosition1;
            }
            switch (paramVariant) {
                case ParamVariant.Single:
                    return ParamValueVariant.SinglePosition1;
                case ParamVariant.Pair:
                    return (ParamValueVariant)Random.Next(2, 4);
                case ParamVariant.Triple:
                    return (ParamValueVariant)Random.Next(4, 7);
                case ParamVariant.Quad:
                    return (ParamValueVariant)Random.Next(7, 11);
                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// All timers advance only in Gameplay. For example, elapse 0.5 moves MatchTimeLeft from 10
        /// to 9.5 and adds 0.5 to each of the other timers and to every queued record.
        /// </summary>
        public void OnUpdate(float elapse) {
            if (this.State != StateType.Gameplay) {
                return;
            }

            this.MatchTimeLeft -= elapse;
            this.MatchTimeTaken += elapse;
            this.RestrictionTimer += elapse;
            this.ShuffleTimer += elapse;
            this.BubbleTimer += elapse;

            foreach (var iq in ItemQueue) {
                iq.OnUpdate(elapse);
            }
        }

        /// <summary>
        /// Restriction slots rotate on the timer only in Expert mode. In other modes, slots change
        /// only through matches.
        /// </summary>
        public bool CheckRestrictionTimer() {
            return RestrictionEnable &&
                RestrictionTimerEnable &&
                this.RestrictionTimer >= this.StartSettings.RestrictionTimerS &&
                this.State == StateType.Gameplay &&
                this.GameplayMode == GameplayMode.Expert;
        }

        /// <summary>
        /// The threshold depends on GameplayMode, so each mode can shuffle at a different interval.
        /// </summary>
        public bool CheckShuffleTimer() {
            return ShuffleTimerEnable &&
                this.ShuffleTimer >= GameplayHelper.GetShuffleTimer(GameplayMode) &&
                this.State == StateType.Gameplay;
        }

        public bool CheckBubbleTimer() {
            return BubbleTimerEnable &&
                this.BubbleTimer >= GameplayHelper.BubbleTimer &&
                this.State == StateType.Gameplay;
        }

        /// <summary>
        /// Throws unless CheckShuffleTimer holds. SnakeIndex values are shuffled and paired with
        /// the items into swapLayer for the effect, but the items' own Layer and SnakeIndex are
        /// left unchanged. Every item except blockers, picked or not, gets a new random position at
        /// once.
        /// </summary>
        public MoveResult MakeShuffle() {
            if (!this.CheckShuffleTimer()) {
                throw new System.Exception();
            }

            this.ShuffleTimer = 0;

            var moveResult = new MoveResult();
            var snakePositionList = this.ItemProgressList.Select(i => i.SnakeIndex).ToList();
            snakePositionList.Shuffle(this.Random);

            var swapLayer = new Dictionary<ItemProgress, int>();
            foreach (var indexPair in this.ItemProgressList.TraverseWithIndex()) {
                swapLayer.Add(indexPair.Object, snakePositionList[indexPair.Index]);
            }

            var positionDictionary = new Dictionary<ItemProgress, XVector3<HogCenterLinearSpace3>>();

            foreach (var itemProgress in this.ItemProgressList) {
                if (itemProgress.ItemType == ItemType.Blocker) continue;
                var newPosition = HogHelper.GetRandomPosition(this.Random, this.StartSettings.PositionHogMode, this.StartSettings.RestrictionHogMode, itemProgress.ItemInfo.SetParamValue, Random.Next(1000),
                    CurrentFigure);
                itemProgress.Position = newPosition;
                // The effect receives positions converted by GetItemPosition using each item's
                // Layer, while the model keeps the raw position.
                positionDictionary.Add(itemProgress, HogHelper.GetItemPosition(newPosition, itemProgress.Layer));
            }
            
            moveResult.Add(new ShuffleHogFxProcess(positionDictionary, swapLayer));
            return moveResult;
        }

        /// <summary>
        /// Throws unless CheckRestrictionTimer holds. Picks a random slot whose template is not in
        /// the current selection and replaces its template. The hide effect for the old template
        /// plays first, then the show effect for the new one.
        /// </summary>
        public MoveResult ChangeRestriction() {
            if (!this.CheckRestrictionTimer()) {
                throw new System.Exception();
            }

            this.RestrictionTimer = 0;

            var index = this.GetRestrictionToChange().GetRandom(Random);
            var oldItemId = this.RestrictionArray[index].ItemTemplate;

            var newItemId = this.GetNewRestrictionItemId();
            // No template is left to offer, so timed rotation is switched off for the rest of the
            // round and the chosen slot keeps its template.
            if (newItemId.IsNothing) {
                this.RestrictionTimerEnable = false;
                return new MoveResult();
            }

            var moveResult = new MoveResult();

            // Any selection that used the outgoing template is dropped, with deselect effects,
            // because its slot no longer allows it.
            if (SelectedItemList.Any() && SelectedItemList.First().ItemInfo.ItemTemplate == oldItemId) {
                foreach (var itemProgress in SelectedItemList) {
                    moveResult.Add(new SelectHogFxProcess(itemProgress, false));
                }
                this.SelectedItemList.Clear();
            }

            var itemOnRestrictionSlot = newItemId.Value;
            this.RestrictionArray[index].ItemTemplate = itemOnRestrictionSlot;

            var hideRestriction = moveResult.Add(new HideRestrictionHogFxProcess(index, oldItemId));

            var showRestriction = moveResult.Add(new ShowRestrictionHogFxProcess(index, itemOnRestrictionSlot));
            showRestriction.StartAfter(hideRestriction);

            return moveResult;
        }

        /// <summary>
        /// Skips any slot whose template matches a selected item, so the slot the player is
        /// currently building a match in is not swapped out.
        /// </summary>
        private List<Index1<RestrictionSet>> GetRestrictionToChange() {
            return this.RestrictionArray.TraverseIndex().Where(i => !SelectedItemList.Any(o => o.ItemInfo.ItemTemplate == this.RestrictionArray[i].ItemTemplate)).ToList();
        }

        /// <summary>
        /// Offers a template that no slot holds yet. It is drawn at random from the first ten
        /// distinct templates of pickable main items, walking from the top layer down. Returns
        /// Nothing when no such template exists.
        /// </summary>
        private Maybe<ItemTemplate> GetNewRestrictionItemId() {
            var impossibleItemIdList = Helper.ToHashSet(this.RestrictionArray.Select(r => r.ItemTemplate));
            var itemIdList = ItemProgressList
                .TraverseBack()
                .Select(itemProgress => new {itemProgress, itemId = itemProgress.ItemInfo.ItemTemplate})
                .Where(a => this.IsPickableMain(a.itemProgress) && !impossibleItemIdList.Contains(a.itemId))
                .Select(a => a.itemId)
                .GetUnique()
                .GetFirst(10).ToList();

            if (!itemIdList.Any()) {
                return Maybe<ItemTemplate>.Nothing();
            }

            return itemIdList.ToList().GetRandom(Random).ToJust();
        }

        /// <summary>
        /// Returns 0 when rotation is off. Otherwise returns a whole number of degrees from 0 to
        /// 359.
        /// </summary>
        private static int GetRandomRotation(System.Random random, RotationHogMode rotationHogMode) {
            return rotationHogMode == RotationHogMode.NoRotation ? 0 : random.Next(360);
        }

        /// <summary>
        /// Only visible, unpicked, unselected main or waste items that have no bubble yet can get
        /// one.
        /// </summary>
        private bool CanBeBubbled(ItemProgress itemProgress) {
            return itemProgress.Visible &&
                !SelectedItemList.Contains(itemProgress) &&
                (itemProgress.ItemType == ItemType.Main || itemProgress.ItemType == ItemType.Waste) &&
                !itemProgress.Bubble &&
                itemProgress.Picked == false &&
                itemProgress.Visible;
        }

        private bool IsStar(ItemProgress newItemProgress) {
            return newItemProgress.ItemType == ItemType.Star && !newItemProgress.Picked && newItemProgress.Visible;
        }

        /// <summary>
        /// Always true while restriction is disabled.
        /// </summary>
        private bool IsMatchRestriction(ItemProgress itemProgress) {
            return !this.RestrictionEnable || this.RestrictionArray.Any(r => r.ItemTemplate == itemProgress.ItemInfo.ItemTemplate);
        }

        /// <summary>
        /// Used by GetHintShift to decide which items can be pushed aside. Stars and blockers never
        /// move.
        /// </summary>
        private bool IsMoveable(ItemProgress itemProgress) {
            return (itemProgress.ItemType == ItemType.Waste || itemProgress.ItemType == ItemType.Main) && !itemProgress.Picked && itemProgress.Visible;
        }

        private bool IsHintItem(ItemProgress itemProgress) {
            return this.IsPickableMain(itemProgress) && this.IsMatchRestriction(itemProgress) && this.IsNotUsedHint(itemProgress);
        }

        private bool IsNotUsedHint(ItemProgress itemProgress) {
            return !this.HintItemList.Contains(itemProgress);
        }

        private bool IsPickableMain(ItemProgress newItemProgress) {
            return newItemProgress.ItemType == ItemType.Main && !newItemProgress.Picked && newItemProgress.Visible;
        }

        /// <summary>
        /// An empty selection passes All, so any pickable main item can start a group.
        /// </summary>
        private bool IsStackable(IEnumerable<ItemProgress> selectedItemList, ItemProgress itemProgress) {
            return this.IsPickableMain(itemProgress) && selectedItemList.All(selectedItemProgress => this.IsStackable(itemProgress, selectedItemProgress));
        }

        /// <summary>
        /// Every rule is checked against each selected member. In a PickDifferent mode this makes
        /// the values in the group pairwise distinct. For example, a Triple with HuePickDifferent
        /// needs three different colors.
        /// </summary>
        private bool IsStackable(ItemProgress newItemProgress, ItemProgress selectedItemProgress) {
            return this.IsStackableItemId(newItemProgress, selectedItemProgress) &&
                this.IsStackableColor(newItemProgress, selectedItemProgress) &&
                this.IsStackableSize(newItemProgress, selectedItemProgress) &&
                this.IsStackableSplit(newItemProgress, selectedItemProgress) &&
                this.IsStackableMirror(newItemProgress, selectedItemProgress);
        }

        private bool IsStackableItemId(ItemProgress newItemProgress, ItemProgress selectedItemProgress) {
            return newItemProgress.ItemInfo.ItemTemplate == selectedItemProgress.ItemInfo.ItemTemplate;
        }

        /// <summary>
        /// Monochrome mode compares MonochromeColorIndex instead of ColorValue.
        /// ColorMonochromePair, like HuePickDifferent, requires different ColorValue.
        /// </summary>
        private bool IsStackableColor(ItemProgress newItemProgress, ItemProgress selectedItemProgress) {
            switch (this.StartSettings.ColorHogMode) {
                case ColorHogMode.Single:
                    return true;
                case ColorHogMode.HuePickSame:
                    return newItemProgress.ItemInfo.ColorValue == selectedItemProgress.ItemInfo.ColorValue;
                case ColorHogMode.HuePickDifferent:
                    return newItemProgress.ItemInfo.ColorValue != selectedItemProgress.ItemInfo.ColorValue;
                case ColorHogMode.Monochrome:
                    var itemColorInfo = newItemProgress.ItemInfo.ItemColorInfo;
                    return itemColorInfo.MonochromeColorIndex == selectedItemProgress.ItemInfo.ItemColorInfo.MonochromeColorIndex;
                case ColorHogMode.ColorMonochromePair:
                    return newItemProgress.ItemInfo.ColorValue != selectedItemProgress.ItemInfo.ColorValue;
                default:
                    throw new ImpossibleCaseException();
            }
        }

        private bool IsStackableSize(ItemProgress newItemProgress, ItemProgress selectedItemProgress) {
            switch (this.StartSettings.SizeHogMode) {
                case SizeHogMode.Single:
                    return true;
                case SizeHogMode.PickSame:
                    return newItemProgress.ItemInfo.SizeValue == selectedItemProgress.ItemInfo.SizeValue;
                case SizeHogMode.PickDifferent:
                    return newItemProgress.ItemInfo.SizeValue != selectedItemProgress.ItemInfo.SizeValue;
                default:
                    throw new ImpossibleCaseException();
            }
        }

        private bool IsStackableMirror(ItemProgress newItemProgress, ItemProgress selectedItemProgress) {
            switch (this.StartSettings.MirrorHogMode) {
                case MirrorHogMode.Single:
                    return true;
                case MirrorHogMode.PickSame:
                    return newItemProgress.ItemInfo.MirrorValue == selectedItemProgress.ItemInfo.MirrorValue;
                case MirrorHogMode.PickDifferent:
                    return newItemProgress.ItemInfo.MirrorValue != selectedItemProgress.ItemInfo.MirrorValue;
                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// All three split modes require pieces with different split values.
        /// </summary>
        private bool IsStackableSplit(ItemProgress newItemProgress, ItemProgress selectedItemProgress) {
            switch (this.StartSettings.SplitHogMode) {
                case SplitHogMode.Single:
                    return true;
                case SplitHogMode.SplitHorizontalPickDifferent:
                case SplitHogMode.SplitVerticalPickDifferent:
                case SplitHogMode.SplitCrossPickDifferent:
                    return newItemProgress.ItemInfo.SplitValue != selectedItemProgress.ItemInfo.SplitValue;
                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// A group is complete when it reaches the set size and its first member is still a
        /// pickable main item. Callers only pass lists that already hold at least one item.
        /// </summary>
        private bool IsSelectedGroupComplete(List<ItemProgress> selectedItemList) {
            return selectedItemList.Count >= GetCount(this.StartSettings.SetHogMode) && this.IsPickableMain(selectedItemList.First());
        }

        /// <summary>
        /// Converts the set mode into group size: Single 1, Pair 2, Triple 3, Quad 4.
        /// </summary>
        private static int GetCount(ParamVariant paramVariant) {
            switch (paramVariant) {
                case ParamVariant.Single:
                    return 1;
                case ParamVariant.Pair:
                    return 2;
                case ParamVariant.Triple:
                    return 3;
                case ParamVariant.Quad:
                    return 4;
                default:
                    throw new ImpossibleCaseException();
            }
        }

        /// <summary>
        /// Drag moves are ignored outside Gameplay, so items don't shift while a dialog or end
        /// screen is showing.
        /// </summary>
        public void SetPosition(ItemProgress itemProgress, Vector3 position) {
            if (this.State != StateType.Gameplay) {
                return;
            }
            itemProgress.Position = position;
        }

        /// <summary>
        /// Plays the blocker feedback and changes no state. State is not checked here.
        /// </summary>
        public MoveResult OnClickUndragable(ItemProgress itemProgress) {
            var moveResult = new MoveResult();
            moveResult.Add(new ClickBlockerFxProcess(itemProgress));
            return moveResult;
        }

        /// <summary>
        /// The branches are tested in priority order. A bubble is burst first, even on a star or a
        /// restricted item. Then a star is collected, a restricted item is rejected, a repeated
        /// click is ignored, and in Single mode anything that is not a pickable main item is
        /// rejected. Otherwise the item joins or restarts the selection. With restriction off in
        /// Pair mode, clicking a waste item makes it the only selected item, and that selection can
        /// never complete.
        /// </summary>
        public MoveResult OnClick(ItemProgress itemProgress, Vector3 position) {
            var moveResult = new MoveResult();
            if (this.State != StateType.Gameplay) {
                return moveResult;
            }
            if (itemProgress.Bubble) {
                this.BurstBubble(moveResult, itemProgress, position);
            } else if (this.IsStar(itemProgress)) {
                this.SelectStar(moveResult, itemProgress);
            } else if (!this.IsMatchRestriction(itemProgress)) {
                this.SelectRestricted(moveResult, itemProgress);
            } else if (this.SelectedItemList.Contains(itemProgress)) {
                this.SelectSame();
            } else if (this.StartSettings.SetHogMode == ParamVariant.Single && !this.IsPickableMain(itemProgress)) {
                this.SelectRestricted(moveResult, itemProgress);
            } else {
                if (this.IsStackable(SelectedItemList, itemProgress)) {
                    this.SelectAlso(moveResult, itemProgress);
                } else {
                    this.Select(moveResult, itemProgress);
                }
                // In Single mode, GetCount is 1, so any pickable main item that reaches this point
                // completes a match at once.
                if (this.IsSelectedGroupComplete(SelectedItemList)) {
                    this.SelectMatch(moveResult, itemProgress);
                }
            }

            return moveResult;
        }

        /// <summary>
        /// Deselects everything currently selected and starts a new selection with only this item.
        /// </summary>
        private void Select(MoveResult moveResult, ItemProgress itemProgress) {
            foreach (var selectedItem in this.SelectedItemList) {
                moveResult.Add(new SelectHogFxProcess(selectedItem, false));
            }
            moveResult.Add(new SelectHogFxProcess(itemProgress, true));
            this.SelectedItemList.Clear();
            this.SelectedItemList.Add(itemProgress);
            Debug.Log("Select");
        }

        private void SelectRestricted(MoveResult moveResult, ItemProgress itemProgress) {
            moveResult.Add(new ClickBlockerFxProcess(itemProgress));
        }

        private void SelectFirst(MoveResult moveResult, ItemProgress itemProgress) {
            this.SelectedItemList.Add(itemProgress);
            moveResult.Add(new SelectHogFxProcess(itemProgress, true));
            Debug.Log("Select first");
        }

        /// <summary>
        /// Only logs. Clicking an item that is already selected leaves the selection unchanged.
        /// </summary>
        private void SelectSame() {
            Debug.Log("Select same");
        }

        private void SelectAlso(MoveResult moveResult, ItemProgress itemProgress) {
            this.SelectedItemList.Add(itemProgress);
            moveResult.Add(new SelectHogFxProcess(itemProgress, true));
            Debug.Log("Select also");
        }

        /// <summary>
        /// Each star adds progress to the hint meter. The hide effect and the hint refresh both
        /// wait for the pick effect and then run side by side.
        /// </summary>
        private void SelectStar(MoveResult moveResult, ItemProgress itemProgress) {
            this.HintProgress.Increment();
            itemProgress.Picked = true;
            itemProgress.Snake = false;
            var pickStarFxProcess = moveResult.Add(new PickStarFxProcess(itemProgress));
            var hideStarFxProcess = moveResult.Add(new HideStarFxProcess(itemProgress));
            hideStarFxProcess.StartAfter(pickStarFxProcess);
            var refreshHintFxProcess = moveResult.Add(new RefreshHintFxProcess(this.HintProgress.Count, this.HintProgress.Fill));
            refreshHintFxProcess.StartAfter(pickStarFxProcess);
            Debug.Log("Star");
        }

        /// <summary>
        /// Scores the completed selection, marks its items picked, queues or hides them, updates
        /// restriction slots, and then reveals or hides linked items. lastSelected holds the first
        /// entry of SelectedItemList.
        /// </summary>
        private void SelectMatch(MoveResult moveResult, ItemProgress itemProgress) {
            var lastSelected = SelectedItemList.First();
            this.MatchCount--;

            // The bonus level is read before this match is queued. For example, with two records
            // waiting, the level is 3 and the score gained is 3 × ScoreByItem.
            var bonusLevel = GetBonusLevel();
            var bonus = GetScoreOnPick(bonusLevel);

            this.Score += bonus;
            // Extra time is given only for TimeBonus mode in Expert, which is also the only mode
            // where time can run out.
            int timeBonus = this.StartSettings.BonusHogMode == BonusHogMode.TimeBonus && this.GameplayMode == GameplayMode.Expert ? GameplayHelper.BonusTimer : 0;
            this.MatchTimeLeft += timeBonus;

            foreach (var selectedItem in this.SelectedItemList) {
                selectedItem.Picked = true;
                selectedItem.Snake = false;
                moveResult.Add(new SelectHogFxProcess(selectedItem, false));
            }

            moveResult.Add(new SetCounterHogFxProcess(this.MatchCount));
            moveResult.Add(new SetScoreHogFxProcess(this.Score));
            var combineHogFxProcess = moveResult.Add(new CombineHogFxProcess(this.SelectedItemList.ToList(), bonus, bonusLevel, timeBonus, this.StartSettings.RotationHogMode));
            // In Expert mode the group goes into ItemQueue, which raises later bonuses until
            // RemoveItemFromQueue drains it. Other modes just hide the group after the combine
            // effect.
            if (this.GameplayMode == GameplayMode.Expert) {
                var itemQueueRecord = new ItemQueueRecord(lastSelected);
                this.ItemQueue.Enqueue(itemQueueRecord);
                var pickHogFxProcess = moveResult.Add(new PickHogFxProcess(itemQueueRecord, lastSelected, this.SelectedItemList.ToList()));
                pickHogFxProcess.StartAfter(combineHogFxProcess);
            } else {
                var hideHogFxProcess = moveResult.Add(new HideHogFxProcess(lastSelected, this.SelectedItemList.ToList()));
                hideHogFxProcess.StartAfter(combineHogFxProcess);
            }

            if (RestrictionEnable) {
                var changedItemId = this.SelectedItemList.First().ItemInfo.ItemTemplate;
                foreach (var restrictionIndex in RestrictionArray.TraverseIndex()) {
                    // Set on every pass through the loop, so any match while restriction is
                    // enabled restarts the rotation countdown.
                    this.RestrictionTimer = 0;
                    if (this.RestrictionArray[restrictionIndex].ItemTemplate == changedItemId) {
                        // The matched items are already Picked, so they cannot be offered again,
                        // and a template just placed in an earlier slot is excluded as already
                        // held.
                        var newItemId = this.GetNewRestrictionItemId();
                        if (newItemId.IsJust) {
                            var itemOnRestrictionSlot = newItemId.Value;
                            this.RestrictionArray[restrictionIndex].ItemTemplate = itemOnRestrictionSlot;
                            var hideRestriction = moveResult.Add(new HideRestrictionHogFxProcess(restrictionIndex, changedItemId));
                            var showRestriction = moveResult.Add(new ShowRestrictionHogFxProcess(restrictionIndex, itemOnRestrictionSlot));
                            showRestriction.StartAfter(hideRestriction);
                        }
                        else {
                            // With no template to offer, the slot is only hidden and keeps the
                            // matched template.
                            moveResult.Add(new HideRestrictionHogFxProcess(restrictionIndex, changedItemId));
                        }
                    }
                }
            }

            this.SelectedItemList.Clear();
            // Runs after the selection is cleared and the items are marked picked, so groups
            // completed by this match already count as picked.
            this.CheckWasteItem(moveResult);
            Debug.Log("MatchCount");
        }


        /// <summary>
        /// ItemQueue only grows in Expert mode, so the level is always 1 in any other mode.
        /// </summary>
        private int GetBonusLevel() {
            return ItemQueue.Count + 1;
        }

        private int GetScoreOnPick(int bonusLevel) {
            return bonusLevel * GameplayHelper.ScoreByItem;
        }

        /// <summary>
        /// First hides visible items whose linked group is fully picked (blockers and RemoveWaste
        /// waste). Then shows hidden items whose linked group is fully picked (AddNecessary items).
        /// Finally reveals AddWaste waste.
        /// </summary>
        private void CheckWasteItem(MoveResult moveResult) {
            if (StartSettings.ActionHogMode == ActionHogMode.None && StartSettings.BlockerHogMode == BlockerHogMode.No) {
                return;
            }
            foreach (var itemProgress in ItemProgressList) {
                if (itemProgress.Visible && itemProgress.HideAfterItemPicked != null) {
                    if (itemProgress.HideAfterItemPicked.All(itemProgress2 => itemProgress2.Picked)) {
                        itemProgress.Visible = false;
                        moveResult.Add(new SetVisibleWasteHogFxProcess(itemProgress, false));
                    }
                }

                if (!itemProgress.Visible && itemProgress.ShowAfterItemPicked != null) {
                    if (itemProgress.ShowAfterItemPicked.All(itemProgress2 => itemProgress2.Picked)) {
                        itemProgress.Visible = true;
                        moveResult.Add(new SetVisibleWasteHogFxProcess(itemProgress, true));
                    }
                }
            }

            var count = StartSettings.ActionHogModeWasteCount;
            // Reveals up to ActionHogModeWasteCount pending AddWaste items, top layers first. For
            // example, with a count of 2 and three pending items, two appear now and one after the
            // next match. Since the count is decreased only after a reveal, at least one pending
            // item is shown even when the setting is 0.
            foreach (var itemProgress in ItemProgressList.ReversedList()) {
                if (itemProgress.ShowAfterPick && !itemProgress.Visible) {
                    itemProgress.Visible = true;
                    moveResult.Add(new SetVisibleWasteHogFxProcess(itemProgress, true));

                    count--;
                    if (count <= 0) {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Only the oldest record is checked, so a newer record that is already due waits behind
        /// it.
        /// </summary>
        public bool NeedRemoveItemFromQueue() {
            return ItemQueue.Any() && ItemQueue.Peek().NeedToRemove();
        }

        /// <summary>
        /// Throws unless NeedRemoveItemFromQueue holds. Each call removes one record, which lowers
        /// the bonus level of later matches.
        /// </summary>
        public MoveResult RemoveItemFromQueue() {
            if (!this.NeedRemoveItemFromQueue()) {
                throw new System.Exception("NeedRemoveItemFromQueue() == false");
            }
            var itemQueueRecord = this.ItemQueue.Dequeue();
            var moveResult = new MoveResult();
            moveResult.Add(new HideQueueItemFxProcess(itemQueueRecord.ItemProgress));
            return moveResult;
        }

        public float GetTimeLeft() {
            return this.MatchTimeLeft;
        }

        public float GetTimeTaken() {
            return this.MatchTimeTaken;
        }

        /// <summary>
        /// UseHint does not call this itself, and it decreases Count unconditionally.
        /// </summary>
        public bool CanUseHint() {
            return this.HintProgress.Count > 0;
        }

        /// <summary>
        /// First looks for a group that has not been hinted yet. If there is none, it forgets past
        /// hints and searches again. Throws if even that finds no complete group.
        /// </summary>
        private List<ItemProgress> SelectHintItem() {
            var selected1 = TrySelectHintItem();
            if (selected1 != null) {
                return selected1;
            }
            this.HintItemList.Clear();
            var selected2 = TrySelectHintItem();
            if (selected2 != null) {
                return selected2;
            }
            throw new ImpossibleCaseException();
        }

        /// <summary>
        /// Works greedily from the top layer down. Each hint candidate seeds a group, and
        /// stackable, unhinted items are added in top-down order. Added items are never removed, so
        /// if an early addition blocks the rest, that candidate is dropped and the next one is
        /// tried. Returns null when no candidate leads to a complete group.
        /// </summary>
        private List<ItemProgress> TrySelectHintItem() {
            foreach (var itemProgress in ItemProgressList.ReversedList().Where(IsHintItem)) {
                var group = new List<ItemProgress> {itemProgress};
                if (this.IsSelectedGroupComplete(@group)) {
                    return group;
                }
                foreach (var itemProgressWithoutGroup in ItemProgressList.ReversedList()) {
                    if (itemProgressWithoutGroup != itemProgress && this.IsStackable(@group, itemProgressWithoutGroup) && this.IsNotUsedHint(itemProgressWithoutGroup)) {
                        group.Add(itemProgressWithoutGroup);
                        if (this.IsSelectedGroupComplete(@group)) {
                            return group;
                        }

                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Pushes aside the movable items that lie above a hinted item and within HintShiftDistance
        /// of it. Each one is moved to HintShiftDistance from that hinted item along the line
        /// between them. For example, an item 0.4 × distance to the right moves another 0.6 ×
        /// distance right. Shifts from several hinted items add up.
        /// </summary>
        private Dictionary<ItemProgress, Vector3> GetHintShift(List<ItemProgress> list) {
            var minLayer = list.Min(i => i.Layer);

            var pairs = new Dictionary<ItemProgress, Vector3>();
            // Only items above the lowest hinted layer can be covering a hinted item.
            foreach (var item in this.ItemProgressList.Where(i => i.Layer > minLayer && this.IsMoveable(i))) {
                var position = item.Position;
                var shift = Vector3.zero;
                var attracted = false;
                foreach (var pickedItem in list) {
                    // A hinted item is itself never moved, and any shift it collected from hinted
                    // items earlier in the list is dropped.
                    if (pickedItem == item) {
                        attracted = false;
                        break;
                    }

                    if (item.Layer <= pickedItem.Layer) {
                        continue;
                    }

                    var vec = position - pickedItem.Position;
                    vec.z = 0;

                    var length = vec.magnitude;
                    if (!(length < GameplayHelper.HintShiftDistance)) {
                        continue;
                    }

                    // The random angle is drawn for every nearby pair, which advances the shared
                    // generator. It is used only when the two centers are within 0.01 of each
                    // other, where no direction can be computed.
                    var angle = (float)(2 * Mathf.PI * this.Random.NextDouble());
                    var normalized = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle));
                    if (length > 0.01f) {
                        normalized = vec / length;
                    }

                    var newPosition = pickedItem.Position + normalized * GameplayHelper.HintShiftDistance;
                    shift += (newPosition - position);
                    attracted = true;
                }

                if (attracted) {
                    // The combined target is converted using the item's Layer and clamped to the
                    // board edges. The original z is restored, and the result is both stored on
                    // the item and returned for the animation.
                    var xVector3 = HogHelper.GetItemPosition(position + shift, item.Layer);
                    xVector3.X = Mathf.Clamp(xVector3.X, HogHelper.HogLeft, HogHelper.GetHogRight(this.StartSettings.RestrictionHogMode));
                    xVector3.Y = Mathf.Clamp(xVector3.Y, HogHelper.HogBottom, HogHelper.HogTop);
                    xVector3.Z = position.z;
                    pairs.Add(item, xVector3.Vector3);
                    item.Position = xVector3.Vector3;
                }
            }

            return pairs;
        }


        /// <summary>
        /// Spends one hint, chooses a group, and moves covering items out of its way. The group is
        /// recorded so the next hint prefers another group. Any current selection is dropped.
        /// </summary>
        public MoveResult UseHint() {
            this.HintProgress.Count--;
            this.HintUsed++;

            var selected = SelectHintItem();
            var hintShift = this.GetHintShift(selected);

            foreach (var item in selected) {
                this.HintItemList.Add(item);
            }

            var moveResult = new MoveResult();
            foreach (var itemProgress in this.SelectedItemList) {
                moveResult.Add(new SelectHogFxProcess(itemProgress, false));
            }
            moveResult.Add(new RefreshHintFxProcess(this.HintProgress.Count, this.HintProgress.Fill));
            moveResult.Add(new HintFlashFxProcess(selected, hintShift));
            this.SelectedItemList.Clear();


            return moveResult;
        }

        public bool IsWin() {
            return this.MatchCount <= 0;
        }

        /// <summary>
        /// Sets the score directly and zeroes MatchCount, so IsWin is true on the next check.
        /// </summary>
        public void CheatWin(int score) {
            this.Score = score;
            this.MatchCount = 0;
        }

        public MoveResult CheatAddHint() {
            // Adds 50 hints and refreshes the hint display.
            this.HintProgress.IncrementCount(50);
            var moveResult = new MoveResult();
            moveResult.Add(new RefreshHintFxProcess(this.HintProgress.Count, this.HintProgress.Fill));
            return moveResult;
        }

        public void CheatLose() {
            // IsLose needs strictly negative time, so the loss is reported only after OnUpdate
            // runs again in Gameplay and Expert mode.
            this.MatchTimeLeft = 0;
        }

        /// <summary>
        /// Only Expert rounds can be lost, and only once the remaining time is below zero.
        /// </summary>
        public bool IsLose() {
            var timeLeft = GetTimeLeft();
            return timeLeft < 0 && this.GameplayMode == GameplayMode.Expert;
        }

        public bool IsGameplayCompleted() {
            return this.State == StateType.Gameplay && (this.IsWin() || this.IsLose());
        }

        /// <summary>
        /// Win is checked before lose, so a round that matches everything as time runs out counts
        /// as a win. On a win the score is rebuilt with the hint and time bonuses, saved to the
        /// profile, and followed by the fly-away, firework and win-window effects. On a loss only
        /// the lose window is shown.
        /// </summary>
        public MoveResult ForceGameplayCompleted() {
            if (this.State != StateType.Gameplay)
                throw new System.Exception();
            if (this.IsWin()) {
                ScoreInfo scoreInfo = new ScoreInfo {
                    ItemBonus = Score,
                    HintBonus = HintProgress.Count * GameplayHelper.ScoreByHint,
                    TimeBonus = GameplayMode == GameplayMode.Expert ? (int)MatchTimeLeft * GameplayHelper.ScoreByTime : 0,
                };
                this.Score = scoreInfo.Total;
                this.AnalyticsLevelHintUsed();
                this.HogProfileManager.CompleteSublevel(StartSettings.LevelIndex, scoreInfo, false, (int)MatchTimeTaken, false);
                this.HogProfileManager.SetLeaderboardLevelIndex(StartSettings.LevelIndex);
                HogState.SyncScore();

                this.State = StateType.GameplayCompletedWin;

                var moveResult = new MoveResult();
                var itemFlyawayFxProcess = moveResult.Add(new ItemFlyawayFxProcess());
                var startFireworkFxProcess = moveResult.Add(new StartFireworkFxProcess());
                // The fireworks and the win window both wait for the fly-away effect and then
                // start together.
                startFireworkFxProcess.StartAfter(itemFlyawayFxProcess);
                var showWinWindowFxProcess = moveResult.Add(new ShowWinWindowFxProcess(this.Score));
                showWinWindowFxProcess.StartAfter(itemFlyawayFxProcess);
                return moveResult;
            }
            if (this.IsLose()) {
                this.State = StateType.GameplayCompletedLose;
                this.AnalyticsLevelHintUsed();
                AnalyticsHelper.LevelLose(StartSettings.LevelIndex);
                var moveResult = new MoveResult();
                moveResult.Add(new ShowLoseWindowFxProcess());
                return moveResult;
            }
            return null;
        }

        public MoveResult OnWinReplayClick() {
            return this.Restart();
        }

        /// <summary>
        /// Marks the round Finished, so OnUpdate and clicks stop, and returns to the level menu.
        /// </summary>
        public MoveResult OnWinClick() {
            this.State = StateType.Finished;
            this.StateMachine.SetLevelMenuState();
            return new MoveResult();
        }

        /// <summary>
        /// Rebuilds the level without the restart analytics call. Init leaves State at Gameplay, so
        /// play resumes without the instruction screen.
        /// </summary>
        public MoveResult OnLosePanelOkButtonClick() {
            this.Init();
            var moveResult = new MoveResult();
            var hideAllHogFxProcess = moveResult.Add(new HideAllHogFxProcess());
            var initHogFxProcess = moveResult.Add(new InitHogFxProcess());
            initHogFxProcess.StartAfter(hideAllHogFxProcess);
            return moveResult;
        }

        /// <summary>
        /// Records the sublevel with a default ScoreInfo, passing true where the win path passes
        /// false as the third argument. State is not changed here.
        /// </summary>
        public void Skip() {
            this.AnalyticsLevelHintUsed();
            this.HogProfileManager.CompleteSublevel(this.StartSettings.LevelIndex, default, true, (int)MatchTimeTaken, false);
            HogState.SyncScore();
        }

        /// <summary>
        /// Reports the restart, rebuilds the level, and plays the hide-all effect before the init
        /// effect. Like OnLosePanelOkButtonClick, it leaves State at Gameplay.
        /// </summary>
        public MoveResult Restart() {
            AnalyticsHelper.LevelRestarted(this.StartSettings.LevelIndex, GameplayMode);
            this.Init();
            var moveResult = new MoveResult();
            var hideAllHogFxProcess = moveResult.Add(new HideAllHogFxProcess());
            var initHogFxProcess = moveResult.Add(new InitHogFxProcess());
            initHogFxProcess.StartAfter(hideAllHogFxProcess);
            return moveResult;
        }

        private void AnalyticsLevelHintUsed() {
            AnalyticsHelper.LevelHintUsed(this.StartSettings.LevelIndex, this.HintUsed, GameplayMode);
        }

        /// <summary>
        /// Checks only the timer, not BubbleTimerEnable or State, which CheckBubbleTimer also
        /// tests. Brings the number of unpicked bubbled items, hidden ones included, back up toward
        /// BubbleCount, adding at most MaxBubbleSpawn per call. For example, with a target of 4,
        /// one active bubble and a cap of 2, the Zip gives two spawn attempts.
        /// </summary>
        public MoveResult SpawnBubble(ItemProgress dragableItem) {
            if (this.BubbleTimer < GameplayHelper.BubbleTimer) {
                throw new System.Exception("BubbleTimer < GameplayHelper.BubbleTimer");
            }

            this.BubbleTimer = 0;

            var bubbleSpawnMoveResult = new MoveResult();
            var bubbleCount = this.ItemProgressList.Count(i => i.Bubble && !i.Picked);

            if (GameplayHelper.BubbleCount > bubbleCount) {
                // Candidates are the ten topmost items that can be bubbled, excluding the item
                // being dragged.
                var list = this.ItemProgressList.TraverseBack().Where(this.CanBeBubbled).Where(i => i != dragableItem).Take(10).ToList();
                foreach (var _ in Helper.Zip(Helper.Traverse(GameplayHelper.BubbleCount - bubbleCount), Helper.Traverse(GameplayHelper.MaxBubbleSpawn))) {
                    if (list.Any()) {
                        var itemProgress = list.PeekRandom(this.Random);
                        itemProgress.Bubble = true;
                        bubbleSpawnMoveResult.Add(new SpawnBubbleFxProcess(itemProgress));
                    }
                }
            }

            return bubbleSpawnMoveResult;
        }

        public void ShowQuitDialog() {
            this.State = StateType.ShowQuitDialog;
        }

        /// <summary>
        /// Returning to Gameplay lets timers run and clicks work again.
        /// </summary>
        public void HideQuitDialog() {
            this.State = StateType.Gameplay;
        }

        public void ShowSettings() {
            this.State = StateType.ShowSettings;
        }

        public void HideSettings() {
            this.State = StateType.Gameplay;
        }

        public MoveResult ShowInstruction() {
            this.State = StateType.ShowInstruction;
            var moveResult = new MoveResult();
            moveResult.Add(new ShowInstructionFxProcess());
            return moveResult;
        }

        public MoveResult HideInstruction() {
            this.State = StateType.Gameplay;
            var moveResult = new MoveResult();
            moveResult.Add(new HideInstructionFxProcess());
            return moveResult;
        }

        /// <summary>
        /// Removes the bubble and moves the item to the click point, clamped to the board edges.
        /// The effect receives that point converted with the item's Layer. State is not checked
        /// here.
        /// </summary>
        public void BurstBubble(MoveResult moveResult, ItemProgress itemProgress, Vector3 position) {
            itemProgress.Bubble = false;
            Helper.LimitDownUp(ref position.x, HogHelper.HogLeft, HogHelper.GetHogRight(this.StartSettings.RestrictionHogMode));
            Helper.LimitDownUp(ref position.y, HogHelper.HogBottom, HogHelper.HogTop);
            itemProgress.Position = position;
            moveResult.Add(new BurstBubbleFxProcess(itemProgress, HogHelper.GetItemPosition(position, itemProgress.Layer)));
        }
    }
}
