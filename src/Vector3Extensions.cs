/*
 * Extension helpers for direction, copying a vector with one component changed, and orientation
 * tests. Vector3 is a struct, so the Set methods return new values and leave the receiver
 * unchanged.
 */
using UnityEngine;

public static class Vector3Extensions 
{
        /// <summary>
        /// Returns the unit vector pointing from fromVector to toVector; if the two points are
        /// equal, Unity's normalized gives a zero vector.
        /// </summary>
        public static Vector3 DirectionTo(this Vector3 fromVector, Vector3 toVector)
    {
       return (toVector - fromVector).normalized;
    }
	
    /// <summary>
    /// Returns a copy with x replaced; the caller must assign the result.
    /// </summary>
    public static Vector3 SetX(this Vector3 vector, float xValue)
    {
        Vector3 newVector = new Vector3(xValue, vector.y, vector.z);
        
        return newVector;
    }
    
    //Returns the same Vector with a new y value
    public static Vector3 SetY(this Vector3 vector, float yValue)
    {
        Vector3 newVector = new Vector3(vector.x, yValue, vector.z);
        
        return newVector;
    }
    
    //Returns the same Vector with a new z value
    public static Vector3 SetZ(this Vector3 vector, float zValue)
    {
        Vector3 newVector = new Vector3(vector.x, vector.y, zValue);
        
        return newVector;
    }
	
	/// <summary>
	/// True when forward points against world +Z; for example, a 180-degree turn about y gives a
	/// dot of -1 and returns true. Facing exactly sideways gives 0 and returns false.
	/// </summary>
	public static bool IsFacingForward(this Transform transform)
	{
		bool isFacingForward = Vector3.Dot(transform.forward, Vector3.forward) < 0;
		return isFacingForward;
	}
	
	/// <summary>
	/// Same test as the Transform overload, applied to the object's transform.
	/// </summary>
	public static bool IsFacingForward(this GameObject gameObject)
	{
		bool isFacingForward = Vector3.Dot(gameObject.transform.forward, Vector3.forward) < 0;
		return isFacingForward;
	}
	
	public static bool IsRightSideUp(this Transform transform)
	{
		// True when the local up axis has a positive world-up component; lying exactly on its side
		// gives 0 and returns false.
		bool isRightSideUp = Vector3.Dot(transform.up, Vector3.up) > 0;
		return isRightSideUp;
	}
	
	public static bool IsRightSideUp(this GameObject gameObject)
	{
		bool isRightSideUp = Vector3.Dot(gameObject.transform.up, Vector3.up) > 0;
		return isRightSideUp;
	}
}
