/*
 * Static helpers for the Unity layer: finding scene objects and children by name, loading and
 * instantiating assets, colour and vector arithmetic, interpolation, choosing a screen resolution,
 * and shrinking text to fit a box. Most lookups come in two forms, one that throws or logs on
 * failure and one that returns Maybe or null. RefreshResolution calls GetFullScreenResolution or
 * GetNotFullScreenResolution, which filter Screen.resolutions with LessOrEqual and GoodResolution.
 * It then passes the chosen size to both Screen.SetResolution and LinearSpaceHelper.Init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace GameLogic
{
    public static class RenderHelper
    {
        /// <summary>
        /// Animation speeds for callers; SplashScreenState passes WindowShowSpeed to
        /// MoveableBool.SetSpeed.
        /// </summary>
        public const float WindowShowSpeed = 3f;
        public const float PanelMoveSpeed = 1f;

        /// <summary>
        /// Searches the whole scene by name and throws instead of returning null, so a missing
        /// object fails at the lookup rather than at first use.
        /// </summary>
        public static GameObject Find(string name)
        {
            var go = GameObject.Find(name);
            if (go == null)
            {
                throw new Exception(string.Format("Can not find GameObject '{0}'", name));
            }

            return go;
        }

        /// <summary>
        /// Throwing variant of GetChildMaybe; the message names both the child and the parent.
        /// </summary>
        public static GameObject GetChild(this GameObject go, string name)
        {
            Maybe<GameObject> goMaybe = go.GetChildMaybe(name);

            if (goMaybe.IsNothing)
            {
                throw new Exception(string.Format("Can not find GameObject '{0}' into GameObject '{1}'", name, go.name));
            }

            return goMaybe.Value;
        }

        /// <summary>
        /// Transform.Find matches a direct child name or a slash-separated path below go, not the
        /// whole scene; a miss yields Nothing.
        /// </summary>
        public static Maybe<GameObject> GetChildMaybe(this GameObject go, string name)
        {
            Transform transform = go.transform.Find(name);

            return transform == null ? Maybe<GameObject>.Nothing() : transform.gameObject.ToJust();
        }

        public static void DestroyGameObject(GameObject go)
        {
            UnityEngine.Object.Destroy(go);
        }

        /// <summary>
        /// Destroys the GameObject of every element and then empties the list, so the list keeps no
        /// references to objects that Object.Destroy removes at the end of the frame.
        /// </summary>
        public static void DestroyAndClear<T>(this List<T> list)
            where T: GameObjectGui
        {
            foreach (var gui in list)
            {
                DestroyGameObject(gui.GameObject);
            }

            list.Clear();
        }

        public static Color WhiteColor(float alpha)
        {
            return new Color(1, 1, 1, alpha);
        }

        public static Color GreyColor(float color, float alpha)
        {
            return new Color(color, color, color, alpha);
        }

        /// <summary>
        /// Converts 0–255 channel values to Unity's 0–1 range; for example 255, 128, 0 gives about
        /// 1, 0.502, 0 with alpha 1.
        /// </summary>
        public static Color Color(int r, int g, int b, int a = 255)
        {
            return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        public static Color ReplaceAlpha(this Color color, float a)
        {
            return new Color(color.r, color.g, color.b, a);
        }

        public static GameObject CreateEmptyGameObject(string name)
        {
            return new GameObject(name);
        }

        /// <summary>
        /// Loads the prefab from the given asset bundle and clones it; on any failure the prefab
        /// name and the exception are logged, and the original exception is rethrown with its stack
        /// trace intact.
        /// </summary>
        public static GameObject CreateGameObject(
            AssetBundleManager assetBundleManager,
            AssetBundleManager.AssetType assetType,
            string prefab)
        {
            try
            {
                return GameObject.Instantiate(
                    assetBundleManager.Load<GameObject>(assetType, prefab));
            }
            catch (Exception e)
            {
                Debug.LogError("Try to instantiate prefab: " + prefab);
                Debug.LogError(e);
                throw;
            }
        }

        /// <summary>
        /// Loads from Resources instead of a bundle; a missing prefab reaches Instantiate as null,
        /// and that failure takes the same log-and-rethrow path.
        /// </summary>
        public static GameObject CreateGameObject(string prefab)
        {
            try
            {
                return GameObject.Instantiate(
                    LoadGameObject(prefab));
            }
            catch (Exception e)
            {
                Debug.LogError("Try to instantiate prefab: " + prefab);
                Debug.LogError(e);
                throw;
            }
        }

        /// <summary>
        /// Logs but does not throw when the asset is missing, so the caller receives null.
        /// </summary>
        public static GameObject LoadGameObject(string name)
        {
            var go = Resources.Load<GameObject>(name);

            if (go == null)
            {
                Debug.LogError(string.Format("Unable to load gameObject '{0}'", name));
            }

            return go;
        }

        public static Vector3 FloatToScale(this float value)
        {
            return new Vector3(value, value, value);
        }

        /// <summary>
        /// Component-wise product, not a dot or cross product: (2, 3, 4) times (0.5, 1, 2) gives
        /// (1, 3, 8).
        /// </summary>
        public static Vector3 Mult(this Vector3 vector1, Vector3 vector2)
        {
            return new Vector3(vector1.x * vector2.x, vector1.y * vector2.y, vector1.z * vector2.z);
        }

        /// <summary>
        /// Blends each component separately with Helper.Interpolate, using the same progress value
        /// for every component.
        /// </summary>
        public static Vector2 Interpolate(float progress, Vector2 position1, Vector2 position2)
        {
            return new Vector2(
                Helper.Interpolate(progress, position1.x, position2.x),
                Helper.Interpolate(progress, position1.y, position2.y));
        }

        public static Vector3 Interpolate(float progress, Vector3 position1, Vector3 position2)
        {
            return new Vector3(
                Helper.Interpolate(progress, position1.x, position2.x),
                Helper.Interpolate(progress, position1.y, position2.y),
                Helper.Interpolate(progress, position1.z, position2.z));
        }

        public static Color Interpolate(float progress, Color color1, Color color2)
        {
            return new Color(
                Helper.Interpolate(progress, color1.r, color2.r),
                Helper.Interpolate(progress, color1.g, color2.g),
                Helper.Interpolate(progress, color1.b, color2.b),
                Helper.Interpolate(progress, color1.a, color2.a));
        }

        /// <summary>
        /// Evaluates a sequence of Vector3 animation points at the given time, passing the Vector3
        /// Interpolate overload as the blending function.
        /// </summary>
        public static Vector3 Calc(this IEnumerable<AnimationPoint<Vector3>> point, float time)
        {
            return point.Calc(time, Interpolate);
        }

        /// <summary>
        /// Like the other Load helpers here, logs and returns null when Resources has no asset of
        /// that type under the name.
        /// </summary>
        public static Font LoadFont(string name)
        {
            var font = Resources.Load<Font>(name);

            if (font == null)
            {
                Debug.LogError(string.Format("Unable to load Font {0}", Helper.Envelope(name)));
            }

            return font;
        }

        public static Texture2D LoadTexture(string name)
        {
            var texture = Resources.Load<Texture2D>(name);

            if (texture == null)
            {
                Debug.LogError(string.Format("Unable to load Texture2D {0}", Helper.Envelope(name)));
            }

            return texture;
        }

        public static Sprite LoadSprite(string name)
        {
            var sprite = Resources.Load<Sprite>(name);

            if (sprite == null)
            {
                Debug.LogError(string.Format("Unable to load sprite {0}", Helper.Envelope(name)));
            }

            return sprite;
        }

        public static Material LoadMaterial(string name)
        {
            var material = Resources.Load<Material>(name);

            if (material == null)
            {
                Debug.LogError(string.Format("Unable to load material '{0}'", name));
            }

            return material;
        }

        /// <summary>
        /// A large sibling index moves the object after its siblings, and UI draws later siblings
        /// over earlier ones.
        /// </summary>
        public static void DrawOnTop(this GameObject gameObject)
        {
            gameObject.transform.SetSiblingIndex(10000);
        }

        public static AudioClip LoadAudioClip(string name)
        {
            var audioClip = Resources.Load<AudioClip>(name);

            if (audioClip == null)
            {
                Debug.LogError(string.Format("Unable to load audioClip '{0}'", name));
            }

            return audioClip;
        }

        /// <summary>
        /// Throws with the component and object names when GetComponent finds nothing, rather than
        /// passing null on.
        /// </summary>
        public static T GetComponentReliable<T>(this GameObject gameObject)
        {
            var t = gameObject.GetComponent<T>();
            if (t == null)
            {
                throw new Exception(string.Format("There is no component '{0}' on gameObject '{1}'", typeof(T).Name, gameObject.name));
            }

            return t;
        }

        /// <summary>
        /// Does nothing on mobile platforms. Otherwise it picks the largest acceptable display
        /// mode, or three quarters of it for windowed mode, and applies that size to both the
        /// screen and LinearSpaceHelper so the two agree. If no mode qualifies, it writes only a
        /// log line and leaves the current resolution as it is.
        /// </summary>
        public static void RefreshResolution(bool fullScreen)
        {
            if (PlatformHelper.IsMobile())
            {
                return;
            }

            Maybe<Resolution> resolutionMaybe = !fullScreen
                ? GetNotFullScreenResolution()
                : GetFullScreenResolution();

            if (resolutionMaybe.IsJust)
            {
                Debug.Log(string.Format("SET RESOLUTION: resolution {0}x{1}  (fullscreen = {2})", resolutionMaybe.Value.width, resolutionMaybe.Value.height, fullScreen));
                Screen.SetResolution(resolutionMaybe.Value.width, resolutionMaybe.Value.height, fullScreen);
                LinearSpaceHelper.Init(resolutionMaybe.Value.width, resolutionMaybe.Value.height);
            }
            else
            {
                Debug.Log("SET RESOLUTION: Apropriate resolution not found");
            }
        }

        /// <summary>
        /// Accepted aspect range, inclusive at both ends: from 4:3 (about 1.333) to 16:9 (about
        /// 1.778).
        /// </summary>
        private readonly static RationalNumber MinAspectRatio = new RationalNumber(4, 3);
        private readonly static RationalNumber MaxAspectRatio = new RationalNumber(16, 9);

        /// <summary>
        /// A candidate mode must fit within the display's native size in both dimensions and must
        /// pass GoodResolution; the one with the largest pixel area wins. On a 1920x1080 display,
        /// 1920x1080 qualifies, 2560x1440 is too large, and 1280x1024 (5:4) falls below 4:3.
        /// </summary>
        private static Maybe<Resolution> GetFullScreenResolution()
        {
            var maxResolution = new Resolution();
            maxResolution.width = Display.main.systemWidth;
            maxResolution.height = Display.main.systemHeight;

            List<Resolution> appropriateResolutionList = Screen.resolutions
                .Where(LessOrEqual(maxResolution))
                .Where(GoodResolution)
                .ToList();

            if (appropriateResolutionList.Any())
            {
                return appropriateResolutionList
                    .MaximizeCustom(r => r.width * r.height, CompareHelper.CompareInt)
                    .ToJust();
            }

            return Maybe<Resolution>.Nothing();
        }

        /// <summary>
        /// Scales the full-screen choice by 0.75 and truncates, so 1920x1080 becomes 1440x810; the
        /// result need not appear in Screen.resolutions.
        /// </summary>
        private static Maybe<Resolution> GetNotFullScreenResolution()
        {
            var resolutionMaybe = GetFullScreenResolution();

            if (resolutionMaybe.IsNothing)
            {
                return resolutionMaybe;
            }

            return (new Resolution
            {
                width = (int)(0.75 * resolutionMaybe.Value.width), 
                height = (int)(0.75 * resolutionMaybe.Value.height)
            }).ToJust();
        }

        private static Func<Resolution, bool> LessOrEqual(Resolution resolution)
        {
            return res => res.width <= resolution.width && res.height <= resolution.height;
        }

        /// <summary>
        /// Compares aspect ratios as exact integer fractions instead of floats. For 2560x1080
        /// against 16:9, RationalNumber compares 2560*9=23040 with 16*1080=17280, so the mode is
        /// wider than 16:9 and is rejected.
        /// </summary>
        private static bool GoodResolution(Resolution resolution)
        {
            var aspectRatio = new RationalNumber(resolution.width, resolution.height);
            return CompareHelper.GreaterOrEqual(aspectRatio, MinAspectRatio) && CompareHelper.LessOrEqual(aspectRatio, MaxAspectRatio);
        }

        /// <summary>
        /// Sets w to 1 so the result acts as a point and picks up translation when multiplied by a
        /// 4x4 matrix.
        /// </summary>
        public static Vector4 ToVector4(this Vector3 vector)
        {
            return new Vector4(vector.x, vector.y, vector.z, 1);
        }

        /// <summary>
        /// Finds the largest font size, counting down from startSize, at which the text's preferred
        /// height fits the box's original height, setting the text again at each step. During the
        /// search the box is given twice that height, and its original size is restored at the end.
        /// The font is left at the first size that fits.
        /// </summary>
        public static void SetTextFit(this TextGui textGui, string text, int startSize)
        {
            var size = textGui.GetVirtualSize();
            var height = size.Y;
            textGui.SetSize(new XVectorDelta2<VirtualScreenSpace>(size.X, height * 2));
            foreach (var fontSize in TraversePossibleFontSize(startSize))
            {
                textGui.SetFontSize(fontSize);
                textGui.SetText(text);
                var preferredHeight = textGui.GetPreferredHeight();
                
                if (preferredHeight <= height)
                {
                    break;
                }
            }
            textGui.SetSize(size);
        }

        /// <summary>
        /// Yields startSize, then each step of 5 below it while the value stays at least 10; asking
        /// for another value after that throws. With startSize 40 it yields 40, 35, …, 10, so text
        /// that does not fit at 10 ends in an exception. A startSize below 10 is still tried once.
        /// </summary>
        private static IEnumerable<int> TraversePossibleFontSize(int startSize)
        {
            while (true)
            {
                yield return startSize;
                startSize -= 5;

                if (startSize < 10)
                {
                    throw new Exception("TraversePossibleFontSize()");
                }
            }
        }
    }
}
