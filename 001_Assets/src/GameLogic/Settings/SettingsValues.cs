/*
 * Persisted settings values with an in-memory cache. Reading Value returns the cache, and writing
 * it updates both the cache and the store. InitDefault loads the stored value, or writes the
 * default when none exists, so it must run before Value is read; otherwise the cache holds
 * default(T). PlayerPrefsValue stores under a PlayerPrefs key and FileValue stores the text of one
 * file, with typed subclasses supplying the conversions. Reset deletes the stored value but leaves
 * the cache unchanged.
 */
using System.IO;
using UnityEngine;

namespace GameLogic
{
    public abstract class SettingsValue<T>
    {
        /// <summary>
        /// Updated only by the Value setter and by InitDefault; reading Value never calls Get.
        /// </summary>
        T CachedValue;
        public T Value
        {
            get => CachedValue;
            set
            {
                CachedValue = value;
                Set(value);
            }
        }

        protected abstract T Get();
        protected abstract void Set(T value);
        protected abstract bool Exist();
        public abstract void Reset();

        /// <summary>
        /// Existing stored data wins over the default. When nothing is stored, the default is also
        /// written so that later runs load it.
        /// </summary>
        public void InitDefault(T defaultValue)
        {
            if (Exist())
            {
                CachedValue = Get();
            }
            else
            {
                CachedValue = defaultValue;
                Set(defaultValue);
            }
        }
    }

    public abstract class PlayerPrefsValue<T> : SettingsValue<T>
    {
        protected readonly string Key;

        protected PlayerPrefsValue(string param)
        {
            Key = param;
        }

        protected override bool Exist()
        {
            return PlayerPrefs.HasKey(Key);
        }

        /// <summary>
        /// Removes only the key; the next InitDefault writes the default again.
        /// </summary>
        public override void Reset()
        {
            PlayerPrefs.DeleteKey(Key);
        }
    }

    public abstract class FileValue<T> : SettingsValue<T>
    {
        readonly string FilePath;
        protected FileValue(string filePath)
        {
            FilePath = filePath;
        }

        /// <summary>
        /// Reads the whole file. InitDefault checks Exist first, because a missing file makes
        /// File.ReadAllText throw.
        /// </summary>
        protected override T Get()
        {
            return Deserialize(File.ReadAllText(FilePath));
        }

        /// <summary>
        /// Rewrites the whole file on each assignment to Value; the file's directory must already
        /// exist.
        /// </summary>
        protected override void Set(T value)
        {
            File.WriteAllText(FilePath, Serialize(value));
        }

        protected override bool Exist()
        {
            return File.Exists(FilePath);
        }

        /// <summary>
        /// File.Delete does not throw when the file is already absent.
        /// </summary>
        public override void Reset()
        {
            File.Delete(FilePath);
        }

        protected abstract string Serialize(T value);
        protected abstract T Deserialize(string value);
    }

    public class StringFileValue : FileValue<string>
    {
        public StringFileValue(string filePath) : base(filePath)
        {
        }

        protected override string Serialize(string value)
        {
            return value;
        }

        protected override string Deserialize(string value)
        {
            return value;
        }
    }

    public class IntFileValue : FileValue<int>
    {
        public IntFileValue(string filePath) : base(filePath)
        {
        }

        protected override string Serialize(int value)
        {
            return value.ToString();
        }

        protected override int Deserialize(string value)
        {
            return int.Parse(value);
        }
    }

    public class BoolFileValue : FileValue<bool>
    {
        public BoolFileValue(string filePath) : base(filePath)
        {
        }

        protected override string Serialize(bool value)
        {
            // Writes "True" or "False", which bool.Parse reads back case-insensitively.
            return value.ToString();
        }

        protected override bool Deserialize(string value)
        {
            return bool.Parse(value);
        }
    }

    public class FloatFileValue : FileValue<float>
    {
        public FloatFileValue(string filePath) : base(filePath)
        {
        }

        /// <summary>
        /// Both directions use the current culture's number format; for example, 0.5 is written as
        /// "0,5" under a comma-decimal culture.
        /// </summary>
        protected override string Serialize(float value)
        {
            return value.ToString();
        }

        protected override float Deserialize(string value)
        {
            return float.Parse(value);
        }
    }

    public class StringPlayerPrefsValue : PlayerPrefsValue<string>
    {
        /// <summary>
        /// Holds the same string as the base Key, so Get and Set address the same PlayerPrefs entry
        /// that Exist and Reset use.
        /// </summary>
        readonly string Param;

        public StringPlayerPrefsValue(string param) : base(param)
        {
            Param = param;
        }

        protected override string Get()
        {
            return PlayerPrefs.GetString(Param);
        }

        protected override void Set(string value)
        {
            PlayerPrefs.SetString(Param, value);
        }
    }

    public class IntPlayerPrefsValue : PlayerPrefsValue<int>
    {
        public IntPlayerPrefsValue(string param) : base(param)
        {
        }

        /// <summary>
        /// GetInt returns 0 for a missing key, but InitDefault only calls Get after Exist succeeds.
        /// </summary>
        protected override int Get()
        {
            return PlayerPrefs.GetInt(Key);
        }

        protected override void Set(int value)
        {
            PlayerPrefs.SetInt(Key, value);
        }
    }

    public class FloatPlayerPrefsValue : PlayerPrefsValue<float>
    {
        public FloatPlayerPrefsValue(string param) : base(param)
        {
        }

        protected override float Get()
        {
            return PlayerPrefs.GetFloat(Key);
        }

        protected override void Set(float value)
        {
            PlayerPrefs.SetFloat(Key, value);
        }
    }

    public class BoolPlayerPrefsValue : PlayerPrefsValue<bool>
    {
        public BoolPlayerPrefsValue(string param) : base(param)
        {
        }

        /// <summary>
        /// Stored as an int: any non-zero value reads as true, while Set only ever writes 1 or 0.
        /// </summary>
        protected override bool Get()
        {
            return PlayerPrefs.GetInt(Key) != 0;
        }

        protected override void Set(bool value)
        {
            PlayerPrefs.SetInt(Key, value ? 1 : 0);
        }
    }
}
