/// <summary>
/// Keeps a col × row × pos grid in one flat array at index x + col * (y + row * z). Only that flat
/// index is bounds-checked, not each axis.
/// </summary>
public class Array3D<T>
{
    private readonly T[] _array;
    private readonly int _col;
    private readonly int _row;
    private readonly int _pos;

    public Array3D(int col, int row, int pos)
    {
        _col = col;
        _row = row;
        _pos = pos;
        _array = new T[col * row * pos];
    }

    public void Set(int x, int y, int z, T value)
    {
        _array [x + _col * (y + _row * z)] = value;
    }

    public T Get(int x, int y, int z)
    {
        return _array[x + _col * (y + _row * z)];
    }
}
