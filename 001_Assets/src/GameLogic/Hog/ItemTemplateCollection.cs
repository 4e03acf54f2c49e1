/*
 * Hands out item templates for a level from four streams: simple, split-cross, banana mode and
 * blocker. The simple and split-cross streams follow the looped flag; the banana mode and blocker
 * streams always wrap. Simple picks skip any template in either banana mode list. Each atlas index
 * first seen by GetSimpleItemTemplate is recorded and logged.
 */
namespace GameLogic
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;

	public class ItemTemplateCollection
	{
		public readonly Index2<LevelSet> LevelIndex;

		public readonly List<ItemTemplate> SimpleItemTemplateList;

		public readonly List<ItemTemplate> BlockerItemTemplateList;

		public readonly List<ItemTemplate> BananaModeUsedItemTemplateList;

		public readonly List<ItemTemplate> BananaModeExcludedItemTemplateList;

		public readonly List<ItemTemplate> SplitCrossExcludeItemTemplateList;

		public readonly LoopedStream<ItemTemplate> SimpleItemTemplateStream;

		public readonly LoopedStream<ItemTemplate> SplitCrossItemTemplateStream;

		public readonly LoopedStream<ItemTemplate> BananaModeUsedItemTemplateStream;

		public readonly LoopedStream<ItemTemplate> BlockerItemTemplateStream;

		private int BananaModeIndex;

		private HashSet<int> LastUsedAtlasIndex = new HashSet<int>();

		public ItemTemplateCollection(Index2<LevelSet> levelIndex,
			List<ItemTemplate> itemTemplateList,
			List<ItemTemplate> blockerTemplateList,
			List<ItemTemplate> bananaModeUsedList,
			List<ItemTemplate> bananaModeExcludedList,
			List<ItemTemplate> splitCrossExcludeList, bool looped)
		{
			this.LevelIndex = levelIndex;
			this.SimpleItemTemplateList = itemTemplateList;
			this.BlockerItemTemplateList = blockerTemplateList;
			this.BananaModeUsedItemTemplateList = bananaModeUsedList;
			this.BananaModeExcludedItemTemplateList = bananaModeExcludedList;
			this.SplitCrossExcludeItemTemplateList = splitCrossExcludeList;
			this.SimpleItemTemplateStream = new LoopedStream<ItemTemplate>(SimpleItemTemplateList, looped);
			// The split-cross list is filtered once, here, against the exclude list.
			this.SplitCrossItemTemplateStream = new LoopedStream<ItemTemplate>(SimpleItemTemplateList.Where(AllowedSplitCrossItemTemplate).ToList(), looped);
			this.BananaModeUsedItemTemplateStream = new LoopedStream<ItemTemplate>(BananaModeUsedItemTemplateList, true);
			this.BlockerItemTemplateStream = new LoopedStream<ItemTemplate>(BlockerItemTemplateList, true);
		}

		public bool SimpleIsEnded()
		{
			return SimpleItemTemplateStream.Ended;
		}

		public bool SplitCrossIsEnded()
		{
			return SplitCrossItemTemplateStream.Ended;
		}

		private bool AllowedSplitCrossItemTemplate(ItemTemplate itemTemplate)
		{
			return !SplitCrossExcludeItemTemplateList.Contains(itemTemplate);
		}

		public ItemTemplate GetSplitCrossItemTemplate()
		{
			return SplitCrossItemTemplateStream.Get();	
		}

		public ItemTemplate GetSimpleItemTemplate()
		{
			ItemTemplate itemTemplate = null;
			// Draws until a template is in neither banana mode list. If none remain, a non-looped
			// stream throws from Get, while a looped one keeps cycling.
			do
			{
				itemTemplate = SimpleItemTemplateStream.Get();
			} while (BananaModeUsedItemTemplateList.Contains(itemTemplate) || BananaModeExcludedItemTemplateList.Contains(itemTemplate));

			// The first new atlas also logs the episode and sublevel; after that, each new atlas
			// index is logged once.
			if (LastUsedAtlasIndex.Contains(itemTemplate.AtlasIndex) == false)
			{
				if (LastUsedAtlasIndex.Any() == false)
				{
					Debug.Log("LEVEL: " + string.Format("{0}.{1}", SetInfoHelper.GetEpisodeIndex(LevelIndex).Value, SetInfoHelper.GetSublevelIndex(LevelIndex).Value));
				}

				LastUsedAtlasIndex.Add(itemTemplate.AtlasIndex);
				Debug.Log("USED ATLAS INDEX: " + itemTemplate.AtlasIndex);
			}

			return itemTemplate;
		}

		public ItemTemplate GetBlockerItemTemplate()
		{
			return BlockerItemTemplateStream.Get();
		}

		public ItemTemplate GetBananaModeItemTemplate()
		{
			// Checked here because Get on an empty looped stream would fail on indexing instead.
			if (BananaModeUsedItemTemplateStream.Empty)
				throw new Exception("BananaModeUsedStream.Empty");
			return BananaModeUsedItemTemplateStream.Get();
		}
	}
}
