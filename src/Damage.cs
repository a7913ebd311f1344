/*
 * Carries a damage event: amount, the dealing player's id and team, an optional weapon id and a
 * hit position. Besides the plain constructors it packs into and out of a Vector3 (amount, pId,
 * team) or a Quaternion that adds wId in w; pos is never packed and travels separately.
 */
using System;
using UnityEngine;

[Serializable]
public class Damage
{
	public float amount;
	public float pId;
	public int team;

	public int wId;
	public Vector3 pos;

	public Damage (float amt, float pID, int teamInt)
	{
		amount = amt;
		pId = pID;
		team = teamInt;
	}
	
	public Damage (float amt, float pID, int teamInt, int wid)
	{
		amount = amt;
		pId = pID;
		team = teamInt;
		wId = wid;
	}

	public Damage (Vector3 newVec)
	{
		amount = newVec.x;
		pId = newVec.y;
		// team is truncated on unpacking, so a z of 2.7 gives team 2.
		team = (int) newVec.z;
	}

	public Damage (Quaternion newQuat)
	{
		amount = newQuat.x;
		pId = newQuat.y;
		team = (int)newQuat.z;
		wId = (int)newQuat.w;
	}

	public Damage (Vector3 newVec, Vector3 newPos)
	{
		amount = newVec.x;
		pId = newVec.y;
		team = (int) newVec.z;
		pos = newPos;
	}

	public Damage (Quaternion newQuat, Vector3 newPos)
	{
		amount = newQuat.x;
		pId = newQuat.y;
		team = (int) newQuat.z;
		wId = (int) newQuat.w;
		pos = newPos;
	}
	
	public Damage (float amt, float pID, int teamInt, Vector3 position)
	{
		amount = amt;
		pId = pID;
		team = teamInt;
		pos = position;
	}
	
	public Damage (float amt, float pID, int teamInt, int wid, Vector3 position)
	{
		amount = amt;
		pId = pID;
		team = teamInt;
		wId = wid;
		pos = position;
	}

	public void ToPos(string newPos)
	{
		pos = X3d.parseVector3 (newPos);
	}

	public Vector3 ToVector3()
	{
		return new Vector3 (amount, pId, team);
	}

	public Quaternion ToQuat()
	{
		return new Quaternion (amount, pId, team, wId);
	}

}
