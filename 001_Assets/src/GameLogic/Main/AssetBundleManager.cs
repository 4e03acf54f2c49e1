/*
 * Loads Unity asset bundles from the streaming assets bundles folder and hands out assets from
 * them by type and, for localized bundles, by language. Loading runs as a sequence of AbmOperation
 * steps. Execute starts the first step, and each OnUpdate call advances the current one and starts
 * the next once it reports Finished, so the caller must keep calling OnUpdate until InProcess is
 * false. Init runs LoadAssets, which yields one load per bundle and stores each result after it
 * finishes. The Load and GetPath methods then find assets inside the stored bundles by file name,
 * while LoadFromFile reads bundle files as text through the resource loader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
	public class AssetBundleManager
	{
		private readonly ApplicationConfig ApplicationConfig;
		private readonly IResourceLoader StreamingAssetsResourceLoader;

		/// <summary>
		/// Values match ApplicationConfig's bundle parameters. The numbers are explicit and 4 is
		/// unused; LocalizationAddon1 to 4 are consecutive because ApplicationConfig computes addon
		/// types by adding to LocalizationAddon1.
		/// </summary>
		public enum AssetType
		{
			PuzzleBackgroundsOrig = 1,
			PuzzleBackgroundsSmall = 2,
			PuzzleTextures = 3,
			BackgroundsScene = 5,
			BackgroundsAssets = 6,
			Database = 7,
			Logo = 8,
			Music = 9,
			StoreItem = 10,
			LocalizationSequelDialog = 11,
			LocalizationBase = 12,
			LocalizationFlag = 13,
			LevelTable = 14,
			Atlas = 15,
			BlueBackground = 16,
			LocalizationAddon1 = 17,
			LocalizationAddon2 = 18,
			LocalizationAddon3 = 19,
			LocalizationAddon4 = 20
		}

		public AssetBundleManager(ApplicationConfig applicationConfig, IResourceLoader resourceLoader)
		{
			ApplicationConfig = applicationConfig;
			StreamingAssetsResourceLoader = resourceLoader;
			InProcess = false;
		}

		/// <summary>
		/// Bundles that LoadAssets loaded, by type. Only types added there work with the
		/// non-localized GetPath, Load and LoadIfExist; any other type throws KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<AssetType, AssetBundle> AssetBundleDictionary =
			new Dictionary<AssetType, AssetBundle>();

		/// <summary>
		/// Per type, bundles keyed by language id; LoadAssets fills this only for LocalizationFlag.
		/// </summary>
		private readonly Dictionary<AssetType, Dictionary<string, AssetBundle>> AssetBundleLocalizedDictionary =
			new Dictionary<AssetType, Dictionary<string, AssetBundle>>();

		/// <summary>
		/// The enumerator and its current operation exist only while InProcess is true; MoveNext
		/// clears both at the end.
		/// </summary>
		private IEnumerator<AbmOperation> OperationEnumerator;
		private AbmOperation CurrentOperation;


		public bool InProcess
		{
			get; private set;
		}

		public bool Inited
		{
			get;
			private set;
		}

		/// <summary>
		/// Does nothing when idle. A finished operation is replaced within the same call, so each
		/// step takes at least one update.
		/// </summary>
		public void OnUpdate()
		{
			if (InProcess)
			{
				CurrentOperation.OnUpdate();
				if (CurrentOperation.Finished())
				{
					MoveNext();
				}
			}
		}

		/// <summary>
		/// Only valid while InProcess; when idle, CurrentOperation is null and this throws
		/// NullReferenceException.
		/// </summary>
		public string GetProcessText()
		{
			return CurrentOperation.GetText();
		}

		/// <summary>
		/// Runs one sequence at a time, so starting another while one is running throws. The first
		/// operation starts immediately, before any OnUpdate.
		/// </summary>
		public void Execute(IEnumerable<AbmOperation> operationList)
		{
			if (InProcess)
			{
				throw new Exception("InProcess");
			}

			OperationEnumerator = operationList.GetEnumerator();
			InProcess = true;

			MoveNext();
		}

		/// <summary>
		/// Resuming the enumerator also runs the iterator code that follows the previous yield,
		/// which is where LoadAssets stores each finished bundle. A null operation ends the
		/// sequence just as running out of operations does, and either way Inited becomes true.
		/// </summary>
		private void MoveNext()
		{
			if (OperationEnumerator.MoveNext() && OperationEnumerator.Current != null)
			{
				CurrentOperation = OperationEnumerator.Current;
				CurrentOperation.OnStart();
			}
			else
			{
				InProcess = false;
				OperationEnumerator = null;
				CurrentOperation = null;
				Inited = true;
			}
		}

		/// <summary>
		/// Runs LoadAssets; the caller then drives it with OnUpdate, and the Load methods are
		/// usable once Inited is true. Because LoadAssets adds to the dictionaries, running it a
		/// second time on the same instance throws on the duplicate keys.
		/// </summary>
		public void Init()
		{
			Execute(LoadAssets());
		}

		/// <summary>
		/// Builds an absolute file path: a bundle named atlas gives streamingAssetsPath followed by
		/// /bundles/atlas.
		/// </summary>
		private string AssetBundlesPath(string file)
		{
			return string.Format("{0}/{1}{2}", Application.streamingAssetsPath, "bundles/", file);
		}

		/// <summary>
		/// Lazy iterator: nothing here runs until Execute calls MoveNext. The code after each yield
		/// runs only after that operation reports Finished, so GetResult reads a completed request.
		/// Flag bundles load first, one per used language, then the fixed list of non-localized
		/// bundles.
		/// </summary>
		private IEnumerable<AbmOperation> LoadAssets()
		{
			AssetBundleLocalizedDictionary.Add(AssetType.LocalizationFlag, new Dictionary<string, AssetBundle>());
			foreach (KeyValuePair<string, string> pair in ApplicationConfig.AssetParamLanguage[AssetType.LocalizationFlag])
			{
				string languageId = pair.Key;
				string bundleName = pair.Value;

				LoadAsyncFromFileAbmOperation abmOperation = new LoadAsyncFromFileAbmOperation(AssetBundlesPath(bundleName));
				yield return abmOperation;
				AssetBundleLocalizedDictionary[AssetType.LocalizationFlag].Add(languageId, abmOperation.GetResult());
			}

			{
				LoadAsyncFromFileAbmOperation abmOperation = new LoadAsyncFromFileAbmOperation(AssetBundlesPath(ApplicationConfig.AssetParam[AssetType.Atlas]));
				yield return abmOperation;
				AssetBundleDictionary.Add(AssetType.Atlas, abmOperation.GetResult());
			}

			{
				LoadAsyncFromFileAbmOperation abmOperation = new LoadAsyncFromFileAbmOperation(AssetBundlesPath(ApplicationConfig.AssetParam[AssetType.BlueBackground]));
				yield return abmOperation;
				AssetBundleDictionary.Add(AssetType.BlueBackground, abmOperation.GetResult());
			}

			{
				LoadAsyncFromFileAbmOperation abmOperation = new LoadAsyncFromFileAbmOperation(AssetBundlesPath(ApplicationConfig.AssetParam[AssetType.StoreItem]));
				yield return abmOperation;
				AssetBundleDictionary.Add(AssetType.StoreItem, abmOperation.GetResult());
			}

			{
				LoadAsyncFromFileAbmOperation abmOperation = new LoadAsyncFromFileAbmOperation(AssetBundlesPath(ApplicationConfig.AssetParam[AssetType.PuzzleTextures]));
				yield return abmOperation;
				AssetBundleDictionary.Add(AssetType.PuzzleTextures, abmOperation.GetResult());
			}

			{
				LoadAsyncFromFileAbmOperation abmOperation = new LoadAsyncFromFileAbmOperation(AssetBundlesPath(ApplicationConfig.AssetParam[AssetType.PuzzleBackgroundsSmall]));
				yield return abmOperation;
				AssetBundleDictionary.Add(AssetType.PuzzleBackgroundsSmall, abmOperation.GetResult());
			}

			{
				LoadAsyncFromFileAbmOperation abmOperation = new LoadAsyncFromFileAbmOperation(AssetBundlesPath(ApplicationConfig.AssetParam[AssetType.PuzzleBackgroundsOrig]));
				yield return abmOperation;
				AssetBundleDictionary.Add(AssetType.PuzzleBackgroundsOrig, abmOperation.GetResult());
			}

			{
				LoadAsyncFromFileAbmOperation abmOperation = new LoadAsyncFromFileAbmOperation(AssetBundlesPath(ApplicationConfig.AssetParam[AssetType.Logo]));
				yield return abmOperation;
				AssetBundleDictionary.Add(AssetType.Logo, abmOperation.GetResult());
			}

			{
				LoadAsyncFromFileAbmOperation abmOperation = new LoadAsyncFromFileAbmOperation(AssetBundlesPath(ApplicationConfig.AssetParam[AssetType.Music]));
				yield return abmOperation;
				AssetBundleDictionary.Add(AssetType.Music, abmOperation.GetResult());
			}

			{
				LoadAsyncFromFileAbmOperation abmOperation = new LoadAsyncFromFileAbmOperation(AssetBundlesPath(ApplicationConfig.AssetParam[AssetType.BackgroundsAssets]));
				yield return abmOperation;
				AssetBundleDictionary.Add(AssetType.BackgroundsAssets, abmOperation.GetResult());
			}

			{
				LoadAsyncFromFileAbmOperation abmOperation = new LoadAsyncFromFileAbmOperation(AssetBundlesPath(ApplicationConfig.AssetParam[AssetType.BackgroundsScene]));
				yield return abmOperation;
				AssetBundleDictionary.Add(AssetType.BackgroundsScene, abmOperation.GetResult());
			}

			{
				LoadAsyncFromFileAbmOperation abmOperation = new LoadAsyncFromFileAbmOperation(AssetBundlesPath(ApplicationConfig.AssetParam[AssetType.Database]));
				yield return abmOperation;
				AssetBundleDictionary.Add(AssetType.Database, abmOperation.GetResult());
			}
		}

		/// <summary>
		/// Returns the first asset name whose file-name part equals fileName, compared both with
		/// and without its extension, so either a name with an extension or a bare name can match.
		/// </summary>
		public Maybe<string> GetPath(AssetType type, string fileName)
		{
			string nameInBundle = AssetBundleDictionary[type].GetAllAssetNames().FirstOrDefault(fullName => Utils.FilePathHelper.GetFileName(fullName) == fileName || Utils.FilePathHelper.RemoveExtension(Utils.FilePathHelper.GetFileName(fullName)) == fileName);
			if (nameInBundle == null)
			{
				return Maybe<string>.Nothing();
			}
			return new Maybe<string>(nameInBundle);
		}

		public Maybe<string> GetPath(AssetType type, string languageId, string fileName)
		{
			string nameInBundle = AssetBundleLocalizedDictionary[type][languageId].GetAllAssetNames().FirstOrDefault(fullName => Utils.FilePathHelper.GetFileName(fullName) == fileName || Utils.FilePathHelper.RemoveExtension(Utils.FilePathHelper.GetFileName(fullName)) == fileName);
			if (nameInBundle == null)
			{
				return Maybe<string>.Nothing();
			}
			return new Maybe<string>(nameInBundle);
		}

		/// <summary>
		/// Lower-cases the name because Unity reports bundle asset names in lower case. On a miss
		/// it logs every name in the bundle before throwing.
		/// </summary>
		public T Load<T> (AssetType type, string fileName) where T : UnityEngine.Object
		{
			fileName = fileName.ToLowerInvariant();
			Maybe<T> value = LoadIfExist<T>(type, fileName);
			if (value.IsNothing)
			{
				foreach (string nameInBundle in AssetBundleDictionary[type].GetAllAssetNames())
				{
					Debug.Log(nameInBundle);
				}
				throw new Exception(string.Format("There is no {0} in {1} with name '{2}'", typeof(T).Name, type, fileName));
			}
			return value.Value;
		}

		public T Load<T>(AssetType type, string languageId, string fileName) where T : UnityEngine.Object
		{
			fileName = fileName.ToLowerInvariant();
			Maybe<T> value = LoadIfExist<T>(type, languageId, fileName);
			if (value.IsNothing)
			{
				foreach (string nameInBundle in AssetBundleLocalizedDictionary[type][languageId].GetAllAssetNames())
				{
					Debug.Log(nameInBundle);
				}
				throw new Exception(string.Format("There is no {0} in {1} with name '{2}'", typeof(T).Name, type, fileName));
			}
			return value.Value;
		}

		public Maybe<T> LoadIfExist<T>(AssetType type, string fileName) where T : UnityEngine.Object
		{
			Maybe<string> path = GetPath(type, fileName);
			if (path.IsNothing)
			{
				return Maybe<T>.Nothing();
			}
			else
			{
				return new Maybe<T>(AssetBundleDictionary[type].LoadAsset<T>(path.Value));
			}
		}

		/// <summary>
		/// Unlike the non-localized overload, this throws with the type, language and path when the
		/// name exists but LoadAsset returns null, for example when T does not match the asset.
		/// </summary>
		public Maybe<T> LoadIfExist<T>(AssetType type, string languageId, string fileName) where T : UnityEngine.Object
		{
			Maybe<string> path = GetPath(type, languageId, fileName);
			if (path.IsNothing)
			{
				return Maybe<T>.Nothing();
			}
			else
			{
				T asset = AssetBundleLocalizedDictionary[type][languageId].LoadAsset<T>(path.Value);
				if (asset == null)
				{
					throw new Exception(string.Format("{0} {1} {2}", type, languageId, path.Value));
				}
				return new Maybe<T>(asset);
			}
		}

		private string GetFileNameLocalized(AssetType type, string languageId)
		{
			return ApplicationConfig.AssetParamLanguage[type][languageId];
		}

		private string GetFileName(AssetType type)
		{
			return ApplicationConfig.AssetParam[type];
		}

		/// <summary>
		/// Reads the localized bundle file as text through the resource loader, using a path
		/// relative to that loader rather than the absolute AssetBundlesPath. The type and language
		/// must exist in AssetParamLanguage.
		/// </summary>
		public string LoadFromFile(AssetType type, string languageId)
		{
			return StreamingAssetsResourceLoader.ReadAllText("bundles/" + GetFileNameLocalized(type, languageId));
		}

		/// <summary>
		/// Does the same for a non-localized type, using GetBundleFilePath to build the same
		/// bundles/ relative path.
		/// </summary>
		public string LoadFromFile(AssetType type)
		{
			return StreamingAssetsResourceLoader.ReadAllText(GetBundleFilePath(GetFileName(type)));
		}

		public string GetBundleFilePath(string fileName)
		{
			return "bundles/" + fileName;
		}
	}
}
