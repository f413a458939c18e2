/*
 * Stores views only at occupied grid cells, keyed by GridPoint, so empty cells cost nothing. The
 * (x, y) overloads wrap their arguments in a GridPoint and do the same lookup.
 */
using System.Collections.Generic;

public class FSSparseGrid
{
    private Dictionary<GridPoint, IPlatformScriptableView> mGrid;

    public FSSparseGrid()
    {
        mGrid = new Dictionary<GridPoint, IPlatformScriptableView>();
    }
    
    public bool IsOccupied(GridPoint p)
    {
        return mGrid.ContainsKey(p);
    }
    
    public bool IsOccupied(int x, int y)
    {
        return mGrid.ContainsKey(new GridPoint(x, y));
    }

    public bool TryGetValue(GridPoint p, out IPlatformScriptableView view)
    {
        return mGrid.TryGetValue(p, out view);
    }

    public bool TryGetValue(int x, int y, out IPlatformScriptableView view)
    {
        return mGrid.TryGetValue(new GridPoint(x, y), out view);
    }

    public void Add(GridPoint p, IPlatformScriptableView view)
    {
        // Dictionary.Add throws if the cell is already occupied, so a cell can hold only one view.
        mGrid.Add(p, view);
    }

    public void Add(int x, int y, IPlatformScriptableView view)
    {
        mGrid.Add(new GridPoint(x,y), view);
    }

    public bool Remove(GridPoint p)
    {
        // Returns false when the cell was empty.
        return mGrid.Remove(p);
    }

    public bool Remove(int x, int y)
    {
        return mGrid.Remove(new GridPoint(x,y));
    }
}
