/*
 * Defines Point, an integer grid coordinate compared by x and y, plus helpers that sample Bézier
 * curves and parse "x;y;z" text into a Vector3. The bool overload of CurveBezie chains two-point
 * samples end to end.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public struct Point 
{
	public int x;
	public int y;
	
	public Point(int x, int y) 
    {
		this.x = x;
		this.y = y;			
	}
	
	public override int GetHashCode ()
	{				
		return base.GetHashCode ();
	}
		
	
	public override bool Equals (object obj)
	{		
		return base.Equals (obj);
	}
	
	public override string ToString()
	{
		return "{"+ x + "; "+y +"}"; 
	}
			
		
	/// <summary>
	/// == compares the two fields directly; Equals and GetHashCode use the default struct behavior.
	/// </summary>
	public static bool operator == (Point a, Point b) 
    {	
		if(a.x == b.x && a.y == b.y)			
			return true;		
		return false;
	}
	
	
	public static bool operator != (Point a, Point b) 
    {	
		if(a.x == b.x && a.y == b.y)			
			return false;		
		return true;
	}	
}

public static class Simplify
{
	/// <summary>
	/// Samples the curve over all of P at length+1 evenly spaced t from 0 to 1, weighting each
	/// point by its Bernstein term; two points with length 2 give P0, their midpoint and P1.
	/// </summary>
	public static List<Vector3> CurveBezie (Vector3[] P, int length)
	{
		List<Vector3> result = new List<Vector3>();		
		float t;
		Vector3 B;				
		B = new Vector3();		
		for(int i = 0; i < length+1;i++)
		{						
			t = (float) i/length;			
			for(int j = 0;j<P.Length;j++)
			{
				B += P[j] * _B(j, P.Length -1, t);				
			}			
			result.Add(B);
			B = new Vector3();			
		}		
		return result;
	}
			
	static float _B (int i, int n, float t)
	{
		return (Factorial(n)/(Factorial(i)*Factorial(n-i)))*Mathf.Pow(t,i)*Mathf.Pow(1-t,n-i);
	}
	
	/// <summary>
	/// Float product of 1 through f; 0 or a negative value gives 1.
	/// </summary>
	static float Factorial (int f)
	{
		float result = 1;
		for(int i = 1; i < f+1; i++)
			result*=i;			
		return result;
	}
	
	/// <summary>
	/// Samples each straight segment with length steps and drops its first point, so joints are not
	/// repeated and P[0] is left out: three points with length 2 give four points.
	/// </summary>
	public static List<Vector3> CurveBezie (Vector3[] P, int length, bool drob)
	{
		List<Vector3> result = new List<Vector3>();
		
		for(int i = 0;i < P.Length - 1; i++)
		{
			List<Vector3> temp = CurveBezie(new Vector3[]{P[i],P[i+1]}, length);
			temp.RemoveAt(0);
			for(int j = 0; j < temp.Count;j++)
				result.Add(temp[j]);
		}
		return result;
	}	
	
	public static Vector3 ToVector3(this string text)
	{
		Vector3 v = new Vector3();
		// Parsing uses the current culture's number format.
		v.x = float.Parse(text.Split(new char[] {';'})[0]);
		v.y = float.Parse(text.Split(new char[] {';'})[1]);
		v.z = float.Parse(text.Split(new char[] {';'})[2]);
		return v; 
	}
}
