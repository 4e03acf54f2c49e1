/*
 * Holds one level's configuration and moves it between three forms: DeserializeVirt fills it from
 * a parsed JSON dictionary, Read fills it from an XML node, and Write builds a new XML node from
 * the current values. All three methods address the same 32 key constants, so a value written by
 * Write sits under the name Read looks for. Enum-typed modes travel as integers in both sources
 * and are cast back on load. Read and Write handle the inherited table fields through ReadBase and
 * WriteBase before the level's own values.
 */
namespace DataBaseLib
{
	using System.Collections.Generic;
	using MiniJSON;

	public class LevelTable : DataBaseTable, IXmlReaderWriter
	{
		/// <summary>
		/// The key names are public constants shared by DeserializeVirt, Read and Write, so
		/// renaming one changes the key in every format at once, and data stored under the old name
		/// would no longer match. A new field needs its constant here and one line in each of the
		/// three methods.
		/// </summary>
		public const string EpisodeIndexParam = "EpisodeIndex";
        public const string SublevelIndexParam = "SublevelIndex";
        public const string ItemGroupCountParam = "ItemGroupCount";
        public const string SetHogModeParam = "SetHogMode";
        public const string AlphaHogModeParam = "AlphaHogMode";
        public const string RotationHogModeParam = "RotationHogMode";
        public const string PositionHogModeParam = "PositionHogMode";
        public const string RestrictionHogModeParam = "RestrictionHogMode";
        public const string ActionHogModeParam = "ActionHogMode";
        public const string BlockerHogModeParam = "BlockerHogMode";
        public const string ShuffleHogModeParam = "ShuffleHogMode";
        public const string BonusHogModeParam = "BonusHogMode";
        public const string BubbleHogModeParam = "BubbleHogMode";
        public const string SplitHogModeParam = "SplitHogMode";
        public const string SizeHogModeParam = "SizeHogMode";
        public const string ColorHogModeParam = "ColorHogMode";
        public const string SameSizeRepeatParam = "SameSizeRepeat";
        public const string SameColorRepeatParam = "SameColorRepeat";
        public const string TotalRepeatParam = "TotalRepeat";
        public const string MatchTimeParam = "MatchTime";
        public const string RestrictionTimerParam = "RestrictionTimer";
        public const string BananaModeIndexParam = "BananaModeIndex";
        public const string UsedAtlasListParam = "UsedAtlasList";
        public const string TotalObjectCountParam = "TotalObjectCount";
        public const string SizeHogModeVariantParam = "SizeHogModeVariant";
        public const string BubbleHogModeSpeedParam = "BubbleHogModeSpeed";
        public const string ActionHogModeWasteCountParam = "ActionHogModeWasteCount";
        public const string ItemScaleParam = "ItemScale";
        public const string MirrorHogModeParam = "MirrorHogMode";
        public const string DragHogModeParam = "DragHogMode";
        public const string SnakeSpeedParam = "SnakeSpeed";
        public const string SnakeDensityParam = "SnakeDensity";

		public int EpisodeIndex;

        public int SublevelIndex;

        public int ItemGroupCount;
		
        /// <summary>
        /// Typed as ParamVariant rather than a dedicated mode enum, like SameSizeRepeat and
        /// SameColorRepeat. All three use ParamVariant casts in every path.
        /// </summary>
        public ParamVariant SetHogMode;

        public AlphaHogMode AlphaHogMode;

        public RotationHogMode RotationHogMode;

        public PositionHogMode PositionHogMode;

        public RestrictionHogMode RestrictionHogMode;

        public ActionHogMode ActionHogMode;

        public BlockerHogMode BlockerHogMode;

        public ShuffleHogMode ShuffleHogMode;

        public BonusHogMode BonusHogMode;

        public BubbleHogMode BubbleHogMode;

        public SplitHogMode SplitHogMode;

        public SizeHogMode SizeHogMode;

        public ColorHogMode ColorHogMode;

        public ParamVariant SameSizeRepeat;

        public ParamVariant SameColorRepeat;

        public int TotalRepeat;

        public int MatchTime;

        public int RestrictionTimer;

        public int BananaModeIndex;

        /// <summary>
        /// Kept as the raw string from the source. Nothing here parses it into ids, unlike the
        /// integer lists GlobalSettings builds from child nodes.
        /// </summary>
        public string UsedAtlasList;

        public int TotalObjectCount;

        /// <summary>
        /// A plain integer beside the enum-typed SizeHogMode. It is never cast to an enum in any
        /// path.
        /// </summary>
        public int SizeHogModeVariant;

        public float BubbleHogModeSpeed;

        public int ActionHogModeWasteCount;

        public float ItemScale;

        public MirrorHogMode MirrorHogMode;

        public DragHogMode DragHogMode;

        public float SnakeSpeed;

        public float SnakeDensity;

		/// <summary>
		/// Fills every field from the JSON dictionary through the base Deserialize helper, with one
		/// call per key and a converter that matches the field's type. What a missing key or a
		/// wrongly typed value does is decided by Deserialize and the converter, not by this
		/// method.
		/// </summary>
		public override void DeserializeVirt (Dictionary<string, object> dict)
		{
			Deserialize(dict, ref EpisodeIndex, EpisodeIndexParam, MiniJsonHelper.ConvertInt);
            Deserialize(dict, ref SublevelIndex, SublevelIndexParam, MiniJsonHelper.ConvertInt);
            Deserialize(dict, ref ItemGroupCount, ItemGroupCountParam, MiniJsonHelper.ConvertInt);
            
            // Enum fields go through ConvertEnum with a plain integer cast. A C# cast accepts any
            // integer, so a number with no named member still lands in the field as an unnamed
            // enum value.
            Deserialize(dict, ref SetHogMode, SetHogModeParam, MiniJsonHelper.ConvertEnum<ParamVariant>(i => (ParamVariant)i));
            Deserialize(dict, ref AlphaHogMode, AlphaHogModeParam, MiniJsonHelper.ConvertEnum<AlphaHogMode>(i => (AlphaHogMode)i));
            Deserialize(dict, ref RotationHogMode, RotationHogModeParam, MiniJsonHelper.ConvertEnum<RotationHogMode>(i => (RotationHogMode)i));
            Deserialize(dict, ref PositionHogMode, PositionHogModeParam, MiniJsonHelper.ConvertEnum<PositionHogMode>(i => (PositionHogMode)i));
            Deserialize(dict, ref RestrictionHogMode, RestrictionHogModeParam, MiniJsonHelper.ConvertEnum<RestrictionHogMode>(i => (RestrictionHogMode)i));
            Deserialize(dict, ref ActionHogMode, ActionHogModeParam, MiniJsonHelper.ConvertEnum<ActionHogMode>(i => (ActionHogMode)i));
            Deserialize(dict, ref BlockerHogMode, BlockerHogModeParam, MiniJsonHelper.ConvertEnum<BlockerHogMode>(i => (BlockerHogMode)i));
            Deserialize(dict, ref ShuffleHogMode, ShuffleHogModeParam, MiniJsonHelper.ConvertEnum<ShuffleHogMode>(i => (ShuffleHogMode)i));
            Deserialize(dict, ref BonusHogMode, BonusHogModeParam, MiniJsonHelper.ConvertEnum<BonusHogMode>(i => (BonusHogMode)i));
            Deserialize(dict, ref BubbleHogMode, BubbleHogModeParam, MiniJsonHelper.ConvertEnum<BubbleHogMode>(i => (BubbleHogMode)i));
            Deserialize(dict, ref SplitHogMode, SplitHogModeParam, MiniJsonHelper.ConvertEnum<SplitHogMode>(i => (SplitHogMode)i));
            Deserialize(dict, ref SizeHogMode, SizeHogModeParam, MiniJsonHelper.ConvertEnum<SizeHogMode>(i => (SizeHogMode)i));
            Deserialize(dict, ref ColorHogMode, ColorHogModeParam, MiniJsonHelper.ConvertEnum<ColorHogMode>(i => (ColorHogMode)i));

            Deserialize(dict, ref SameSizeRepeat, SameSizeRepeatParam, MiniJsonHelper.ConvertEnum<ParamVariant>(i => (ParamVariant)i));
            Deserialize(dict, ref SameColorRepeat, SameColorRepeatParam, MiniJsonHelper.ConvertEnum<ParamVariant>(i => (ParamVariant)i));
            Deserialize(dict, ref TotalRepeat, TotalRepeatParam, MiniJsonHelper.ConvertInt);
            Deserialize(dict, ref MatchTime, MatchTimeParam, MiniJsonHelper.ConvertInt);
            Deserialize(dict, ref RestrictionTimer, RestrictionTimerParam, MiniJsonHelper.ConvertInt);

            Deserialize(dict, ref BananaModeIndex, BananaModeIndexParam, MiniJsonHelper.ConvertInt);
            // UsedAtlasList uses the string converter, which matches the raw string that the XML
            // path keeps.
            Deserialize(dict, ref UsedAtlasList, UsedAtlasListParam, MiniJsonHelper.ConvertString);
            Deserialize(dict, ref TotalObjectCount, TotalObjectCountParam, MiniJsonHelper.ConvertInt);
            Deserialize(dict, ref SizeHogModeVariant, SizeHogModeVariantParam, MiniJsonHelper.ConvertInt);
            // The four float fields use ConvertFloat, and the integer fields use ConvertInt. A new
            // field must take the converter that matches its declared type, or its value is
            // converted as the wrong kind.
            Deserialize(dict, ref BubbleHogModeSpeed, BubbleHogModeSpeedParam, MiniJsonHelper.ConvertFloat);
            Deserialize(dict, ref ActionHogModeWasteCount, ActionHogModeWasteCountParam, MiniJsonHelper.ConvertInt);
            Deserialize(dict, ref ItemScale, ItemScaleParam, MiniJsonHelper.ConvertFloat);
            Deserialize(dict, ref MirrorHogMode, MirrorHogModeParam, MiniJsonHelper.ConvertEnum<MirrorHogMode>(i => (MirrorHogMode)i));

            // Each call is given only its own field, so the grouping carries no dependency. It
            // mirrors Read and Write, so the three lists can be compared line by line when a key
            // is added.
            Deserialize(dict, ref DragHogMode, DragHogModeParam, MiniJsonHelper.ConvertEnum<DragHogMode>(i => (DragHogMode)i));
            Deserialize(dict, ref SnakeSpeed, SnakeSpeedParam, MiniJsonHelper.ConvertFloat);
            Deserialize(dict, ref SnakeDensity, SnakeDensityParam, MiniJsonHelper.ConvertFloat);
		}

		/// <summary>
		/// Fills the fields from an XML node, calling ReadBase first for the inherited fields.
		/// Every level key is fetched with Get and no Has check, unlike BubbleScale in
		/// GlobalSettings, so none of the 32 keys has a fallback value here.
		/// </summary>
		public void Read(XmlNodeResult xmlNodeResult)
		{
			ReadBase(xmlNodeResult);
			EpisodeIndex = xmlNodeResult.Get(EpisodeIndexParam).GetValueInt();
            SublevelIndex = xmlNodeResult.Get(SublevelIndexParam).GetValueInt();
            ItemGroupCount = xmlNodeResult.Get(ItemGroupCountParam).GetValueInt();

            // XML holds enum modes as integers, which are cast back here. For example, a node
            // value of 2 becomes (ParamVariant)2 whether or not ParamVariant declares a member
            // with that value.
            SetHogMode = (ParamVariant)xmlNodeResult.Get(SetHogModeParam).GetValueInt();
            AlphaHogMode = (AlphaHogMode)xmlNodeResult.Get(AlphaHogModeParam).GetValueInt();
            RotationHogMode = (RotationHogMode)xmlNodeResult.Get(RotationHogModeParam).GetValueInt();
            PositionHogMode = (PositionHogMode)xmlNodeResult.Get(PositionHogModeParam).GetValueInt();
            RestrictionHogMode = (RestrictionHogMode)xmlNodeResult.Get(RestrictionHogModeParam).GetValueInt();
            ActionHogMode = (ActionHogMode)xmlNodeResult.Get(ActionHogModeParam).GetValueInt();
            BlockerHogMode = (BlockerHogMode)xmlNodeResult.Get(BlockerHogModeParam).GetValueInt();
            ShuffleHogMode = (ShuffleHogMode)xmlNodeResult.Get(ShuffleHogModeParam).GetValueInt();
            BonusHogMode = (BonusHogMode)xmlNodeResult.Get(BonusHogModeParam).GetValueInt();
            BubbleHogMode = (BubbleHogMode)xmlNodeResult.Get(BubbleHogModeParam).GetValueInt();
            SplitHogMode = (SplitHogMode)xmlNodeResult.Get(SplitHogModeParam).GetValueInt();
            SizeHogMode = (SizeHogMode)xmlNodeResult.Get(SizeHogModeParam).GetValueInt();
            ColorHogMode = (ColorHogMode)xmlNodeResult.Get(ColorHogModeParam).GetValueInt();
            
            SameSizeRepeat = (ParamVariant)xmlNodeResult.Get(SameSizeRepeatParam).GetValueInt();
            SameColorRepeat = (ParamVariant)xmlNodeResult.Get(SameColorRepeatParam).GetValueInt();
            TotalRepeat = xmlNodeResult.Get(TotalRepeatParam).GetValueInt();
            MatchTime = xmlNodeResult.Get(MatchTimeParam).GetValueInt();
            RestrictionTimer = xmlNodeResult.Get(RestrictionTimerParam).GetValueInt();
            
            BananaModeIndex = xmlNodeResult.Get(BananaModeIndexParam).GetValueInt();
            // Taken through ValueString instead of a typed getter, so the text is kept exactly as
            // the node holds it.
            UsedAtlasList = xmlNodeResult.Get(UsedAtlasListParam).ValueString;
            TotalObjectCount = xmlNodeResult.Get(TotalObjectCountParam).GetValueInt();
            SizeHogModeVariant = xmlNodeResult.Get(SizeHogModeVariantParam).GetValueInt();
            BubbleHogModeSpeed = xmlNodeResult.Get(BubbleHogModeSpeedParam).GetValueFloat();
            ActionHogModeWasteCount = xmlNodeResult.Get(ActionHogModeWasteCountParam).GetValueInt();
            ItemScale = xmlNodeResult.Get(ItemScaleParam).GetValueFloat();
            MirrorHogMode = (MirrorHogMode)xmlNodeResult.Get(MirrorHogModeParam).GetValueInt();

            DragHogMode = (DragHogMode)xmlNodeResult.Get(DragHogModeParam).GetValueInt();
            SnakeSpeed = xmlNodeResult.Get(SnakeSpeedParam).GetValueFloat();
            SnakeDensity = xmlNodeResult.Get(SnakeDensityParam).GetValueFloat();
		}

		/// <summary>
		/// Builds a new XML node describing this level: base fields first through WriteBase, then
		/// all 32 level keys in the same order Read uses.
		/// </summary>
		public XmlNodeResult Write()
		{
			// WriteBase receives the node by ref, so whatever it assigns or adds is what the Add
			// calls below extend. This order keeps the base fields ahead of the level keys.
			XmlNodeResult xmlNodeResult = default(XmlNodeResult);
			WriteBase(ref xmlNodeResult);
			xmlNodeResult.Add(EpisodeIndexParam, EpisodeIndex);
            xmlNodeResult.Add(SublevelIndexParam, SublevelIndex);
            xmlNodeResult.Add(ItemGroupCountParam, ItemGroupCount);

            // Enums are cast to int on the way out, the inverse of the casts in Read. A SetHogMode
            // with underlying value 3 is written as 3 and read back as (ParamVariant)3.
            xmlNodeResult.Add(SetHogModeParam, (int)SetHogMode);
            xmlNodeResult.Add(AlphaHogModeParam, (int)AlphaHogMode);
            xmlNodeResult.Add(RotationHogModeParam, (int)RotationHogMode);
            xmlNodeResult.Add(PositionHogModeParam, (int)PositionHogMode);
            xmlNodeResult.Add(RestrictionHogModeParam, (int)RestrictionHogMode);
            xmlNodeResult.Add(ActionHogModeParam, (int)ActionHogMode);
            xmlNodeResult.Add(BlockerHogModeParam, (int)BlockerHogMode);
            xmlNodeResult.Add(ShuffleHogModeParam, (int)ShuffleHogMode);
            xmlNodeResult.Add(BonusHogModeParam, (int)BonusHogMode);
            xmlNodeResult.Add(BubbleHogModeParam, (int)BubbleHogMode);
            xmlNodeResult.Add(SplitHogModeParam, (int)SplitHogMode);
            xmlNodeResult.Add(SizeHogModeParam, (int)SizeHogMode);
            xmlNodeResult.Add(ColorHogModeParam, (int)ColorHogMode);

            xmlNodeResult.Add(SameSizeRepeatParam, (int)SameSizeRepeat);
            xmlNodeResult.Add(SameColorRepeatParam, (int)SameColorRepeat);
            xmlNodeResult.Add(TotalRepeatParam, TotalRepeat);
            xmlNodeResult.Add(MatchTimeParam, MatchTime);
            xmlNodeResult.Add(RestrictionTimerParam, RestrictionTimer);
            
            xmlNodeResult.Add(BananaModeIndexParam, BananaModeIndex);
            // Written as a string, matching the ValueString access in Read.
            xmlNodeResult.Add(UsedAtlasListParam, UsedAtlasList);
            xmlNodeResult.Add(TotalObjectCountParam, TotalObjectCount);
            xmlNodeResult.Add(SizeHogModeVariantParam, SizeHogModeVariant);
            // The float Add overload carries BubbleHogModeSpeed, ItemScale, SnakeSpeed and
            // SnakeDensity, the only non-integer numbers among the level keys.
            xmlNodeResult.Add(BubbleHogModeSpeedParam, BubbleHogModeSpeed);
            xmlNodeResult.Add(ActionHogModeWasteCountParam, ActionHogModeWasteCount);
            xmlNodeResult.Add(ItemScaleParam, ItemScale);
            xmlNodeResult.Add(MirrorHogModeParam, (int)MirrorHogMode);

            xmlNodeResult.Add(DragHogModeParam, (int)DragHogMode);
            xmlNodeResult.Add(SnakeSpeedParam, SnakeSpeed);
            xmlNodeResult.Add(SnakeDensityParam, SnakeDensity);
			return xmlNodeResult;
		}
	}
}
