/*
 * Controls the two boost flames and their lights, which are created per vehicle model, and mirrors
 * boost on or off to other peers.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ThrusterController : MonoBehaviour
{

    public Transform boostFlame;

    public traparAudio trapAud;

    private bool isMine;

    private NetworkView netView;

    private ParticleEmitter emitterL;

    private ParticleEmitter emitterR;

    private Light lightL;

    private Light lightR;

    public bool gotEarly;

    public bool cState;

    public ThrusterController()
    {
        isMine = false;
        gotEarly = false;
        cState = false;
    }

    public void Awake()
    {
        // Ownership is cached once; only the owner rebroadcasts PartBoost.
        netView = networkView;
        isMine = netView.isMine;
    }

    /// <summary>
    /// Instantiates a flame under thruster_L and one under thruster_R of the new model, giving the
    /// emitters and lights that PartBoost switches.
    /// </summary>
    public void SetVehicleModel(Transform newVeh)
    {
        emitterL = X3d.PInstantiate(boostFlame.gameObject, deepSearch.Find(newVeh, "thruster_L")).particleEmitter;
        emitterR = X3d.PInstantiate(boostFlame.gameObject, deepSearch.Find(newVeh, "thruster_R")).particleEmitter;
        lightL = emitterL.light;
        lightR = emitterR.light;
    }

    [RPC]
    public void PartBoost(bool state)
    {
        // An off that arrives while already off sets gotEarly. The next on then only clears it and
        // marks cState on, without touching emitters, lights, audio or peers. Any other call
        // applies the state.
        if (!state && !cState && !gotEarly)
            gotEarly = true;
        else if (state && gotEarly)
        {
            gotEarly = false;
            cState = true;
        }
        else
        {
            cState = state;
            emitterL.emit = state;
            emitterR.emit = state;
            lightL.enabled = state;
            lightR.enabled = state;
            // The owner relays to others; the receiving copies are not owners, so the RPC does not
            // echo.
            if (isMine)
                netView.RPC("PartBoost", RPCMode.Others, new object[] { state });

            // Boost audio plays only when a traparAudio is assigned.
            if (trapAud)
                if (state)
                    trapAud.StartBoost();
                else
                    trapAud.StopBoost();
        }
    }

    public void Main()
    {
    }
}
