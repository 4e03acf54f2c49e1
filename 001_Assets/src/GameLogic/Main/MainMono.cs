/*
 * Unity entry component that drives one StateMachine held in a static field. The machine is
 * created lazily on first use, so a recreated component reuses the same machine. Start initialises
 * the machine only when StartGame is set and the machine is not yet inited; otherwise it just logs
 * the scene load. Frame updates, GUI drawing, destruction and quit are passed on to the machine.
 */
using System;
using DataBaseLib;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Utils;

namespace GameLogic
{
	public class MainMono : MonoBehaviour
	{
		private bool Interrupted = false;
		private bool ShowGui = true;

		public bool RescaleGui;
		public bool StartGame;
		public static StateMachine _stateMachine;

		public MainMono()
		{
		}

		private StateMachine StateMachine
		{
			get
			{
				if (_stateMachine == null)
					_stateMachine = new StateMachine();

				return _stateMachine;
			}
		}

		private void Start()
		{
			if (StartGame)
			{
				if (StateMachine.Inited)
				{
					StateMachine.StateMachineData.LogMessager.Log(LogMessageType.StateMachine, "Scene loaded");
				}
				else
				{
					StateMachine.InitState();
				}
			}
		}

		private void Update()
		{
			var elapse = Time.deltaTime;

			try
			{
				if (!Interrupted)
					StateMachine.OnUpdate(elapse);
			}
			catch (Exception ex)
			{
				// Logs the exception together with the current phase, then rethrows it so Unity
				// still reports it.
				StateMachine.StateMachineData.LogMessager.Error("Exception: ", ex, StateMachine.Phase);

				throw;
			}
		}

		void OnGUI()
		{
			if (Interrupted)
				return;

			if (!ShowGui)
				return;

			if (StateMachine != null && StateMachine.ErrorLog != null)
				GUILayout.Label(StateMachine.ErrorLog);

			StateMachine.OnGui();
		}

		void OnDestroy()
		{
			StateMachine.OnDestroy();
		}

		private void OnApplicationQuit()
		{
			StateMachine.OnApplicationQuit();
			StateMachine.StateMachineData.LogMessager.OnApplicationQuit();
		}

		private void OnApplicationPause(bool pause)
		{
		}
	}
}
