/*
 * Loads the bundled puzzle lists from text assets in a Resources folder and deserializes each one
 * as a JSON array with JsonFx.
 */
using UnityEngine;
using Assets.Scripts.Domain;
using JsonFx.Json;

namespace Assets.Scripts.Utils
{
    class MatchesFileUtils
    {
        public MatchesFileUtils()
        {

        }

        /// <summary>
        /// Resources.Load takes the path without the file extension.
        /// </summary>
        public static PuzzleJSON[] LoadPuzzles()
        {
            // If no such text asset exists, Resources.Load yields null, and reading res.text then
            // throws.
            TextAsset res = Resources.Load("puzzles") as TextAsset;
            return JsonReader.Deserialize<PuzzleJSON[]>(res.text);
        }

        public static NumberPuzzleJSON[] LoadNumberPuzzles()
        {
            TextAsset res = Resources.Load("number-puzzles") as TextAsset;
            return JsonReader.Deserialize<NumberPuzzleJSON[]>(res.text);
        }
    }
}
