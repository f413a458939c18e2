/*
 * Immutable integer grid cell. Value equality and a matching hash let it serve as a dictionary key
 * without boxing.
 */
using System;
using UnityEngine;

public struct GridPoint : IEquatable<GridPoint> {
    public readonly int x;
    public readonly int y;

    override public int GetHashCode() {
		int hash = 17;
		hash = hash*31 + x;
		hash = hash*31 + y;
		// For (2, 3): (17·31 + 2)·31 + 3 = 16402. Large coordinates wrap around in the default
		// unchecked arithmetic.
		return hash;
    }
	
	override public bool Equals(object other) {
        // Anything that is not a GridPoint, including null, compares unequal.
        return other is GridPoint ? Equals((GridPoint)other) : false;
	}
	
    public bool Equals(GridPoint other) {
		return x == other.x && y == other.y;
    }

    public GridPoint(int x, int y) {
		this.x = x;
		this.y = y;
    }
}
