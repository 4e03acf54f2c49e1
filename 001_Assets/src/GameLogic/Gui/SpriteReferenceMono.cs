/*
 * Looks up sprites by name in a list filled in the Inspector, with a throwing lookup and one that
 * can return null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;

namespace GameLogic
{
    public class SpriteReferenceMono: MonoBehaviour
    {
        public List<Sprite> SpriteList;

        public Sprite GetSprite(string spriteName)
        {
            Sprite sprite = GetSpriteIfExist(spriteName);

            if (sprite == null)
            {
                throw new System.Exception(string.Format("There is no sprite with name {0}", spriteName.Envelope()));
            }

            return sprite;
        }

        /// <summary>
        /// Skips null entries and returns the first sprite whose name matches, or null if none
        /// does; with duplicate names the earliest in the list wins.
        /// </summary>
        public Sprite GetSpriteIfExist(string spriteName)
        {
            return SpriteList
                .FirstOrDefault(s => s != null && s.name == spriteName);
        }
    }
}
