/*
 * Defines the step contract that AssetBundleManager drives: OnStart runs once, OnUpdate runs each
 * frame until Finished returns true, and GetText describes the step. LoadAsyncFromFileAbmOperation
 * starts an asynchronous Unity asset bundle load from a file path and exposes the loaded bundle as
 * its result.
 */
using UnityEngine;

namespace GameLogic
{
	public abstract class AbmOperation
	{
		public abstract void OnStart();
		public abstract void OnUpdate();
		public abstract bool Finished();
		public abstract string GetText();
	}
	
	public abstract class ResultAbmOperation<T> : AbmOperation
	{
		public abstract T GetResult();
	}

	public class LoadAsyncFromFileAbmOperation : ResultAbmOperation<AssetBundle>
	{
		private readonly string FilePath;
		private AssetBundleCreateRequest Request;

		public LoadAsyncFromFileAbmOperation(string filePath)
		{
			FilePath = filePath;
		}

		public override AssetBundle GetResult()
		{
			return Request.assetBundle;
		}

		public override void OnStart()
		{
			Request = AssetBundle.LoadFromFileAsync(FilePath);
		}

		public override void OnUpdate()
		{

		}

		public override bool Finished()
		{
			return Request.isDone;
		}

		public override string GetText()
		{
			return "Loading: "+ FilePath;
		}
	}


}
