/*
 * Shows or hides a board's trail and sound and keeps them in step over the network. The owner
 * sends each new state to the others, and a copy that the owner does not own asks the owner for
 * the current state when it wakes. States 1 and 3 show and play, and state 2 hides and stops.
 */
using UnityEngine;

[System.Serializable]
public class PlayerRefboardTrail:MonoBehaviour
{
	public TrailVis trailVis;
	public traparAudio trapAudio;
	
	int emitState=2;
    public void Awake()
    {
        if(!networkView.isMine)
        {
            // Lets a late-joining copy catch up on the owner's current state.
            networkView.RPC("SendState",networkView.owner);
        }
    }

    [RPC]
    public void SendState(NetworkMessageInfo info)
    {
        networkView.RPC("EmitState",info.sender,(emitState));
    }
    

    [RPC]
    public void EmitState(int state)
    {
        
        if(state==1){trailVis.Vis(true);}
        if(state==2){trailVis.Vis(false);}
        else if(state==3){trailVis.Vis(true);}
        
        emitState=state;
        if(trapAudio!=null)
        {
            switch(state)
            {
                case 1:
                	trapAudio.PlayTrapar();
                    break;
                case 2:
                	trapAudio.StopTrapar(1);
                    break;
                case 3:
                	trapAudio.PlayTrapar();
                    break;
                default:
                    break;
            }
        }
        // Only the owner rebroadcasts, so remote copies receiving the RPC do not send it again.
        if(networkView.isMine) networkView.RPC("EmitState",RPCMode.Others,state);
    }
}
