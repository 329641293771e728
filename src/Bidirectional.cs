/*
 * Pairs two dictionaries as mirrors so a key-value pair can be looked up from either side:
 * leftRight answers by left key and rightLeft by right key. Add, Clear and both Remove overloads
 * change both maps together, which keeps every pair present in both maps or in neither.
 */
using System;
using System.Collections.Generic;

/**
 * This class allows for a two way lookup when searching dictionaries through left or right keys.
 */ 
public class Bidirectional<TLeft, TRight> : IBidirectional<TLeft, TRight>
{
	/// <summary>
	/// Forward map; every entry here has its reverse entry in rightLeft.
	/// </summary>
	private Dictionary<TLeft, TRight> leftRight = new Dictionary<TLeft, TRight>(); 
	private Dictionary<TRight, TLeft > rightLeft = new Dictionary<TRight, TLeft> (); 

    /**
	 * Adds a new Key-Value pair
	 * @param {TLeft} key
	 * @param {TRight} value
	 */ 
	public void Add (TLeft key, TRight value) {
        // Dictionary.Add throws ArgumentException on a duplicate key, so each left key and each
        // right value can belong to only one pair.
        if (rightLeft.ContainsKey(value)) {
            throw new System.ArgumentException("Right value already paired");
        }
        leftRight.Add(key, value);
        rightLeft.Add(value, key);
    }

    /**
	 * Removes all items from the collection
	 */ 
    public void Clear() {
        leftRight.Clear();
        rightLeft.Clear();
    }

    /**
     * Removes a key value pair from the collection using a left key
     */
    public void Remove(TLeft k) {
        if (k == null) {
            throw new System.ArgumentNullException("Left key is null");
        }
        
        // Resolve the left key to the right key
        TRight r;
        // A missing key is rejected by TryGetValue itself: r is then default(TRight), which for a
        // value type could name another pair's right value.
        if (!leftRight.TryGetValue(k, out r) || r == null) {
            throw new System.ArgumentNullException("Right key is null");
        }
        
        // Remove both key pairs
        leftRight.Remove(k);
        // Removing by the resolved right value keeps the reverse map in step.
        rightLeft.Remove(r);
    }

    /**
     * Removes a key value pair from the collection using a right key
     */ 
    public void Remove(TRight k) {
        if (k == null) {
            throw new System.ArgumentNullException("Right key is null");
        }

        TLeft l;
        if (!rightLeft.TryGetValue(k, out l) || l == null) {
            throw new System.ArgumentNullException("Cannot locate left key");
        }

        rightLeft.Remove(k);
        leftRight.Remove(l);
    }

    /**
     * Attempts to retrieve the value associated with the left key provided.
     */ 
    public bool TryGetValue (TLeft leftKey, out TRight value) {
		return leftRight.TryGetValue(leftKey, out value);
	}

    /**
     * Attempts to retrieve the value associated with the right key provided.
     */ 
    public bool TryGetValue(TRight rightKey, out TLeft value)
    {
        return rightLeft.TryGetValue(rightKey, out value);
    }
}
