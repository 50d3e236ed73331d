/*
 * Holds one match's grid coordinates (column, row and an AbstractGrid.Position), its selection
 * flag and its scene object. init sets the coordinates after the object is constructed.
 */
using Assets.Scripts.Geometry;
using UnityEngine;

namespace Assets.Scripts.Domain
{
public class Match {

    public Match()
    {}

    public int column { get; set; }
    public int row { get; set; }
    public AbstractGrid.Position position { get; set; }
    public bool isSelected { get; set; }
    public GameObject GameObject { get; set; }
    
    public static Match buildMatch(Puzzle puzzle) {
		return new Match();
	}

    public void init(int column, int row, AbstractGrid.Position position) {
		this.column = column;
		this.row = row;
		this.position = position;
	}

    public void setSpritePosition(float x, float y) {}

    /// <summary>
    /// Only false has an effect: it hands GameObject back to PoolManager. Passing true leaves the
    /// object as it is.
    /// </summary>
    public void setVisible(bool isVisible)
    {
        if(!isVisible)
        {
            PoolManager.Instance.Despawn(GameObject);
        }
    }

    public int getColumn() 
    {
		return column;
	}
	
	public int getRow() 
    {
		return row;
	}
	
	public AbstractGrid.Position getPosition() 
    {
		return position;
	}

	public override string ToString()
	{
	    // Gives text such as "col: 2 row: 3 pos:" followed by the position's own text.
	    return "col: " + column + " row: " + row + " pos:" + position;
	}
}
}
