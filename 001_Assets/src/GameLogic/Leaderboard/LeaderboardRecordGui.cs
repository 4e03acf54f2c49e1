/*
 * One leaderboard row built from the Gui/LeaderboardRecordGui prefab. Create instantiates the
 * prefab, and the constructor parents and positions the row and finds its name, rank and score
 * texts. Set fills and colours those texts, and Hide deactivates the row.
 */
using UnityEngine;

namespace GameLogic
{
    public class LeaderboardRecordGui : GameObjectGui
    {
        readonly DataBaseLib.ILocalizer Localizer;
        readonly TextGui NameText;
        readonly TextGui IndexText;
        readonly TextGui ScoreText;

        public LeaderboardRecordGui(DataBaseLib.ILocalizer localizer, XVector2<VirtualScreenSpace> position, GameObjectGui parent, GameObject gameObject)
            : base(gameObject)
        {
            Localizer = localizer;

            SetParent(parent);
            SetLocalPosition(position);

            NameText = new TextGui(GetChild("NameText"));
            IndexText = new TextGui(GetChild("IndexText"));
            ScoreText = new TextGui(GetChild("ScoreText"));
        }

        public static LeaderboardRecordGui Create(DataBaseLib.ILocalizer localizer, XVector2<VirtualScreenSpace> position, GameObjectGui parent)
        {
            var gameObject = RenderHelper.CreateGameObject("Gui/LeaderboardRecordGui");
            return new LeaderboardRecordGui(localizer, position, parent, gameObject);
        }

        public void Hide()
        {
            SetActive(false);
        }

        /// <summary>
        /// Set reactivates the row, so a row hidden by an earlier refresh can be reused. The rank
        /// gets a trailing dot (3 becomes "3."), and the score is formatted as a localized number.
        /// </summary>
        public void Set(string name, int index, int score, bool isPlayer)
        {
            SetActive(true);

            // Only the name is fitted through SetTextFit, with a limit of 80.
            RenderHelper.SetTextFit(NameText, name, 80);

            IndexText.SetText(index + ".");
            ScoreText.SetText(Localizer.GetLocalizedNumber(score));

            var color = default(Color);
            // All three texts share one colour: one RGB value for rows backed by a profile,
            // another for fake rows.
            if (isPlayer)
            {
                color = RenderHelper.Color(255, 245, 109, 255);
            }
            else
            {
                color = RenderHelper.Color(102, 254, 255, 255);
            }

            NameText.SetColor(color);
            IndexText.SetColor(color);
            ScoreText.SetColor(color);
        }
    }
}
