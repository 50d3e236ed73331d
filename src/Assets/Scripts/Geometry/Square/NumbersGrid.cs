/*
 * Turns a square match grid into a one-digit sum of the form left, sign, right, equals, result.
 * BuildNumbersGrid builds the base grid, swaps in an empty match array and a mask of starting
 * slots, then draws each digit from a fixed table of slot offsets, plus sign and equals matches
 * that sit outside the match array. Taps on the four sign slots toggle the sign's vertical bar
 * here, and any other tap goes to the base put. After each sign tap, checkWinState reads every
 * digit back by its exact slot pattern and opens the win overlay when the sum holds.
 */
using Assets.Scripts.Domain;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Geometry.Square
{
    class NumbersGrid : SquareGrid
    {
        private static int EQUALS_SIGN_SHIFT_X = 35;
        private static int EQUALS_SIGN_SHIFT_Y = 50;
        private static int EQUALS_SIGN_INTERVAL = 40;
        private static int EQUALS_SIGN_COL = 4;
        private static int EQUALS_SIGN_ROW = 3;

        private static int MINUS_SIGN_COL = 1;
        private static int MINUS_SIGN_ROW = 4;
        /// <summary>
        /// Marks the slots that set fills while the expression is printed. It has the same size as
        /// positions, and it replaces the base starting-figure test once isMaskEnabled is true.
        /// </summary>
        private Array3D<bool> initialMask;
        /// <summary>
        /// Stays false until BuildNumbersGrid has printed the expression, so before that
        /// isPartOfInitialFigure uses the base rule.
        /// </summary>
        private bool isMaskEnabled;
        /// <summary>
        /// signMatch1 is the horizontal bar, shown for both signs, and signMatch2 is the vertical
        /// bar, shown only for plus. Neither is entered into positions, so digit reading never sees
        /// them.
        /// </summary>
        private GameObject signMatch1,
            signMatch2;

        /// <summary>
        /// The sign now shown. printMinus and printPlus keep it in step, and put and checkWinState
        /// read it.
        /// </summary>
        private Sign sign;
        /// <summary>
        /// Records whether the puzzle string began with plus. put reads it to decide whether
        /// toggling the vertical bar counts as a move.
        /// </summary>
        private bool isPlusAtStart = false;

        static string TAG = typeof(NumbersGrid).Name;
        public enum Sign
        {
            PLUS,
            MINUS
        }

        public enum DigitPosition
        {
            LEFT,
            RIGHT,
            RESULT
        }

        /// <summary>
        /// DIGITS[n] draws and reads digit n. read scans the array in this order and returns the
        /// first pattern that matches.
        /// </summary>
        private Digit[] DIGITS = { new _0(), new _1(), new _2(), new _3(), new _4(), new _5(), new _6(), new _7(), new _8(), new _9() };

        /// <summary>
        /// Gives the left column of each digit's area: 0, 3 and 6. Any other value gives -1.
        /// </summary>
        public static int DigitPositionCol(DigitPosition position)
        {
            switch (position)
            {
                case DigitPosition.LEFT:
                    return 0;
                case DigitPosition.RIGHT:
                    return 3;
                case DigitPosition.RESULT:
                    return 6;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// All three digits share top row 3, so row offsets 0 to 2 span rows 3 to 5.
        /// </summary>
        public static int DigitPositionRow(DigitPosition position)
        {
            switch (position)
            {
                case DigitPosition.LEFT:
                case DigitPosition.RIGHT:
                case DigitPosition.RESULT:
                    return 3;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// The order matters. Build and ClearBoard run first. Then positions is replaced by an
        /// empty array, so the only tracked matches are those printExpression adds through set. The
        /// move limit comes from the puzzle type, and the mask is switched on only after printing.
        /// </summary>
        public void BuildNumbersGrid(NumberPuzzle numberPuzzle)
        {
            Build(NumberPuzzle.getSquareGridPuzzle());
            ClearBoard(true);

            positions = new Array3D<Match>(_col, _row, _pos);
            initialMask = new Array3D<bool>(_col, _row, _pos);
            _puzzle.GameModeValue = numberPuzzle.NumberPuzzleTypeMoves(numberPuzzle.getType());
            prepareSignMatches();
            printExpression(numberPuzzle.getPuzzle());
            isMaskEnabled = true;
        }

        private void prepareSignMatches()
        {
            // With MatchLength 100, signMatch2 lands at (200, -350) turned -90, and signMatch1
            // lands at (150, -400) unturned.
            signMatch2 = BuildMatch((MINUS_SIGN_COL + 1) * MatchLength, (int)-(MINUS_SIGN_ROW * MatchLength - MatchLength * 0.5f), -90);
            signMatch1 = BuildMatch((int)(MINUS_SIGN_COL * MatchLength + MatchLength * 0.5f), -(MINUS_SIGN_ROW * MatchLength), 0);
        }

        /// <summary>
        /// Expects a string such as "8-3=5". The digits sit at indexes 0, 2 and 4 and the sign at
        /// index 1, and index 3 is not read. The sign and isPlusAtStart are set here, and the
        /// equals mark is drawn last.
        /// </summary>
        private void printExpression(string puzzleString)
        {
            int[] triplet = processTriplet(puzzleString);
            DIGITS[triplet[0]].print(DigitPosition.LEFT);
            DIGITS[triplet[1]].print(DigitPosition.RIGHT);
            DIGITS[triplet[2]].print(DigitPosition.RESULT);
            Sign sign = getSign(puzzleString);
            switch (sign)
            {
                case Sign.PLUS:
                    printPlus();
                    isPlusAtStart = true;
                    break;
                case Sign.MINUS:
                    printMinus();
                    isPlusAtStart = false;
                    break;
            }
            printEquals();
        }

        /// <summary>
        /// int.Parse throws on a non-digit character, and Substring throws when the string is
        /// shorter than five characters. Each parsed value from 0 to 9 then serves as an index into
        /// DIGITS.
        /// </summary>
        private int[] processTriplet(string text)
        {
            int A = int.Parse(text.Substring(0, 1));
            int B = int.Parse(text.Substring(2, 1));
            int C = int.Parse(text.Substring(4, 1));
            return new[] { A, B, C };
        }

        private Sign getSign(string text)
        {
            // Only a literal "+" gives PLUS; any other character at index 1 is taken as MINUS.
            return text.Substring(1, 1).Equals("+") ? Sign.PLUS : Sign.MINUS;
        }

        private void printMinus()
        {
            signMatch2.SetActive(false);
            signMatch1.SetActive(true);
            sign = Sign.MINUS;
        }

        /// <summary>
        /// Calls printMinus to show the horizontal bar, then shows the vertical bar. sign is set
        /// after printMinus returns, so it ends as PLUS.
        /// </summary>
        private void printPlus()
        {
            printMinus();
            signMatch2.SetActive(true);
            sign = Sign.PLUS;
        }

        private void printEquals()
        {
            float length_half = MatchLength * 0.5f;
            float length_sixty_five_percent = MatchLength * 0.65f;
            // Both matches are unturned, sit at x 4.5 lengths and lie half a length apart. With
            // MatchLength 100 they land at (450, -365) and (450, -415). Their objects are not
            // kept.
            BuildMatch((int)(EQUALS_SIGN_COL * MatchLength + length_half), (int)-(EQUALS_SIGN_ROW * MatchLength + length_sixty_five_percent), 0);
            BuildMatch((int)(EQUALS_SIGN_COL * MatchLength + length_half), (int)-(EQUALS_SIGN_ROW * MatchLength + length_sixty_five_percent + length_half), 0);
        }


        protected override bool isPartOfInitialFigure(int col, int row, Position position)
        {
            // Once the mask is on, a slot counts as part of the starting figure only if printing
            // set it.
            return isMaskEnabled
                ? initialMask.Get(col, row, (int)position)
                : base.isPartOfInitialFigure(col, row, position);
        }

        protected override bool isInsideGrid(int col,
            int row, Position position)
        {
            // A slot is in play if it is one of the four sign slots, or if the base puzzle shape
            // has a slot there once ColShift and RowShift are taken off.
            return isASignPlaceHere(col, row, position)
                || _puzzle.getSafeMatch(col - ColShift, row - RowShift, (int)position);
        }

        /// <summary>
        /// A win needs three things: all three digits read as valid patterns, moves equals the
        /// limit exactly, and matchStack is empty. Example: with sign MINUS, 8 and 3 give 5, which
        /// equals a result read as 5, so the win overlay opens. A result that matches no pattern
        /// reads as -1 and stops the check.
        /// </summary>
        protected override void checkWinState()
        {
            int left = read(DigitPosition.LEFT);
            int right = read(DigitPosition.RIGHT);
            int result = read(DigitPosition.RESULT);
            if (left < 0 || right < 0 || result < 0
                || moves != _puzzle.GameModeValue || matchStack.Count != 0)
            { return; }

            int actual = sign.Equals(Sign.PLUS) ? left + right : left - right;
            if (actual == result)
            { ViewController.OpenWinOverlay(); }
        }

        /// <summary>
        /// On a sign slot, a tap toggles the vertical bar. With plus shown, it lifts the bar onto
        /// the stack and shows minus. With minus shown, a match on the stack and moves above zero,
        /// it pops that match and shows plus. Only a puzzle that began with plus counts these
        /// toggles in moves and matchesMoved, and there the lift is refused once matchesMoved
        /// reaches the limit.
        /// </summary>
        public override void put(int col, int row, Position position)
        {
            if (isASignPlaceHere(col, row, position))
            {
                switch (sign)
                {
                    case Sign.PLUS:
                        if (isPlusAtStart && matchesMoved < _puzzle.GameModeValue)
                        {
                            moves++;
                            matchesMoved++;
                            pushMatch(new Match());
                            printMinus();
                        }
                        else if (!isPlusAtStart)
                        {
                            pushMatch(new Match());
                            printMinus();
                        }

                        break;
                    case Sign.MINUS:
                        if (matchStack.Count != 0 && moves > 0)
                        {
                            if (isPlusAtStart)
                            {
                                moves--;
                                matchesMoved--;
                            }
                            popMatchStack();
                            printPlus();
                        }

                        break;
                }
                // The win check runs after every sign tap, even one that changed nothing.
                checkWinState();
            }
            else
            { base.put(col, row, position); }
        }

        private bool isASignPlaceHere(int col, int row, Position position)
        {
            // These are the four slots at columns 1 to 2, rows 3 to 4. A tap on any of them
            // toggles the sign instead of moving a grid match.
            return (col == 1 && row == 4 && position == Position.Horizontal_Left)
                || (col == 2 && row == 3 && position == Position.Vertical_Center)
                || (col == 2 && row == 4 && position == Position.Vertical_Center)
                || (col == 2 && row == 4 && position == Position.Horizontal_Left);
        }

        /// <summary>
        /// Returns -1 when no digit's pattern matches.
        /// </summary>
        private int read(DigitPosition pos)
        {
            foreach (var d in DIGITS)
            {
                if (d.read(pos))
                {
                    return d.value();
                }
            }
            return -1;
        }

        private void set(int col, int row, Position position)
        {
            CreateMatch(col, row, position, _puzzle);
            initialMask.Set(col, row, (int)position, true);
        }

        /// <summary>
        /// Each subclass lists its lit slots as {column offset, row offset, Position index} triples
        /// relative to a digit area. Digit holds no grid reference and reaches the grid through
        /// BoardView.Instance.Grid, so print and read only work while that grid is this
        /// NumbersGrid.
        /// </summary>
        private abstract class Digit
        {
            /// <summary>
            /// Each triple is shifted by the area's column and row and passed to set, which creates
            /// the match and marks it in the mask. Example: digit 1 at RESULT sets offsets (1,0)
            /// and (1,1), which land at column 7, rows 3 and 4.
            /// </summary>
            internal void print(DigitPosition pos)
            {
                int[][] usedMatches = this.usedMatches();
                foreach (int[] i in usedMatches)
                {
                    _numbersGrid
                        .set(DigitPositionCol(pos) + i[0],
                            DigitPositionRow(pos) + i[1],
                            (Position)i[2]);
                }
            }

            /// <summary>
            /// Two checks together demand an exact pattern. The number of filled slots among the
            /// seven slots of 8 must equal this digit's count, and every slot of this digit must be
            /// filled. Each digit's slots lie within those of 8, so one extra match in another of
            /// the seven slots fails this digit. Matches outside the seven slots are ignored.
            /// </summary>
            internal bool read(DigitPosition pos)
            {
                int[][] usedMatches = this.usedMatches();
                int matchesInPos = calculateMatchesInPos(pos);
                int expectedMatches = usedMatches.Length;
                if (expectedMatches != matchesInPos)
                { return false; }
                foreach (int[] m in usedMatches)
                {
                    if (_positions
                        .Get(DigitPositionCol(pos) + m[0], DigitPositionRow(pos) + m[1], m[2]) == null)
                    {
                        return false;
                    }
                }

                return true;
            }

            private int calculateMatchesInPos(DigitPosition pos)
            {
                int match = 0;
                // Digit 8's table serves as the full set of seven slots in a digit area.
                int[][] digit8usedMatches = new _8().usedMatches();
                foreach (int[] m in digit8usedMatches)
                {
                    if (_positions
                            .Get(DigitPositionCol(pos) + m[0], DigitPositionRow(pos) + m[1], m[2]) != null)
                    { match++; }
                }
                return match;
            }

            /// <summary>
            /// The cast in _numbersGrid throws InvalidCastException when the current grid is of
            /// another type.
            /// </summary>
            private Array3D<Match> _positions
            {
                get { return BoardView.Instance.Grid.Positions; }
            }

            private NumbersGrid _numbersGrid
            {
                get { return (NumbersGrid)BoardView.Instance.Grid; }
            }

            protected abstract int[][] usedMatches();

            /// <summary>
            /// The digit this pattern stands for, which read returns on a match.
            /// </summary>
            protected internal abstract int value();
        }

        private class _0 : Digit
        {

            protected internal override int value()
            {
                return 0;
            }

            protected override int[][] usedMatches()
            {
                return new[]
                {
                    new[] {0, 0, 0},//0
                    new[] {1, 0, 1},//1
                    new[] {1, 1, 1},//4
                    new[] {0, 2, 0},//6
                    new[] {0, 0, 1},//9
                    new[] {0, 1, 1}//11
                };
            }
        }

        private class _1 : Digit
        {
            protected internal override int value()
            {
                return 1;
            }

            protected override int[][] usedMatches()
            {
                // Only two slots are lit, both at column offset 1 with Position index 1, in rows 0
                // and 1.
                return new[]
                {
                    new[] {1, 0, 1},
                    new[] {1, 1, 1}
                };
            }
        }

        private class _2 : Digit
        {
            protected internal override int value()
            {
                return 2;
            }

            protected override int[][] usedMatches()
            {
                return new[]
                {
                    new[] {0, 0, 0},//0
                    new[] {1, 0, 1},//1
                    new[] {0, 1, 0},//2
                    new[] {0, 1, 1},//3
                    new[] {0, 2, 0}//6
                };
            }
        }
        private class _3 : Digit
        {
            protected internal override int value()
            {
                return 3;
            }

            protected override int[][] usedMatches()
            {
                return new[]
                {
                    new[] {0, 0, 0},//0
                    new[] {1, 0, 1},//1
                    new[] {0, 1, 0},//2
                    new[] {1, 1, 1},//4
                    new[] {0, 2, 0},//6
                };
            }
        }
        private class _4 : Digit
        {
            protected internal override int value()
            {
                return 4;
            }

            protected override int[][] usedMatches()
            {
                return new[]
                {
                    new[] {0, 0, 1},//9
                    new[] {1, 0, 1},//1
                    new[] {0, 1, 0},//2
                    new[] {1, 1, 1}//4
                };
            }
        }
        private class _5 : Digit
        {
            protected internal override int value()
            {
                return 5;
            }

            protected override int[][] usedMatches()
            {
                return new[]
                {
                    new[] {0, 0, 0},//0
                    new[] {0, 0, 1},//9
                    new[] {0, 1, 0},//2
                    new[] {1, 1, 1},//4
                    new[] {0, 2, 0},//6
                };
            }
        }
        private class _6 : Digit
        {
            protected internal override int value()
            {
                return 6;
            }

            protected override int[][] usedMatches()
            {
                return new[]
               {
                    new[] {0, 0, 0},//0
                    new[] {0, 0, 1},//9
                    new[] {0, 1, 0},//2
                    new[] {0, 1, 1},//3
                    new[] {1, 1, 1},//4
                    new[] {0, 2, 0}//6
                };
            }
        }
        private class _7 : Digit
        {
            protected internal override int value()
            {
                return 7;
            }

            protected override int[][] usedMatches()
            {
                return new[]
                {
                    new[] {0, 0, 0},//0
                    new[] {1, 0, 1},//1
                    new[] {1, 1, 1}//4
                };
            }
        }
        /// <summary>
        /// All seven slots of a digit area. Every other digit's table is a subset of this one, and
        /// calculateMatchesInPos relies on that.
        /// </summary>
        private class _8 : Digit
        {
            protected internal override int value()
            {
                return 8;
            }

            protected override int[][] usedMatches()
            {
                return new[]
                {
                    new[] {0, 0, 0},//0
                    new[] {1, 0, 1},//1
                    new[] {0, 0, 1},//9
                    new[] {0, 1, 0},//2
                    new[] {0, 1, 1},//3
                    new[] {1, 1, 1},//4
                    new[] {0, 2, 0}//6
                };
            }
        }
        private class _9 : Digit
        {
            protected internal override int value()
            {
                return 9;
            }

            protected override int[][] usedMatches()
            {
                return new[]
                {
                    new[] {0, 0, 0},//0
                    new[] {1, 0, 1},//1
                    new[] {0, 1, 0},//2
                    new[] {1, 1, 1},//4
                    new[] {0, 2, 0},//6
                    new[] {0, 0, 1},//9
                };
            }
        }
    }
}
