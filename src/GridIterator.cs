/*
 * Walks a grid of columns by rows, optionally by positions, in a fixed order and hands each cell
 * to an executor supplied by the caller. Columns form the outer loop and positions the inner one.
 * run2D asks the executor for its result only after every cell has been visited.
 */
using UnityEngine;

public class GridIterator<TO>
{
    #region Interfaces

    public interface ISimpleExecutor
    {
        void execute(int col, int row, int pos);
    }

    public interface ISimple2DExecutor
    {
        void execute(int col, int row);
    }

    public interface I2DExecutorWithResult : ISimple2DExecutor
    {
        TO buildResult();
    }

    #endregion

    #region Implementation

    public GridIterator()
    {

    }

    /// <summary>
    /// e.g. run(2, 1, 3, e) calls e with (0,0,0), (0,0,1), (0,0,2), (1,0,0), (1,0,1) and (1,0,2). A
    /// zero count means no calls at all.
    /// </summary>
    public void run(int colNumber, int rowNumber, int posNumber, ISimpleExecutor executor)
    {
        for (int col = 0; col < colNumber; col++)
        {
            for (int row = 0; row < rowNumber; row++)
            {
                for (int pos = 0; pos < posNumber; pos++)
                {
                    executor.execute(col, row, pos);
                }
            }
        }
    }

    /// <summary>
    /// buildResult is still called when a count is zero, so it must handle a run that visited no
    /// cells.
    /// </summary>
    public TO run2D(int colNumber, int rowNumber, I2DExecutorWithResult executor)
    {
        for (int col = 0; col < colNumber; col++)
        {
            for (int row = 0; row < rowNumber; row++)
            {
                executor.execute(col, row);
            }
        }
        return executor.buildResult();
    }

    #endregion
}
