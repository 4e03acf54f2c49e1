/*
 * Base class for the game's states. It holds the shared StateMachineData and the owning state
 * machine and exposes the services in that data through read-only properties. Its virtual hooks
 * for scene choice, updates, input, GUI, entering and exiting, localization and music have empty
 * or fixed defaults for subclasses to override.
 */
using DataBaseLib;

namespace GameLogic
{
    public class State: ILocalizer
    {
        protected readonly StateMachineData StateMachineData;
        protected readonly IStateMachine StateMachine;

        public readonly string Name;

        protected State(
            StateMachineData stateMachineData,
            IStateMachine stateMachine)
        {
            StateMachineData = stateMachineData;
            StateMachine = stateMachine;

            // GetType returns the runtime type even in the base constructor, so a
            // SplashScreenState is named "SplashScreenState".
            Name = GetType().Name;
        }

        /// <summary>
        /// Each of these accessors reads through to StateMachineData, so states built from the same
        /// data share the same service instances.
        /// </summary>
        public LogMessager LogMessager
        {
            get
            {
                return StateMachineData.LogMessager;
            }
        }

        public DataBase DataBase
        {
            get
            {
                return StateMachineData.DataBase;
            }
        }

        public CheatManager CheatManager
        {
            get
            {
                return StateMachineData.CheatManager;
            }
        }

        public ProfileManager ProfileManager
        {
            get
            {
                return StateMachineData.ProfileManager;
            }
        }

        /// <summary>
        /// Default scene name is null unless a subclass overrides it.
        /// </summary>
        public virtual string GetScene()
        {
            return null;
        }

        public virtual bool LoadSceneAsync()
        {
            return false;
        }

        /// <summary>
        /// Default scene name for asynchronous loading is "Loading".
        /// </summary>
        public virtual string GetSceneToAsyncLoad()
        {
            return "Loading";
        }

        public virtual void OnUpdate(float elapse)
        {
        }

        public virtual void OnMouseDown()
        {
        }

        public virtual void OnMouseUp()
        {
        }

        public virtual void OnGui()
        {
        }

        /// <summary>
        /// Returns false unless overridden.
        /// </summary>
        public virtual bool OnCheatGui()
        {
            return false;
        }

        public virtual void OnEnter(
            AnimationTriggerType closeButtonAnimation, 
            AnimationTriggerType leftArrowButtonAnimation, 
            AnimationTriggerType rightArrowButtonAnimation)
        {
        }

        public virtual void OnErrorWhileEnter()
        {
        }

        public virtual void OnApplicationQuit()
        {
        }

        /// <summary>
        /// Both localization helpers delegate to the DataBase held in StateMachineData.
        /// </summary>
        public string GetLocalizedText(LocalizedTextType type)
        {
            return DataBase.GetLocalizedText(type);
        }

        public string GetLocalizedNumber(int number)
        {
            return DataBase.GetLocalizedNumber(number);
        }

        public virtual void RefreshLocalization()
        {
        }

        public virtual BlackZtmlPanelGui GetBlackZtmlPanelGui()
        {
            return null;
        }

        public virtual void CloseButtonHideAnimation()
        {
        }

        public virtual void ArrowButtonHideAnimation()
        {
        }

        public virtual void OnExit(bool hideCloseButton, bool hideLeftArrowButton, bool hideRightArrowButton)
        {
        }

        /// <summary>
        /// Menu music unless overridden; SplashScreenState returns None.
        /// </summary>
        public virtual MusicType GetMusicType()
        {
            return MusicType.Menu;
        }
    }
}
