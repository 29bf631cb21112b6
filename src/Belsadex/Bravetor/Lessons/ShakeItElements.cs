/*
 * Gives other code a shared handle to an instance, and loads a sprite from Resources using the
 * path returned by getRandomElementPath.
 */
using UnityEngine;
using System.Collections.Generic;

using Belsadex.Bravetor.Model;

namespace Belsadex.Bravetor.Lessons {

    public class ShakeItElements : MonoBehaviour
    {
    
        /// <summary>
        /// Set in Awake; with several instances, the one whose Awake ran last is kept.
        /// </summary>
        public static ShakeItElements instance;
    
        private Dictionary<int, string> dicInstruments;
        private Dictionary<int, string> dicToys;
        private Dictionary<int, string> dicFruits;
        private Dictionary<int, string> dicAnimals;
    
        void Awake ()
        {
            instance = this;
        }

        public string getPath (ElementsGroup game, int element)
        {
            return string.Empty;
        }
    
        private string getRandomElementPath ()
        {
            return string.Empty;
        }

        public Sprite getRandomElementSprite () 
        {
            return ResourcesMgr.instance.LoadFromResources<Sprite>(getRandomElementPath());
        }
    }
}
