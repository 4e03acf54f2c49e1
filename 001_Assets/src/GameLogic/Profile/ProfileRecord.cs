/*
 * Binds one profile slot's stored settings string to its deserialized ProfileV1 and slot index.
 * Save and Load convert between the two via JSON, while Remove and MoveFrom keep both sides in
 * step when slots are cleared or shifted.
 */
using DataBaseLib;
using MiniJSON;
using System.Runtime.CompilerServices;

namespace GameLogic {
    public class ProfileRecord {
        public readonly SettingsValue<string> ProfilePlayerPrefsValue;
        public ProfileV1 Profile;
        public readonly Index1<ProfileSet> Index;
        public ProfileRecord (
            SettingsValue<string> profilePlayerPrefsValue
            , ProfileV1 profile
            , Index1<ProfileSet> index
        ) {
            ProfilePlayerPrefsValue = profilePlayerPrefsValue;
            Profile = profile;
            Index = index;
        }

        public bool IsDef() {
            return !IsUndef();
        }
        public bool IsUndef() {
            // Whether a slot is undefined is decided by SettingsManager from the stored value, not
            // from the Profile field.
            return SettingsManager.IsProfileUndefined(ProfilePlayerPrefsValue);
        }

        public void Save() {
            var text = MiniJsonHelper.Serialize(Profile);
            ProfilePlayerPrefsValue.Value = text;
        }
        public void Load() {
            var text = ProfilePlayerPrefsValue.Value;
            // Logs the raw stored JSON before it is parsed.
            UnityEngine.Debug.Log(text);
            Profile = ProfileHelper.Deserialize(text);
        }
        public void MoveFrom (ProfileRecord record) {
            Profile = record.Profile;
            ProfilePlayerPrefsValue.Value = record.ProfilePlayerPrefsValue.Value;
            // The source slot is cleared after the copy, so it reads as undefined until it is
            // overwritten.
            record.Remove();
        }
        public void Remove () {
            Profile = null;
            SettingsManager.SetProfileUndefined(ProfilePlayerPrefsValue);
        }
    }
}
