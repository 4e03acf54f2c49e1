/*
 * First state at startup. It initializes the asset bundle manager and applies the screen
 * resolution and landscape orientation. It then moves to the auth state when the platform
 * controller is a VkPlatformController, and to the splash screen otherwise. This state plays no
 * music.
 */
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class InitState : State
    {
        public InitState(StateMachineData stateMachineData, IStateMachine stateMachine) : base(stateMachineData, stateMachine)
        {
        }

        public override void OnEnter(AnimationTriggerType closeButtonAnimation, AnimationTriggerType leftArrowButtonAnimation, AnimationTriggerType rightArrowButtonAnimation)
        {
	        // Asset bundles are initialized before the state switch below enters the next state.
	        StateMachineData.AssetBundleManager.Init();
	        
            RenderHelper.RefreshResolution(Screen.fullScreen);
            OrientationHelper.SetScreenOrientationToLandscape();

            if (StateMachineData.PlatformController is VkPlatformController)
            {
            	StateMachine.SetAuthState();
            }
            else
            {
                StateMachine.SetSplashScreenState();
            }
            
            // The application identifier is logged after the next state has been requested.
            Debug.Log(Application.identifier);
        }

        public override MusicType GetMusicType()
        {
            return MusicType.None;
        }
    }
}
