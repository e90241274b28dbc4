/*
 * Holds one achievement's definition: an icon, localisation keys for its title and two
 * descriptions, three per-platform game service IDs and the parameters its unlock rule is checked
 * against. The constructor stores every value as given except the unlock condition. That condition
 * arrives as text and is converted once into an AchievementUnlockCondition, so later checks
 * compare enum values rather than strings. Nothing changes after construction. The three localised
 * properties look up their stored keys on the Achievements page each time they are read, so the
 * text follows the current localisation state.
 */
using System;
using Tortavel.ToolKit;

namespace Tortavel.Kubiko.Data.GameData.Models
{
    public class AchievementData : OrderedModelData
    {
        private string _icon;
        /// <summary>
        /// Localisation key rather than display text; TitleLocalised resolves it.
        /// </summary>
        private string _title;
        private string _description;
        /// <summary>
        /// Localisation key for the unlocked-state description, resolved by
        /// DescriptionUnlockedLocalised.
        /// </summary>
        private string _descriptionUnlocked;
        /// <summary>
        /// Parsed from the constructor's string; holds None when that string matched no enum member
        /// name.
        /// </summary>
        private AchievementUnlockCondition _unlockCondition;

        private string _iosGamecenterID;
        private string _macGamecenterID;
        private string _googleplayGameserviceID;

        //NOTE: this are locked paramtres for unlocking the achievement
        private int _levelpackID;
        private int _findFirstNumbersAmount;
        private float _findFirstNumbersTime;
        private float _completeLevelInTime;


        public AchievementData(int id, bool enabled, int position, string icon, string title, string description, string descriptionUnlocked, string unlockCondition, string iosGamecenterID, string macGamecenterID, string googleplayGameserviceID, int levelpackID, int findFirstNumbersAmount, float findFirstNumbersTime,
            float completeLevelInTime) : base(id, enabled, position)
        {
            this._icon = icon;
            this._title = title;
            this._description = description;
            this._descriptionUnlocked = descriptionUnlocked;

            this._iosGamecenterID = iosGamecenterID;
            this._macGamecenterID = macGamecenterID;
            this._googleplayGameserviceID = googleplayGameserviceID;

            // Converted here so the rest of the class never handles the raw condition text.
            this._unlockCondition = this.ConvertUnlockConditionStringToEnum(unlockCondition);

            this._levelpackID = levelpackID;
            this._findFirstNumbersAmount = findFirstNumbersAmount;
            this._findFirstNumbersTime = findFirstNumbersTime;
            this._completeLevelInTime = completeLevelInTime;
        }

        /// <summary>
        /// Walks every enum member and returns the first whose name equals the text exactly, with a
        /// case-sensitive string.Equals. A null string, a misspelt name or a name that differs only
        /// in letter case matches nothing and falls through to None.
        /// </summary>
        private AchievementUnlockCondition ConvertUnlockConditionStringToEnum(string condition)
        {
            //NOTE: compare each condition's string to the requested
            foreach (AchievementUnlockCondition unlockCondition in Enum.GetValues(typeof(AchievementUnlockCondition)))
            {
                if (unlockCondition.ToString().Equals(condition))
                    return unlockCondition;
            }

            return AchievementUnlockCondition.None;
        }

        public AchievementUnlockCondition UnlockCondition
        {
            get { return this._unlockCondition; }
        }

        public int LevelpackID
        {
            get { return this._levelpackID; }
        }

        public string TitleLocalised
        {
            // The lookup runs on every read and is not cached, so a language change shows up on
            // the next access.
            get { return SimpleSingleton<Localisation.LocalisationManager>.Instance.Get(this._title, Localisation.LocalisationPages.Achievements); }
        }

        public string DescriptionLocalised
        {
            get { return SimpleSingleton<Localisation.LocalisationManager>.Instance.Get(this._description, Localisation.LocalisationPages.Achievements); }
        }

        public string DescriptionUnlockedLocalised
        {
            get { return SimpleSingleton<Localisation.LocalisationManager>.Instance.Get(this._descriptionUnlocked, Localisation.LocalisationPages.Achievements); }
        }

        public string Icon
        {
            get { return this._icon; }
        }

        public float CompleteLevelInTime
        {
            get { return this._completeLevelInTime; }
        }

        public int FindFirstNumbersAmount
        {
            get { return this._findFirstNumbersAmount; }
        }

        public float FindFirstNumbersTime
        {
            get { return this._findFirstNumbersTime; }
        }

        public string GameCenterIosID
        {
            get { return this._iosGamecenterID; }
        }

        public string GameCenterMacID
        {
            get { return this._macGamecenterID; }
        }

        public string GooglePlayGameServiceID
        {
            get { return this._googleplayGameserviceID; }
        }
    }
}
