/*
 * Reads a tag record from database XML: the id, the name, a type taken from the integer "tagType",
 * and one atlas name and item index pair for each "Item" child. Read replaces ItemPairList on each
 * call, and an integer outside the enum still casts without error.
 */
using System;
using System.Collections.Generic;
using DataBaseLib;

namespace GameLogic {
	public class Tag : DataBaseTable, IReader {
		public enum TagType {
			BananaMode = 1,
			SplitCroseExclude = 2,
		}

		public struct ItemPair {
			public string AtlasName;
			public int ItemIndex;
		}

		public string Name;
		public int Id;
		public TagType Type;
		public List<ItemPair> ItemPairList;

		public void Read(XmlNodeResult xmlNodeResult) {
			ItemPairList = new List<ItemPair>();
			Id = xmlNodeResult.Id;
			Name = xmlNodeResult.Name;
			Type = (TagType)xmlNodeResult.Get("tagType").GetValueInt();

			foreach (var item in xmlNodeResult.GetList("Item")) {
				string atlasName = item.Get("atlasName").ValueString;
				int itemIndex = item.Get("itemIndex").GetValueInt();
				ItemPairList.Add(new ItemPair() {AtlasName = atlasName, ItemIndex = itemIndex});
			}
		}
	}
}
