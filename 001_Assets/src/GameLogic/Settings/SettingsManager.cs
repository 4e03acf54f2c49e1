/*
 * Holds the persistent player settings and the saved profile slots. On mobile each setting is
 * backed by a PlayerPrefs key, elsewhere by its own text file under Unity's persistent data path;
 * both kinds share the SettingsValue interface, so the rest of the code sees no difference. After
 * the backing is chosen the constructor gives each value a default, picks the language from the
 * platform when the config knows it, and clears all profile slots when the stored profile version
 * differs from the build's. Profile slots hold a string, with "undef" marking an empty slot.
 */
using DataBaseLib;

namespace GameLogic
{
    public class SettingsManager
    {
        private const float DefaultStartVolume = 0.2f;
        /// <summary>
        /// Profile format version of this build; a different stored version clears every profile
        /// slot.
        /// </summary>
        private const int BuildProfileVersion = 0;
        private const string SoundVolumeParam = "SoundVolume";
        private const string MusicVolumeParam = "MusicVolume";
        private const string CurrentProfileParam = "CurrentProfile";
        private const string ProfileVersionParam = "ProfileVersion";
        private const string ProfileParam = "ProfileRecord";
        private const string ProfileUndefValue = "undef";
        private const string ShowGridVariantParam = "ShowGridVariant";
        private const string UseCustomCursorParam = "UseCustomCursor";
        private const string GameplayTrackParam = "GameplayTrack";
        private const string PurchaseUnlockAllLevelsParam = "PurchaseUnlockAllLevels";
        private const string LanguageIdParam = "LanguageId";


        public readonly SettingsValue<float> SoundVolume;
        public readonly SettingsValue<float> MusicVolume;
        public readonly SettingsValue<int> ProfileVersion;
        public readonly SettingsValue<int> CurrentProfile;
        public readonly SettingsValue<int> ShowGridVariantIndex;
        public readonly SettingsValue<bool> UseCustomCursor;
        public readonly SettingsValue<int> GameplayTrack;
        public readonly SettingsValue<bool> PurchaseUnlockAllLevels;
        public readonly SettingsValue<string> LanguageId;
        public readonly Array1<ProfileSet, SettingsValue<string>> Profile;
        public readonly ApplicationConfig ApplicationConfig;

        public SettingsManager(string applicationConfigDefaultLanguageId, string platformControllerDefaultLanguageId, ApplicationConfig applicationConfig)
        {
            ApplicationConfig = applicationConfig;
            // The backing store is chosen once here and cannot change for the life of the object.
            if (PlatformHelper.IsMobile())
            {
                SoundVolume = new FloatPlayerPrefsValue(SoundVolumeParam);
                MusicVolume = new FloatPlayerPrefsValue(MusicVolumeParam);
                ProfileVersion = new IntPlayerPrefsValue(ProfileVersionParam);
                CurrentProfile = new IntPlayerPrefsValue(CurrentProfileParam);
                ShowGridVariantIndex = new IntPlayerPrefsValue(ShowGridVariantParam);
                UseCustomCursor = new BoolPlayerPrefsValue(UseCustomCursorParam);
                GameplayTrack = new IntPlayerPrefsValue(GameplayTrackParam);
                PurchaseUnlockAllLevels = new BoolPlayerPrefsValue(PurchaseUnlockAllLevelsParam);
                LanguageId = new StringPlayerPrefsValue(LanguageIdParam);
                Profile = new Array1<ProfileSet, SettingsValue<string>>(SetInfoHelper.ProfileSet);
                foreach (var index in Profile.TraverseIndex())
                {
                    // One key per profile slot, made of ProfileParam, an underscore and the slot
                    // index.
                    Profile[index] = new StringPlayerPrefsValue(ProfileParam + "_" + index);
                }
            }
            else
            {
                SoundVolume = new FloatFileValue(PersistentDataPathFile(SoundVolumeParam));
                MusicVolume = new FloatFileValue(PersistentDataPathFile(MusicVolumeParam));
                ProfileVersion = new IntFileValue(PersistentDataPathFile(ProfileVersionParam));
                CurrentProfile = new IntFileValue(PersistentDataPathFile(CurrentProfileParam));
                ShowGridVariantIndex = new IntFileValue(PersistentDataPathFile(ShowGridVariantParam));
                UseCustomCursor = new BoolFileValue(PersistentDataPathFile(UseCustomCursorParam));
                GameplayTrack = new IntFileValue(PersistentDataPathFile(GameplayTrackParam));
                PurchaseUnlockAllLevels = new BoolFileValue(PersistentDataPathFile(PurchaseUnlockAllLevelsParam));
                LanguageId = new StringFileValue(PersistentDataPathFile(LanguageIdParam));
                Profile = new Array1<ProfileSet, SettingsValue<string>>(SetInfoHelper.ProfileSet);
                foreach (var index in Profile.TraverseIndex())
                {
                    // Same per-slot naming as on mobile, as separate .txt files.
                    Profile[index] = new StringFileValue(PersistentDataPathFile(ProfileParam + "_" + index));
                }
            }

            {
                // The platform language wins only when it is non-null and the application config
                // has it; otherwise the config's default language is used.
                var languageIdValue = platformControllerDefaultLanguageId != null && applicationConfig.ExistLanguage(platformControllerDefaultLanguageId)
                    ? platformControllerDefaultLanguageId
                    : applicationConfigDefaultLanguageId;

                SoundVolume.InitDefault(DefaultStartVolume);
                MusicVolume.InitDefault(DefaultStartVolume);
                CurrentProfile.InitDefault(0);
                // The default 1 differs from BuildProfileVersion 0, so a version that takes this
                // default causes the reset below and is then stored as 0.
                ProfileVersion.InitDefault(1);
                ShowGridVariantIndex.InitDefault(0);
                UseCustomCursor.InitDefault(false);
                GameplayTrack.InitDefault(0);
                PurchaseUnlockAllLevels.InitDefault(false);
                LanguageId.InitDefault(languageIdValue);
                foreach (var index in Profile.TraverseIndex())
                {
                    Profile[index].InitDefault(ProfileUndefValue);
                }
                // On a mismatch every profile slot is set to "undef" and the build version is
                // stored, so the reset happens only once per version change.
                if (ProfileVersion.Value != BuildProfileVersion)
                {
                    foreach (var profile in Profile)
                    {
                        SetProfileUndefined(profile);
                    }
                    ProfileVersion.Value = BuildProfileVersion;
                }
            }
        }

        /// <summary>
        /// Converts between the stored int and an Index1 on every get and set.
        /// </summary>
        public Index1<ProfileSet> CurrentProfileIndex
        {
            get { return new Index1<ProfileSet>(CurrentProfile.Value); }
            set { CurrentProfile.Value = value.Value; }
        }

        public static void SetProfileUndefined(SettingsValue<string> profile)
        {
            profile.Value = ProfileUndefValue;
        }

        public static bool IsProfileUndefined(SettingsValue<string> profile)
        {
            // A slot counts as empty only while its value is exactly "undef".
            return profile.Value == ProfileUndefValue;
        }

        /// <summary>
        /// Empties every profile slot and selects slot 0 again.
        /// </summary>
        public void ResetAllProfile()
        {
            foreach (var profile in Profile)
            {
                SetProfileUndefined(profile);
            }
            CurrentProfile.Value = 0;
        }

        private static string PersistentDataPathFile(string param)
        {
            // For example "SoundVolume" maps to <persistentDataPath>/SoundVolume.txt.
            return UnityEngine.Application.persistentDataPath + "/" + param + ".txt";
        }
    }
}
