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
		var self = this;
		// Non-owners ask the owner for its model id and colour. Only the owner reads them from
		// PlayerInfos.
		if (!netView.isMine) netView.RPC("GtMsh", netView.owner);
		else self.LoadRefboardMesh();
	}

	public virtual void LoadRefboardMesh()
	{
		var text = string.Empty;
		if (netView.isMine)
		{
			refId = PlayerInfos.refboardModel;
			refCol = PlayerInfos.refboardColor;
		}

		// Unknown ids, including 0 and 1, fall back to refboard3.
		switch (refId)
		{
			case 2 when true:
				text = "refboard2";
				break;

			case 3 when true:
				text = "refboard3";
				break;

			case 4 when true:
				text = "refboardX";
				break;

			default:
				text = "refboard3";
				break;
		}

		var transform = (Transform)Resources.Load("Player Boards/" + text, typeof(Transform));

		// A missing resource also falls back to refboard3, and a warning is logged.
		if (!transform)
		{
			transform = (Transform)Resources.Load("Player Boards/refboard3", typeof(Transform));
			DebugConsole.LogWarning("Could not find " + text + " for id " + refId);
		}

		netRefboard.boardModel = (Transform)Instantiate(transform, this.transform.position, this.transform.rotation);
		X3d.QuickParent(netRefboard.boardModel, this.transform);
		// The root collider takes the model's box size and center. The model's own collider is
		// then destroyed, so only one box remains.
		BoxCollider collider = (BoxCollider)GetComponent(typeof(BoxCollider));
		BoxCollider collider1 = (BoxCollider)netRefboard.boardModel.GetComponent(typeof(BoxCollider));
		collider.size = collider1.size;
		collider.center = collider1.center;
		Destroy(collider1);
		colorMesh = (ColorMesh)netRefboard.boardModel.GetComponent(typeof(ColorMesh));
		colorMesh.newColor = refCol;
		RuntimeServices.SetProperty(GetComponent(typeof(DontGoThroughThings)), "enabled", true);
	}

	[RPC]
	public virtual void GtMsh(NetworkMessageInfo info)
	{
		// The server relays the request to the owner, naming the original sender. The owner then
		// replies to that sender directly through FMsg.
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
		var self = this;
		refId = nId;
		// The colour travels through the RPC packed in a Quaternion and is unpacked here.
		refCol = X3d.QuatToColor(nCol);
		self.LoadRefboardMesh();
	}

	public virtual void Main() { }
}
