/*
 * Base for clickable GUI controls, plus the ColorVersion struct. The constructor picks up an
 * optional "Text" child and the Image component. Subclasses supply listener attachment, hover and
 * interactable state. Each click action is wrapped so that a sound plays and OnClickVirt runs
 * before the caller's action. The two-action overload chooses the positive or negative path from
 * Available at click time. ColorVersion tracks RGBA per channel, so image colour is written only
 * on change.
 */
namespace GameLogic
{
    using DataBaseLib;
    using System;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using Utils;

    public abstract class ClickableGui : GameObjectGui
    {
        /// <summary>
        /// Available is separate from interactable. An unavailable control still receives clicks,
        /// but the two-action SetClickAction routes them to the fail path. The single-action
        /// overload ignores this flag.
        /// </summary>
        public bool Available { get; private set; }

        public bool Selected { get; private set; }
        /// <summary>
        /// Stays null when there is no child named "Text". SetText and SetTextColor are therefore
        /// only usable on controls that have one.
        /// </summary>
        public readonly TextGui TextGui;
        /// <summary>
        /// SetImageColor and SetSprite require an Image component on the same GameObject.
        /// </summary>
        private readonly Image Image;
        private Func<bool> OnClickActionResult;

        private ColorVersion ImageColorVersion = new ColorVersion();

        protected ClickableGui(GameObject gameObject) : base(gameObject)
        {
            Available = true;
            var maybeTextTransform = RenderHelper.GetChildMaybe(this.GameObject, "Text");
            if (maybeTextTransform.IsJust)
            {
                this.TextGui = new TextGui(maybeTextTransform.Value);
            }

            this.Image = GameObject.GetComponent<Image>();
        }

        public virtual void OnUpdate(float elapse)
        {
        }
        
        public void SetText(string text)
        {
            this.TextGui.SetText(text);
        }

        /// <summary>
        /// Each click plays the sound, runs OnClickVirt and then the action, whatever Available is.
        /// With ButtonGui, every call adds another onClick listener, so calling this twice runs
        /// both actions.
        /// </summary>
        public virtual void SetClickAction(UnityAction action, SoundType positiveSoundType = SoundType.None)
        {
            this.AddListener(delegate { this.OnClick(positiveSoundType); action(); });
        }

        public void SetClickAction(UnityAction actionOk, UnityAction actionFail, SoundType positiveSoundType, SoundType negativeSoundType)
        {
            this.AddListener(
                delegate
                {
                    // Available is read when the click happens, not when the action is registered.
                    if (this.Available)
                    {
                        this.OnClick(positiveSoundType);
                        actionOk();
                    }
                    else
                    {
                        this.OnClick(negativeSoundType);
                        // actionFail may be null, but actionOk is always invoked on the positive
                        // path and must be non-null.
                        if (actionFail != null)
                        {
                            actionFail();
                        }
                    }
                });
        }

        private void OnClick(SoundType soundType)
        {
            // SoundType.None skips the sound but still runs OnClickVirt, so animations fire for
            // silent clicks too.
            if (soundType != SoundType.None)
            {
                SoundManager.Instance.Play(soundType);
            }
            OnClickVirt();
        }

        protected virtual void OnClickVirt()
        {
        }

        public void SetImageColor(Color color)
        {
            ImageColorVersion.Set(color);
            // Image.color is assigned only when ColorVersion reports a change in some channel.
            if (ImageColorVersion.Changed)
            {
                Image.color = color;
            }
        }

        public void SetTextColor(Color color)
        {
            TextGui.SetColor(color);
        }

        public void SetSprite(string spriteName)
        {
            Image.sprite = RenderHelper.LoadSprite(spriteName);
        }

        public void SetSprite(Sprite sprite)
        {
            Image.sprite = sprite;
        }

        public void SetAvailable(bool available)
        {
            this.Available = available;
        }

        public virtual void SetSelected(bool selected)
        {
            this.Selected = selected;
        }

        protected abstract void AddListener(UnityAction action);

        public abstract void SetInteractable(bool interactable);

        public abstract bool GetInteractable();

        public abstract bool GetOver();
    }
}

namespace Utils
{
    using UnityEngine;

    /// <summary>
    /// Because this is a mutable struct, it must live in a non-readonly field, as in ClickableGui
    /// and ImageGui. Set then updates the stored copy; a copy taken elsewhere tracks its own state.
    /// </summary>
    public struct ColorVersion
    {
        public bool Changed { get; private set; }

        public Color CurrentValue
        {
            // Valid only after the first Set, which creates the channel trackers.
            get
            {
                return new Color(
                        this.RVersion.CurrentValue,
                        this.GVersion.CurrentValue,
                        this.BVersion.CurrentValue,
                        this.AVersion.CurrentValue);
            }
        }

        private VersionFloat01 RVersion;
        private VersionFloat01 GVersion;
        private VersionFloat01 BVersion;
        private VersionFloat01 AVersion;

        public void Set(Color value)
        {
            // A default struct has null channel trackers, so they are created lazily on the first
            // Set.
            this.RVersion ??= new VersionFloat01();
            this.GVersion ??= new VersionFloat01();
            this.BVersion ??= new VersionFloat01();
            this.AVersion ??= new VersionFloat01();

            this.RVersion.Set(value.r);
            this.GVersion.Set(value.g);
            this.BVersion.Set(value.b);
            this.AVersion.Set(value.a);
            // Changed is true if any single channel changed in this call. Example: keeping RGB and
            // moving alpha from 1 to 0.5 still reports a change.
            this.Changed = this.RVersion.Changed ||
                           this.GVersion.Changed ||
                           this.BVersion.Changed ||
                           this.AVersion.Changed;
        }
    }
}
