/*
 * Shows a sequence of full-screen splash images and then switches to the asset bundle loading
 * state. The images are loaded in the constructor, from Resources on Android and from
 * StreamingAssets elsewhere, before the first one is shown. An overlay image's canvas-group alpha
 * follows GarravioVisible. OnUpdate raises the overlay after SplashScreenShowTime or on a click,
 * and when GarravioVisible's IsOneVersion becomes true, NextSplashScreen shows the next image and
 * lowers the overlay again. After the last image, or at once if none was loaded, the state hands
 * over to the next one.
 */
using System;
using System.Collections.Generic;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class SplashScreenState: State
    {
        /// <summary>
        /// Number of StreamingAssets files probed, SplashScreen_1.jpg through SplashScreen_5.jpg.
        /// </summary>
        private const int MaxSplashScreenCount = 5;

        /// <summary>
        /// Seconds an image stays up before the overlay is raised; compared with Time in OnUpdate.
        /// </summary>
        private const int SplashScreenShowTime = 2;

        private readonly ImageGui SplashScreenGarravio;
        private readonly GameObject SplashScreenQuad;
        private readonly List<Texture2D> SplashScreenList = new List<Texture2D>();
        private readonly MoveableBool GarravioVisible = new MoveableBool(false);

        /// <summary>
        /// Starts at -1 so the first NextSplashScreen call moves to index 0.
        /// </summary>
        private int CurrentSplashScreen = -1;
        private float Time;

        public SplashScreenState(
            StateMachineData stateMachineData,
            IStateMachine stateMachine)
            : base(stateMachineData, stateMachine)
        {
            SplashScreenQuad = RenderHelper.Find("SplashScreenQuad");

            SplashScreenGarravio = new ImageGui(RenderHelper.Find("SplashScreenGarravio"));

            // The textures must be in the list before NextSplashScreen runs; with an empty list it
            // switches to the next state from inside the constructor.
            LoadAllSplashScreen();

            // The overlay is first sent towards true, then NextSplashScreen sends it back to false
            // once the first image is on screen.
            GarravioVisible.SetSpeed(RenderHelper.WindowShowSpeed);
            GarravioVisible.Set(true, MoveableProcessType.Process);

            NextSplashScreen();
        }

        private void LoadAllSplashScreen()
        {
            // Android reads two fixed textures from Resources; other platforms probe
            // StreamingAssets for numbered files.
            if (PlatformHelper.IsAndroid())
            {
                LoadAllSplashScreenFromResources();
                return;
            }

            LoadAllSplashScreenFromStreamingAssets();
        }

        private void LoadAllSplashScreenFromResources()
        {
            SplashScreenList.Add(
                RenderHelper.LoadTexture(
                    "AndroidStreamingAssets/SplashScreen_1"));

            SplashScreenList.Add(
                RenderHelper.LoadTexture(
                    "AndroidStreamingAssets/SplashScreen_2"));
        }

        private void LoadAllSplashScreenFromStreamingAssets()
        {
            // Missing files are skipped, so if only files 1 and 3 exist, two images are shown in
            // file order.
            foreach (int index in Helper.Traverse(MaxSplashScreenCount))
            {
                string name = SplashScreenName(index);

                if (StateMachineData.StreamingAssetsLoader.Exists(name))
                {
                    var texture = LoadTextureFromFile(
                        StateMachineData.StreamingAssetsLoader,
                        name);

                    SplashScreenList.Add(texture);
                }
            }
        }

        public static Texture2D LoadTextureFromFile(
            IResourceLoader resourceLoader, string path)
        {
            byte[] data = resourceLoader.ReadAllBytes(path);
            // The 1x1 texture is a placeholder; Texture2D.LoadImage resizes it to the decoded
            // image and replaces its pixels.
            var texture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
            texture.LoadImage(data);
            return texture;
        }

        public static Sprite LoadSpriteFromFile(
            IResourceLoader resourceLoader, string path)
        {
            var texture = LoadTextureFromFile(resourceLoader, path);
            // Uses the whole texture, a centred pivot and 100 pixels per world unit.
            return Sprite.Create(
                texture, 
                new Rect(0, 0, texture.width, texture.height), 
                new Vector2(0.5f, 0.5f), 
                100.0f);
        }

        private string SplashScreenName(int index)
        {
            // Converts the 0-based index to the 1-based file name, so index 0 gives
            // SplashScreen_1.jpg.
            return string.Format("SplashScreen_{0}.jpg", index + 1);
        }

        private void SetSplashScreen(Texture2D texture)
        {
            SplashScreenQuad
                .GetComponent<Renderer>()
                .material.SetTexture("_MainTex", texture);

            // The quad keeps the image's aspect ratio. When the screen is wider, both axes grow by
            // screenAspect/imageAspect, so a 4:3 image on a 16:9 screen gives a scale factor of
            // 1.333 and a quad of 1.778 by 1.333. On a narrower screen the quad stays imageAspect
            // by 1.
            float imageAspect = (float)texture.width / (float)texture.height;
            float screenAspect = (float)Screen.width / (float)Screen.height;

            float additionalScale = 1f;
            if (screenAspect > imageAspect)
            {
                additionalScale = screenAspect / imageAspect;
            }

            SplashScreenQuad.transform.localScale = 
                new Vector3(
                    additionalScale * imageAspect, 
                    additionalScale, 
                    1);
        }

        /// <summary>
        /// Advances the overlay and the timer each frame and copies the overlay value to its alpha
        /// before checking for transitions.
        /// </summary>
        public override void OnUpdate(float elapse)
        {
            GarravioVisible.OnUpdate(elapse);

            Time += elapse;

            SplashScreenGarravio.SetCanvasGroupAlpha(GarravioVisible.ValueFloat);

            if (GarravioVisible.IsOneVersion.BecomeTrue())
            {
                NextSplashScreen();
            }

            // A click counts only while the overlay flag is false. Once the time reaches the
            // limit, Set(true) is repeated every frame until NextSplashScreen resets Time.
            if ((!GarravioVisible.ValueBool && Input.GetMouseButtonDown(0)) ||
                (Time >= SplashScreenShowTime))
            {
                GarravioVisible.Set(true);
            }
        }

        private void NextSplashScreen()
        {
            // Past the last image it leaves the state; otherwise it resets the timer, shows the
            // image and lowers the overlay.
            ++CurrentSplashScreen;

            if (CurrentSplashScreen >= SplashScreenList.Count)
            {
                SetNextState();
            }
            else
            {
                Time = 0;
                SetSplashScreen(SplashScreenList[CurrentSplashScreen]);
                GarravioVisible.Set(false);
            }
        }

        private void SetNextState()
        {
            StateMachine.SetAssetBundleLoadingState();
        }

        /// <summary>
        /// No music plays during the splash screens.
        /// </summary>
        public override MusicType GetMusicType()
        {
            return MusicType.None;
        }
    }
}
