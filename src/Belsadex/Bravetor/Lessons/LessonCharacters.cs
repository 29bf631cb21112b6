/*
 * Returns an element of a Character array or list at a random index. The int Random.Range excludes
 * its upper bound, so every index it picks is valid, but an empty input still throws when indexed.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Belsadex.Bravetor.Lessons
{
    public class LessonCharacters : MonoBehaviour
    {

        public static Character GetRandomCharacter(params Character[] characters)
        {
            int randomIndex = UnityEngine.Random.Range(0, characters.Length);
            return characters[randomIndex];
        }

        public static Character GetRandomCharacter(List<Character> characters)
        {
            int randomIndex = UnityEngine.Random.Range(0, characters.Count);
            return characters[randomIndex];
        }
    }
}
