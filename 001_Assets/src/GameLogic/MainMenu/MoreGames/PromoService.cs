using System;
using System.Linq;
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
	public class PromoService
	{
		/// <summary>
		/// Stays null until Create is called, so readers must check for null.
		/// </summary>
		public static PromoService Instance { get; private set; }

		public readonly PromoGameDefinition[] GameDefinitions;

		private PromoService(PromoGameDefinition[] gameDefinitions)
		{
			GameDefinitions = gameDefinitions;
		}

		public bool IsReady
		{
			get { return GameDefinitions.Length > 0; }
		}

		public static void Create(ApplicationConfig applicationConfig)
		{
			// Without promo info the array stays empty and IsReady is false.
			var gameDefinitions = new PromoGameDefinition[0];
			if (applicationConfig.ExistPromoInfo)
			{
				var resourceLoader = new SystemResourceLoader(Application.streamingAssetsPath + "/");
				// For example, portal "A" and language "en" give "promo/A_en.txt" under the
				// streaming assets path.
				var path = string.Format("promo/{0}_{1}.txt", applicationConfig.PromoPortal, applicationConfig.PromoLang);
				// Each non-empty line is "name link", split on single spaces. The current game's
				// own entry is dropped, and each texture loads from "Promo/<name>".
				gameDefinitions = resourceLoader.ReadAllText(path)
					.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
					.Select(line => line.Split(' '))
					.Where(game => game[0] != applicationConfig.PromoGameName)
					.Select(game => new PromoGameDefinition(RenderHelper.LoadTexture("Promo/" + game[0]), game[1]))
					.ToArray();
			}
			Instance = new PromoService(gameDefinitions);
		}
	}
}
