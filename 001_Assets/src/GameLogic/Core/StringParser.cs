/*
 * Splits a text into tokens separated by spaces, tabs, line breaks or other control characters,
 * and reads them one at a time as strings, ints, floats or indexes. Position always rests at the
 * start of the next token or at the end of the text, because the constructor and every ReadString
 * skip the whitespace after them. TryReadString can undo one read through a single saved position.
 * The same file holds a loader that reads text assets from Unity Resources by joining a base path
 * to a file name and dropping the extension; its byte reading and writing methods only throw.
 */
using System;
using DataBaseLib;

namespace GameLogic
{
    public class StringParser
    {
        private readonly string Content;

        private int Position;
        /// <summary>
        /// -1 means no saved position; only one can be held at a time.
        /// </summary>
        private int PositionLabel = -1;

        public StringParser(string content)
        {
            Content = content;
            // Skip leading whitespace so the first ReadString starts on a token and EndOfFile is
            // already true for a text that is only whitespace.
            for (; Position < Content.Length && EmptyChar(Content[Position]); Position++)
            {
            }
        }

        public Index1<TCategoryObject> ReadIndex<TCategoryObject>()
        {
            var value = ReadInt();
            return new Index1<TCategoryObject>(value);
        }

        public int ReadInt()
        {
            var str = ReadString();
            // Invariant culture makes "1.5" or "-3" parse the same on any device locale; a token
            // that is not a number throws, and the read position has already moved past it.
            return int.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
        }

        public float ReadFloat()
        {
            var str = ReadString();
            return float.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
        }

        public string ReadString()
        {
            var i = Position;
            // The token ends at the first whitespace character; at the end of the text it is
            // empty, so ReadString returns "" rather than throwing.
            for (; i < Content.Length && !EmptyChar(Content[i]); i++)
            {
            }

            var result = Content.Substring(Position, i - Position);

            // Skip the whitespace after the token too, so for "a  b " reading "b" leaves Position
            // equal to Length and EndOfFile returns true.
            for (; i < Content.Length && EmptyChar(Content[i]); i++)
            {
            }
            Position = i;

            return result;
        }

        public void ReadString(string pattern)
        {
            var result = ReadString();
            if (result != pattern)
                throw new Exception($"Pattern mistmatch. Expected '{pattern}', received '{result}'");
        }

        public bool TryReadString(string pattern)
        {
            // Save the position first, so a token that does not match is not consumed.
            SetLabel();
            var result = ReadString();
            if (result == pattern)
                return true;

            BackToLabel();
            return false;
        }

        public bool EndOfFile()
        {
            return Position >= Content.Length;
        }

        private static bool EmptyChar(char c)
        {
            // Counts every character with code 32 or less as a separator: space, tab, CR, LF and
            // the other control characters.
            return c <= ' ';
        }

        private void SetLabel()
        {
            PositionLabel = Position;
        }

        private void BackToLabel()
        {
            // Throws when no position is saved; the label is cleared after use, so each SetLabel
            // allows at most one step back.
            if(PositionLabel == -1)
                throw  new Exception();
            Position = PositionLabel;
            PositionLabel = -1;
        }
    }
}

namespace GameLogic
{
    public class UnityResourceLoader : IResourceLoader
    {
        private readonly string Path;
        private readonly LogMessager LogMessager;

        public UnityResourceLoader(string path, LogMessager logMessager)
        {
            Path = path;
            LogMessager = logMessager;
        }

        public bool Exists(string file)
        {
            // Unity Resources paths carry no extension, so it is removed before the lookup; any
            // asset type found at that path counts as existing.
            return UnityEngine.Resources.Load(Utils.FilePathHelper.RemoveExtension(Path + file)) != null;
        }

        public string ReadAllText(string file)
        {
            file = Utils.FilePathHelper.RemoveExtension(Path + file);
            var textAsset = UnityEngine.Resources.Load(file) as UnityEngine.TextAsset;
            // Load gives null both for a missing asset and for one that is not a TextAsset, and
            // both cases throw here.
            if (textAsset == null)
                throw new Exception("File not found: " + file);
            return textAsset.text;
        }

        public byte[] ReadAllBytes(string file)
        {
            throw new Exception("UnityResourceLoader anable ReadAllBytes"); 
        }

        public void WriteAllText(string path, string contents)
        {
            throw new Exception("UnityResourceLoader anable WriteAllText");
        }
    }
}
