/*
 * Builds the item catalogue once at startup. It turns the atlas indices in GlobalSettings into
 * named atlases of sixteen templates each, numbers the sequel and const atlases, checks that every
 * atlas exists in the asset bundles, and loads tag groups from ItemCollectionTag.xml.
 * GetItemTemplateCollection then picks templates for one level from these lists and adds a
 * level-seeded shuffle of blocker templates and the chosen banana mode kit. Constructor order
 * matters, because FindItemTemplate searches CurrentSequelAtlasList and can only run once that
 * list exists.
 */
namespace GameLogic
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using DataBaseLib;
    using UnityEngine;
    using Utils;

    public class ItemDatabase
    {
        public readonly List<ItemTemplate> SplitCrossExcludeList;
        public readonly ItemTemplate StarItemTemplate;

        private readonly Dictionary<int, BananaModeKit> BananaModeKitList;
        private readonly List<AtlasCollection> ConstAtlasList;
        private readonly List<AtlasCollection> CurrentBlockerAtlasList;
        private readonly List<AtlasCollection> CurrentSequelAtlasList;
        private readonly GlobalSettings GlobalSettings;
        private readonly List<AtlasCollection> BlockerAtlasCollection;
        private readonly List<AtlasCollection> SequelAtlasList;

        public ItemDatabase(GlobalSettings globalSettings, AssetBundleManager assetBundleManager, IResourceLoader resourceLoader)
        {
            this.GlobalSettings = globalSettings;

            // The star template covers its whole texture, from (0,0) to (1,1).
            this.StarItemTemplate = new ItemTemplate("star", new Vector2(0, 0), new Vector2(1, 1));

            this.SequelAtlasList = this.GlobalSettings.SequelAtlasList.Select(i => "atlas_seq_" + Helper.Digit2(i)).Select(GenerateAtlasCollection).ToList();

            this.ConstAtlasList = this.GlobalSettings.ConstAtlasList.Select(i => "atlas_const_" + Helper.Digit2(i)).Select(GenerateAtlasCollection).ToList();

            this.BlockerAtlasCollection = this.GlobalSettings.BlockerAtlasList.Select(i => "atlas_blocker_" + Helper.Digit2(i)).Select(GenerateAtlasCollection).ToList();

            // Sequel atlases come first, then const atlases. Positions in this list are the
            // indices used by AtlasIndex and by HogStartSettings.UsedAtlasList.
            this.CurrentSequelAtlasList = this.SequelAtlasList.Concat(this.ConstAtlasList).ToList();
            this.CurrentBlockerAtlasList = this.BlockerAtlasCollection;

            // Each template's AtlasIndex is its atlas's position in the combined list. For
            // example, with three sequel atlases and two const atlases, the const ones get 3 and
            // 4.
            foreach (ObjectIndexPair<AtlasCollection> atlasPair in this.CurrentSequelAtlasList.TraverseWithIndex())
            {
                foreach (ItemTemplate itemTemplate in atlasPair.Object.ItemTemplateList)
                {
                    itemTemplate.AtlasIndex = atlasPair.Index;
                }
            }

            // Throws if any sequel, const or blocker atlas name has no asset bundle path, so a
            // missing atlas stops construction.
            foreach (AtlasCollection atlasCollection in this.CurrentSequelAtlasList.Concat(this.CurrentBlockerAtlasList))
            {
                Maybe<string> maybeAtlasPath = assetBundleManager.GetPath(AssetBundleManager.AssetType.Atlas, atlasCollection.AtlasName);
                if (maybeAtlasPath.IsNothing)
                {
                    throw new System.Exception(string.Format("There is no atlas '{0}' in asset bundle ", atlasCollection.AtlasName));
                }
            }

            var tagDict = new Dictionary<int, Tag>();
            XmlHelper.LoadFromXmlAdd(tagDict, resourceLoader.ReadAllText("ItemCollectionTag.xml"));

            // Kits are keyed by tag Id, and a duplicate Id makes ToDictionary throw. TotalCount is
            // the number of pairs in the tag, while the used list holds only the pairs that
            // resolved; the excluded list starts empty.
            this.BananaModeKitList = tagDict.Values.Where(tag => tag.Type == Tag.TagType.BananaMode)
                .ToDictionary(tag => tag.Id, tag => new BananaModeKit(tag.Name, tag.ItemPairList.Count, this.FindItemTemplate(tag.ItemPairList).ToList(), new List<ItemTemplate>()));

            // First throws if the XML has no tag of this type.
            this.SplitCrossExcludeList = this.FindItemTemplate(tagDict.Values.First(tag => tag.Type == Tag.TagType.SplitCroseExclude).ItemPairList).ToList();
        }

        public void ShowBananaModeItems()
        {
            foreach (KeyValuePair<int, BananaModeKit> pair in this.BananaModeKitList)
            {
                BananaModeKit kit = pair.Value;
                // Kits with no pairs are skipped, which also keeps UsedItemRate from dividing by
                // zero.
                if (kit.TotalCount > 0)
                {
                    Debug.Log(string.Format("{0}.  {1}/{2}      ({3}%)   {4}", pair.Key, pair.Value.UsedItemCount, pair.Value.TotalCount, pair.Value.UsedItemRate, pair.Value.Tag));
                }
            }
        }

        /// <summary>
        /// Lazily resolves each pair to a template by atlas name, searching only sequel and const
        /// atlases. Pairs naming a blocker or unknown atlas are dropped without error, while an
        /// ItemIndex outside 0..15 throws.
        /// </summary>
        private IEnumerable<ItemTemplate> FindItemTemplate(IEnumerable<Tag.ItemPair> itemPairList)
        {
            foreach (Tag.ItemPair itemPair in itemPairList)
            {
                AtlasCollection atlasCollection = this.CurrentSequelAtlasList.Find(a => a.AtlasName == itemPair.AtlasName);
                if (atlasCollection != null)
                {
                    yield return atlasCollection.ItemTemplateList[itemPair.ItemIndex];
                }
            }
        }

        private static AtlasCollection GenerateAtlasCollection(string atlasName)
        {
            var list = new List<ItemTemplate>();

            // Sixteen templates per atlas, with j in the outer loop and i in the inner loop, so a
            // template's list index is j * 4 + i. Tag.ItemPair.ItemIndex indexes into this list.
            foreach (int j in Helper.Traverse(4))
            {
                foreach (int i in Helper.Traverse(4))
                {
                    list.Add(new ItemTemplate(atlasName, j, i, 4, 4));
                }
            }

            return new AtlasCollection(atlasName, list);
        }

        private struct BananaModeKit
        {
            public readonly string Tag;
            public readonly int TotalCount;
            public readonly List<ItemTemplate> UsedItemTemplateList;
            public readonly List<ItemTemplate> ExcludedItemTemplateList;

            public BananaModeKit(string tag, int totalCount, List<ItemTemplate> usedItemTemplateList, List<ItemTemplate> excludedtemTemplateList)
            {
                this.Tag = tag;
                this.TotalCount = totalCount;
                this.UsedItemTemplateList = usedItemTemplateList;
                this.ExcludedItemTemplateList = excludedtemTemplateList;
            }

            public int UsedItemCount
            {
                get { return this.UsedItemTemplateList.Count; }
            }

            public int UsedItemRate
            {
                // Integer percentage rounded down; for example, 12 used of 16 gives 75. TotalCount
                // must not be zero.
                get { return 100 * this.UsedItemCount / this.TotalCount; }
            }
        }

        private class AtlasCollection
        {
            public readonly string AtlasName;
            public readonly List<ItemTemplate> ItemTemplateList;

            public AtlasCollection(string atlasName, List<ItemTemplate> itemTemplateList)
            {
                this.AtlasName = atlasName;
                this.ItemTemplateList = itemTemplateList;
            }
        }

        public ItemTemplateCollection GetItemTemplateCollection(HogStartSettings startSettings)
        {
            // Each index selects from CurrentSequelAtlasList. An index at or past the end gets the
            // explicit exception, and a repeated index adds that atlas's templates twice.
            List<AtlasCollection> usedAtlasCollection = startSettings.UsedAtlasList.Select(i =>
                {
                    if (this.CurrentSequelAtlasList.Count <= i)
                    {
                        throw new System.Exception(string.Format("Where is no atlas with index '{0}'", i));
                    }

                    return this.CurrentSequelAtlasList[i];
                }).ToList();

            var sequelItemTemplateList = new List<ItemTemplate>();
            var blockerItemTemplateList = new List<ItemTemplate>();

            foreach (AtlasCollection atlasCollection in usedAtlasCollection)
            {
                sequelItemTemplateList.AddRange(atlasCollection.ItemTemplateList);
            }

            // Blocker templates are not chosen per level; every blocker atlas contributes all of
            // its templates.
            foreach (AtlasCollection atlasCollection in this.CurrentBlockerAtlasList)
            {
                blockerItemTemplateList.AddRange(atlasCollection.ItemTemplateList);
            }

            // Seeding from the level's total hog sublevel gives the same blocker order each time
            // that level is built.
            blockerItemTemplateList.Shuffle(new System.Random(StartSettingsGeneratorHelper.GetTotalHogSublevel(startSettings.LevelIndex)));

            // The BananaModeKitList lookups throw KeyNotFoundException if BananaModeIndex is not a
            // loaded tag Id.
            return new ItemTemplateCollection(
                startSettings.LevelIndex,
                sequelItemTemplateList,
                blockerItemTemplateList,
                this.BananaModeKitList[startSettings.BananaModeIndex].UsedItemTemplateList,
                this.BananaModeKitList[startSettings.BananaModeIndex].ExcludedItemTemplateList,
                this.SplitCrossExcludeList,
                LoopedMode(startSettings));
        }

        /// <summary>
        /// True for every action mode except Cyclic and WithTail.
        /// </summary>
        private static bool LoopedMode(HogStartSettings startSettings)
        {
            return startSettings.ActionHogMode != ActionHogMode.Cyclic && startSettings.ActionHogMode != ActionHogMode.WithTail;
        }
    }
}
