/*
 * Holds inspector-set sprites and text colors for a profile slot's selected and unselected looks.
 */
using UnityEngine;

namespace GameLogic
{
    public class ProfileButtonMono : MonoBehaviour
    {
        public Sprite SpriteDisabled;
        public Sprite SpriteEnabled;
        public Color ColorDisabled;
        public Color ColorEnabled;
    }
}
