/*
 * Holds the game's shared enums and two extension helpers that turn enum values into display text.
 * GetDescription works on any enum through reflection: it prefers a DescriptionAttribute and falls
 * back to the member name. GetLocalizedName maps each Theme to a localized AppResources string
 * through a fixed switch. The enums are nested in this static class, so outside code names them
 * Constants.Theme, Constants.EventType and Constants.PlayMode unless they are imported statically.
 */
using Microsoft.AppCenter.Analytics;
using System;
using System.ComponentModel;
using System.Reflection;
using WordsGame.Resource;

namespace WordsGame.Game
{
    public static class Constants
    {
        /// <summary>
        /// Reads the public field that has the value's name and returns its DescriptionAttribute
        /// text, so Theme.HumanBody gives "Human body", while Theme.Animals has no attribute and
        /// gives "Animals".
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            Type type = value.GetType();
            string name = Enum.GetName(type, value);
            // Enum.GetName yields null when the value matches no declared member, such as a number
            // cast outside the enum, and the method then returns null.
            if (name != null)
            {
                FieldInfo field = type.GetField(name);
                if (field != null)
                {
                    if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attr)
                    {
                        return attr.Description;
                    }
                }
                return name;
            }
            return null;
        }

        /// <summary>
        /// Theme.Random shows the level generator text and Characters shows the character traits
        /// text, so display names do not always match member names.
        /// </summary>
        public static string GetLocalizedName(this Theme theme)
        {
            switch (theme)
            {
                case Theme.Animals:
                    return AppResources.Animals;

                case Theme.Colors:
                    return AppResources.Colors;

                case Theme.FruitsAndBerries:
                    return AppResources.FruitsAndBerries;

                case Theme.Nature:
                    return AppResources.Nature;

                case Theme.Family:
                    return AppResources.Family;

                case Theme.Clothes:
                    return AppResources.Clothes;

                case Theme.Weather:
                    return AppResources.Weather;
                case Theme.Vegetables:
                    return AppResources.Vegetables;
                case Theme.HumanBody:
                    return AppResources.HumanBody;
                case Theme.School:
                    return AppResources.School;
                case Theme.Characters:
                    return AppResources.CharacterTraits;
                case Theme.Sport:
                    return AppResources.Sport;
                case Theme.Food:
                    return AppResources.Food;
                case Theme.City:
                    return AppResources.City;
                case Theme.Furniture:
                    return AppResources.Furniture;
                case Theme.Transport:
                    return AppResources.Transport;
                case Theme.Countries:
                    return AppResources.Countries;
                case Theme.Occupations:
                    return AppResources.Occupations;
                case Theme.Science:
                    return AppResources.Science;
                case Theme.Physics:
                    return AppResources.Physics;
                case Theme.Biology:
                    return AppResources.Biology;
                case Theme.Space:
                    return AppResources.Space;
                case Theme.Random:
                    return AppResources.LevelGenerator;
                // Emotions and every theme after it, DevLevel included, have no case and all show
                // the literal "Theme".
                default:
                    return "Theme";
            }
        }

        #region Events

        /// <summary>
        /// Members are numbered 0 to 2 in declaration order.
        /// </summary>
        public enum PlayMode
        {
            ChooseInThemes,
            ArbitraryLevels,
            LevelGenerator
        }

        /// <summary>
        /// Members take the values 0 to 6 in declaration order, so inserting one shifts the numbers
        /// of all that follow.
        /// </summary>
        public enum EventType
        {
            AppLaunched,  //игра была запущена (для счетчика запусков)
            LevelCompleted,  //уровень был пройден
            ThemeCompleted,  // тема была пройдена полностью
            PromptUsed,  // была использована подсказка
            WordFound,  // было найдено слово
            GeneratedLevelCompleted,
            RewardedVideoWatched
        }

        #endregion

        /// <summary>
        /// Values are implicit from 0 with Random first; the Description attributes feed
        /// GetDescription, while GetLocalizedName uses resource strings instead.
        /// </summary>
        public enum Theme
        {
            Random,
            Animals,
            Colors,
            [Description("Fruits and berries")]
            FruitsAndBerries,
            Nature,
            Family,
            Clothes,
            Weather,
            Vegetables,
            [Description("Human body")]
            HumanBody,
            School,
            [Description("Character traits")]
            Characters,
            Sport,
            Food,
            City,
            Furniture,
            [Description("Transport and vehicles")]
            Transport,
            Countries,
            Occupations,
            Science,
            Physics,
            Biology,
            Space,
            Emotions,
            Technologies,
            Trees,
            Mushrooms,
            Holidays,
            Kitchen,
            Music,
            Travelling,
            Art,
            Fish,
            CityNames,
            Writers,
            Painters,
            Books,
            Myths,
            Health,
            MostUsed100,
            MostUsed200,
            MostUsed500,
            DevLevel
        }
    }
}
