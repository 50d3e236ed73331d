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
        /// Resources.Load expects a path without the file extension, so with ".json" in the name it
        /// can return null, and res.text then throws.
        /// </summary>
        public static PuzzleJSON[] LoadPuzzles()
        {
            TextAsset res = Resources.Load("puzzles.json") as TextAsset;
            return JsonReader.Deserialize<PuzzleJSON[]>(res.text);
        }

        public static NumberPuzzleJSON[] LoadNumberPuzzles()
        {
            TextAsset res = Resources.Load("number-puzzles.json") as TextAsset;
            return JsonReader.Deserialize<NumberPuzzleJSON[]>(res.text);
        }
    }
}
