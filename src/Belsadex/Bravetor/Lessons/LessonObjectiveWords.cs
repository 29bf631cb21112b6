/*
 * Holds static lookup tables that map each lesson's items to their word strings, one table per
 * lesson region. The tables are public, mutable static fields created when the class is first
 * used. Callers index them directly, so an item missing from a table throws KeyNotFoundException.
 * Multi-word entries use underscores instead of spaces, such as Teddy_Bear.
 */
using Belsadex.Bravetor.Lessons.SI;
using System.Collections.Generic;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons
{
    public class LessonObjectiveWords
    {
        #region 2.BP

        /// <summary>
        /// Four shape figures, each mapped to a word of the same name.
        /// </summary>
        public static Dictionary<Belsadex.Bravetor.Lessons.BP.EGame2Figure, string> words_L1 = new Dictionary<Lessons.BP.EGame2Figure, string>
        {
            { Belsadex.Bravetor.Lessons.BP.EGame2Figure.circle, "Circle" },
            { Belsadex.Bravetor.Lessons.BP.EGame2Figure.heart, "Heart" },
            { Belsadex.Bravetor.Lessons.BP.EGame2Figure.square, "Square" },
            { Belsadex.Bravetor.Lessons.BP.EGame2Figure.triangle, "Triangle" }
        };

        #endregion

        #region 3.SI

        /// <summary>
        /// The word is the stored value, not the enum name: bateria maps to Drums and violin to
        /// Violin.
        /// </summary>
        public static Dictionary<ESI1Instrument, string> words_L2 = new Dictionary<ESI1Instrument, string>
        {
            { ESI1Instrument.bateria, "Drums" },
            { ESI1Instrument.flauta, "Flute" },
            { ESI1Instrument.guitarra, "Guitar" },
            { ESI1Instrument.piano, "Piano" },
            { ESI1Instrument.violin, "Violin" }
        };

        #endregion

        #region 4.SI2_2

        /// <summary>
        /// Some values differ from their enum names: bike maps to Bicycle, teddy to Teddy_Bear and
        /// train to Toy_Train.
        /// </summary>
        public static Dictionary<EToys, string> words_L3 = new Dictionary<EToys, string>
        {
            { EToys.ball, "Ball" },
            { EToys.bike, "Bicycle" },
            { EToys.doll, "Doll" },
            { EToys.teddy, "Teddy_Bear" },
            { EToys.train, "Toy_Train" },
        };

        #endregion

        #region 5.SI3_1

        /// <summary>
        /// Keys use the enum's own names. The words are singular nouns, so cerezas maps to Cherry,
        /// while uvas maps to Grapes.
        /// </summary>
        public static Dictionary<ESI3Fruits, string> words_L4 = new Dictionary<ESI3Fruits, string>
        {
            { ESI3Fruits.cerezas, "Cherry" },
            { ESI3Fruits.manzana, "Apple" },
            { ESI3Fruits.naranja, "Orange" },
            { ESI3Fruits.platano, "Banana" },
            { ESI3Fruits.uvas, "Grapes" },
        };

        #endregion

        #region 6.MH6_1

        /// <summary>
        /// Ten foods. Two words differ from their enum names: Meat maps to Steak and Pepper maps to
        /// Red_Pepper.
        /// </summary>
        public static Dictionary<Belsadex.Bravetor.Lessons.MH.KitchenFood, string> words_L5 = new Dictionary<Lessons.MH.KitchenFood, string>
        {
            { Belsadex.Bravetor.Lessons.MH.KitchenFood.Broccoli, "Broccoli" },
            { Belsadex.Bravetor.Lessons.MH.KitchenFood.Carrot, "Carrot" },
            { Belsadex.Bravetor.Lessons.MH.KitchenFood.Chicken, "Chicken" },
            { Belsadex.Bravetor.Lessons.MH.KitchenFood.Fish, "Fish" },
            { Belsadex.Bravetor.Lessons.MH.KitchenFood.Meat, "Steak" },
            { Belsadex.Bravetor.Lessons.MH.KitchenFood.Mushroom, "Mushroom" },
            { Belsadex.Bravetor.Lessons.MH.KitchenFood.Pepper, "Red_Pepper" },
            { Belsadex.Bravetor.Lessons.MH.KitchenFood.Potato, "Potato" },
            { Belsadex.Bravetor.Lessons.MH.KitchenFood.Shrimp, "Shrimp" },
            { Belsadex.Bravetor.Lessons.MH.KitchenFood.Tomato, "Tomato" }
        };

        #endregion

        #region 9.MH6_3

        /// <summary>
        /// Keyed by string instead of an enum, with each word mapped to itself. The default
        /// comparer is case-sensitive, so "big" or any unlisted adjective throws on lookup.
        /// </summary>
        public static Dictionary<string, string> words_L8 = new Dictionary<string, string>
        {
            { "Big", "Big" },
            { "Small", "Small" },
            { "Full", "Full" },
            { "Empty", "Empty" },
            { "Dirty", "Dirty" },
            { "Clean", "Clean" }
        };

        #endregion

        #region 11.MH7_2

        /// <summary>
        /// Pants maps to Shorts and Tee maps to T_Shirt. The other six clothes keep their enum
        /// names.
        /// </summary>
        public static Dictionary<Belsadex.Bravetor.Lessons.MH.LaundryCloth, string> words_L10 = new Dictionary<Lessons.MH.LaundryCloth, string>
        {
            { Belsadex.Bravetor.Lessons.MH.LaundryCloth.Coat, "Coat" },
            { Belsadex.Bravetor.Lessons.MH.LaundryCloth.Dress, "Dress" },
            { Belsadex.Bravetor.Lessons.MH.LaundryCloth.Pants, "Shorts" },
            { Belsadex.Bravetor.Lessons.MH.LaundryCloth.Scarf, "Scarf" },
            { Belsadex.Bravetor.Lessons.MH.LaundryCloth.Skirt, "Skirt" },
            { Belsadex.Bravetor.Lessons.MH.LaundryCloth.Socks , "Socks" },
            { Belsadex.Bravetor.Lessons.MH.LaundryCloth.Sweater, "Sweater" },
            { Belsadex.Bravetor.Lessons.MH.LaundryCloth.Tee, "T_Shirt" }
        };

        #endregion

        #region 12.MH7_3

        /// <summary>
        /// Five animals keyed by the Animals enum. The two-word names are joined with underscores.
        /// </summary>
        public static Dictionary<Animals, string> words_L11 = new Dictionary<Animals, string>
        {
            { Animals.Seal, "Seal" },
            { Animals.PolarHare, "Polar_Hare" },
            { Animals.PolarBear, "Polar_Bear" },
            { Animals.Penguin, "Penguin" },
            { Animals.PolarFox, "Polar_Fox" },
        };
        #endregion

        #region 13.MH7_2

        /// <summary>
        /// WaterGlass maps to Wash_Basin. The other four objects keep their enum names.
        /// </summary>
        public static Dictionary<Belsadex.Bravetor.Lessons.MH.BathroomObjects, string> words_L12 = new Dictionary<Belsadex.Bravetor.Lessons.MH.BathroomObjects, string>
        {
            { Belsadex.Bravetor.Lessons.MH.BathroomObjects.Toothbrush, "Toothbrush" },
            { Belsadex.Bravetor.Lessons.MH.BathroomObjects.Sponge, "Sponge" },
            { Belsadex.Bravetor.Lessons.MH.BathroomObjects.Shower, "Shower" },
            { Belsadex.Bravetor.Lessons.MH.BathroomObjects.WaterGlass, "Wash_Basin" },
            { Belsadex.Bravetor.Lessons.MH.BathroomObjects.Dryer, "Dryer" }
        };
        #endregion
    }
}
