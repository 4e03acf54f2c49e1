/*
 * Shows a floating label with "+score" and, when there is a positive time bonus, a localized bonus
 * line; each line is drawn twice, as back and front text. OnUpdate moves the label 200 virtual
 * units up from its start over two seconds. After that it reports NeedDestroy, so the owning
 * container destroys it.
 */
using System;
using DataBaseLib;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class ScoreRecordGui : GameObjectGui
    {
        const float Duration = 2;

        float Time = 0;

        readonly XVector2<VirtualScreenSpace> StartPosition;
        readonly XVector2<VirtualScreenSpace> EndPosition;
        readonly int Score;

        readonly TextGui TextBack1;
        readonly TextGui TextFront1;

        readonly TextGui TextBack2;
        readonly TextGui TextFront2;

        public ScoreRecordGui(int score, int timeBonus, GameObjectGui parent, XVector2<VirtualScreenSpace> startPosition, ILocalizer localizer, GameObject gameObject) : base(gameObject)
        {
            SetParent(parent);

            TextBack1 = new TextGui(GetChild("TextBack1"));
            TextFront1 = new TextGui(TextBack1.GetChild("TextFront1"));
            TextBack2 = new TextGui(GetChild("TextBack2"));
            TextFront2 = new TextGui(TextBack2.GetChild("TextFront2"));

            StartPosition = startPosition;
            // Only Y changes, so the label rises straight up by 200.
            EndPosition = startPosition + new XVectorDelta2<VirtualScreenSpace>(0, 200);

            SetLocalPosition(startPosition);

            var scoreText = $"+{score}";
            TextBack1.SetText(scoreText);
            TextFront1.SetText(scoreText);

            // A zero or negative bonus hides the whole second line, both back and front.
            if (timeBonus > 0)
            {
                // The {time} placeholder in the localized text is replaced by the bonus number.
                var timeText = localizer.GetLocalizedText(LocalizedTextType.HogTimeBonus).Replace("{time}", timeBonus.ToString());
                TextBack2.SetText(timeText);
                TextFront2.SetText(timeText);
            }
            else
            {
                TextBack2.SetActive(false);
                TextFront2.SetActive(false);
            }
        }

        public void OnUpdate(float elapse)
        {
            Time += elapse;

            // Time/Duration runs from 0 to 1 over two seconds; for example, 0.5 s gives 0.25. The
            // last frame before removal can pass slightly beyond 1.
            var position = new XVector2<VirtualScreenSpace>(StartPosition.X, Helper.Interpolate(Time / Duration, StartPosition.Y, EndPosition.Y));
            SetLocalPosition(position);
        }

        public bool NeedDestroy()
        {
            // True only once the total time passes 2 s; exactly 2 still counts as alive.
            return Time > Duration;
        }
    }
}
