/*
 * Serializable rule that overwrites selected components of a vector with fixed values.
 */
using UnityEngine;
using System;

[Serializable]
public class Vector3Constraint
{
	public	Vector3	constraint			= Vector3.zero;
	public	bool	constraintX			= true;
	public	bool	constraintY			= true;
	public	bool	constraintZ			= true;
	
	public Vector3Constraint (Vector3 constraint, bool constraintX, bool constraintY, bool constraintZ)
	{
		this.constraint		= constraint;
		this.constraintX	= constraintX;
		this.constraintY	= constraintY;
		this.constraintZ	= constraintZ;
	}
	
	/// <summary>
	/// For example, a constraint of (0, 2, 0) with only Y set turns (5, 7, 1) into (5, 2, 1).
	/// </summary>
	public Vector3 Apply (Vector3 v)
	{
		if(constraintX)
			v.x	= constraint.x;
		if(constraintY)
			v.y	= constraint.y;
		if(constraintZ)
			v.z	= constraint.z;
		return v;
	}
}
