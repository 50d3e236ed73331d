/*
 * Provides a grid that does nothing: it builds no board, ignores clicks, accepts no placement and
 * never reports targets met.
 */
using Assets.Scripts.Domain;
using UnityEngine;

namespace Assets.Scripts.Geometry
{
    public class NullGrid : AbstractGrid
    {
        protected override void BuildBoard(Puzzle puzzle)
        {
        }

        public override void OnGridClick(Vector2 mousePosition)
        {
        }

        /// <summary>
        /// Returning false makes getMatch reject every slot, so put can never place a match on this
        /// grid.
        /// </summary>
        protected override bool isInsideGrid(int col, int row, Position position)
        {
            return false;
        }

        public override void CreateMatch(int col, int row, Position position, Puzzle puzzle)
        {
        }

        protected override bool checkTargets()
        {
            return false;
        }

        protected override Result calculateShapes(bool isEqualShapes)
        {
            return null;
        }
    }
}
