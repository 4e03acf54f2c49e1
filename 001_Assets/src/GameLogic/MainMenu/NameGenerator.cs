/*
 * Generates random, pronounceable names from consonant and vowel fragments. Generate builds two or
 * three syllables, each a consonant then a vowel with a one-in-five chance of a trailing
 * consonant. It capitalizes the first letter, sometimes appends a number, and cuts the result to
 * the requested length. All randomness comes from the caller's Random, so equal seeds give equal
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Utils;

namespace GameLogic
{
    internal class NameGenerator
    {
        #region Fields

        /// <summary>
        /// Fragments are one or two letters, so syllable length varies.
        /// </summary>
        private readonly List<string> ConsonantList;
        private readonly List<string> VowelList;

        #endregion

        #region Operation

        public NameGenerator()
        {
            this.ConsonantList = new List<string>();
            ConsonantList.Add("q");
            ConsonantList.Add("w");
            ConsonantList.Add("r");
            ConsonantList.Add("t");
            ConsonantList.Add("p");
            ConsonantList.Add("s");
            ConsonantList.Add("d");
            ConsonantList.Add("f");
            ConsonantList.Add("g");
            ConsonantList.Add("h");
            ConsonantList.Add("j");
            ConsonantList.Add("k");
            ConsonantList.Add("l");
            ConsonantList.Add("z");
            ConsonantList.Add("x");
            ConsonantList.Add("c");
            ConsonantList.Add("ck");
            ConsonantList.Add("v");
            ConsonantList.Add("b");
            ConsonantList.Add("n");
            ConsonantList.Add("m");
            ConsonantList.Add("sh");
            ConsonantList.Add("ch");
            ConsonantList.Add("pl");
            ConsonantList.Add("th");
            ConsonantList.Add("ph");

            this.VowelList = new List<string>();
            VowelList.Add("e");
            VowelList.Add("u");
            VowelList.Add("i");
            VowelList.Add("o");
            VowelList.Add("oo");
            VowelList.Add("a");
            VowelList.Add("ee");
            VowelList.Add("ei");
            VowelList.Add("ai");
            VowelList.Add("uee");
        }

        public string Generate(Random random, int length)
        {
            // The upper bound is exclusive, so a name has 2 or 3 syllables.
            var syllableCount = random.Next(2, 4);

            var name = string.Empty;
            foreach (var i in Enumerable.Range(0, syllableCount))
            {
                var consonant = Helper.GetRandom(ConsonantList, random);
                // Only the first fragment of the name is capitalized, on its first letter; "sh"
                // becomes "Sh".
                if (i == 0) consonant = consonant.Substring(0, 1).ToUpper() + consonant.Substring(1, consonant.Length - 1);

                var vowel = Helper.GetRandom(VowelList, random);

                // end ranges over 0 to 4, so a trailing consonant appears one time in five.
                var end = random.Next(0, 5);
                var ending = string.Empty;
                if (end == 0)
                    ending = Helper.GetRandom(ConsonantList, random);

                name = name + consonant + vowel + ending;
            }

            // One name in five gets a number from 0 to 999 appended.
            var suffix = random.Next(0, 5);
            if (suffix == 0)
            {
                var number = random.Next(0, 1000);
                name = name + number;
            }

            // Example: "Sh"+"ee", then "t"+"o"+"n", then suffix 42 give "Sheeton42"; with length 8
            // this becomes "Sheeton4", so the cut can split the number. A length of 0 gives an
            // empty string, and a negative length makes Substring throw.
            if (name.Length > length)
                name = name.Substring(0, length);

            return name;
        }

        #endregion
    }
}
