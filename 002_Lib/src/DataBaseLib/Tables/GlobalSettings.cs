/*
 * Loads game-wide settings from an XML node through Read: a seed integer, three lists of integer
 * ids collected from repeated child nodes, and a bubble scale. Read is the only member here that
 * fills the fields.
 */
namespace DataBaseLib
{
	using System.Collections.Generic;

	public class GlobalSettings : IReader
	{
        private const string LevelPermutationSeedParam = "LevelPermutationSeed";
        private const string SequelAtlasListParam = "SequelAtlasList";
        private const string ConstAtlasListParam = "ConstAtlasList";
        private const string BlockerAtlasListParam = "BlockerAtlasList";
        private const string BubbleScaleParam = "BubbleScale";

        public int LevelPermutationSeed;

        public float BubbleScale;

		public List<int> SequelAtlasList;

		public List<int> ConstAtlasList;

		public List<int> BlockerAtlasList;

		public void Read(XmlNodeResult xmlNodeResult)
		{
            LevelPermutationSeed = xmlNodeResult.Get(LevelPermutationSeedParam).GetValueInt();
            
            // Each list is created anew on every Read, so a second Read replaces the earlier ids
            // instead of appending to them. An empty GetList result leaves an empty list rather
            // than null.
            SequelAtlasList = new List<int>();
            foreach (XmlNodeResult item in xmlNodeResult.GetList(SequelAtlasListParam))
            {
                SequelAtlasList.Add(item.GetValueInt());
            }

            ConstAtlasList = new List<int>();
            foreach (XmlNodeResult item in xmlNodeResult.GetList(ConstAtlasListParam))
            {
                ConstAtlasList.Add(item.GetValueInt());
            }

            BlockerAtlasList = new List<int>();
            foreach (XmlNodeResult item in xmlNodeResult.GetList(BlockerAtlasListParam))
            {
                BlockerAtlasList.Add(item.GetValueInt());
            }

            // Only this key is checked with Has before Get. A settings node with no BubbleScale
            // child gives a scale of 1.0f.
            BubbleScale = xmlNodeResult.Has(BubbleScaleParam) ? xmlNodeResult.Get(BubbleScaleParam).GetValueFloat() : 1.0f;
		}
	}
}
