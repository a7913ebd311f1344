/*
 * Builds each player's refboard model from a model id and a colour, keeping every network copy
 * consistent. The owner reads both values from PlayerInfos and builds at once. Other copies ask
 * the owner with GtMsh. When the server receives a request on a copy it doesn't own, it forwards
 * the request to the owner through FMsg. The owner replies to the requester with NeRefVars, which
 * stores the values and builds the same mesh.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class CustomRefboard : MonoBehaviour
{
	public ColorMesh colorMesh;
	public NetworkRefboard netRefboard;
	private NetworkView netView;
	private int refId;
	private Color refCol;

	public virtual void Awake()
	{
		netView = networkView;
	}


	// Use this for initialization
	public virtual void Start()
	{
		if (!netView.isMine) netView.RPC("GtMsh", netView.owner);
		else LoadRefboardMesh();
	}

	public virtual void LoadRefboardMesh()
	{
		var boardName = string.Empty;
		if (netView.isMine)
		{
			refId = PlayerInfos.refboardModel;
			refCol = PlayerInfos.refboardColor;
		}

		// For example, 2 gives refboard2 and 4 gives refboardX. Both 3 and any unknown id give
		// refboard3.
		switch (refId)
		{
			case 2:
				boardName = "refboard2";
				break;

			case 3:
				boardName = "refboard3";
				break;

			case 4:
				boardName = "refboardX";
				break;

			default:
				boardName = "refboard3";
				break;
		}

		var boardPrefab = (Transform)Resources.Load("Player Boards/" + boardName, typeof(Transform));

		// If the resource is missing, refboard3 is used instead and a warning is logged.
		if (!boardPrefab)
		{
			boardPrefab = (Transform)Resources.Load("Player Boards/refboard3", typeof(Transform));
			DebugConsole.LogWarning("Could not find " + boardName + " for id " + refId);
		}

		netRefboard.boardModel = (Transform)Instantiate(boardPrefab, this.transform.position, this.transform.rotation);
		X3d.QuickParent(netRefboard.boardModel, this.transform);
		// The model's box collider is copied onto the root and then destroyed, so only one
		// collider remains on the board.
		BoxCollider rootCollider = (BoxCollider)GetComponent(typeof(BoxCollider));
		BoxCollider modelCollider = (BoxCollider)netRefboard.boardModel.GetComponent(typeof(BoxCollider));
		rootCollider.size = modelCollider.size;
		rootCollider.center = modelCollider.center;
		Destroy(modelCollider);
		colorMesh = (ColorMesh)netRefboard.boardModel.GetComponent(typeof(ColorMesh));
		colorMesh.newColor = refCol;
		RuntimeServices.SetProperty(GetComponent(typeof(DontGoThroughThings)), "enabled", true);
	}

	[RPC]
	public virtual void GtMsh(NetworkMessageInfo info)
	{
		if (!netView.isMine && Network.isServer) netView.RPC("FMsg", netView.owner, info.sender);
		else if (netView.isMine) netView.RPC("NeRefVars", info.sender, refId, X3d.ColorToQuat(refCol));
	}

	[RPC]
	public virtual void FMsg(NetworkPlayer player)
	{
		netView.RPC("NeRefVars", player, refId, X3d.ColorToQuat(refCol));
	}

	[RPC]
	public virtual void NeRefVars(int nId, Quaternion nCol)
	{
		refId = nId;
		refCol = X3d.QuatToColor(nCol);
		LoadRefboardMesh();
	}

	public virtual void Main() { }
}
