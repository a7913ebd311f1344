/*
 * Applies a set of materials to a renderer and keeps two colors, the main color and "_Tint", in
 * sync over Unity's legacy networking as one comma-separated string. On the local side,
 * SetNewColors schedules CheckLocal, which retries until the renderer and materials are present
 * and then sets canSendNetwork. SendMeshColors waits on that flag before it reads the colors and,
 * on a client, pushes them to the server. A remote copy asks through QueryColor, and the server
 * answers GetColorFromServer by calling SetNetworkMeshColor on the sender only. SetMesh starts
 * CheckRenderer, which applies the received colors once they arrive.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;
using Xstream.Core;
using NetworkMessageInfo = UnityEngine.NetworkMessageInfo;

[System.Serializable]
public class CustomColor : MonoBehaviour
{
    /// <summary>
    /// Renderer whose materials are replaced and whose first material supplies or receives the
    /// color and "_Tint" values.
    /// </summary>
    public Renderer colorMesh;
    Material[] incomingMats;
    /// <summary>
    /// Index 0 holds the main color and index 1 holds "_Tint". SendMeshColors fills it locally, and
    /// SetNetworkMeshColor fills it from the wire.
    /// </summary>
    public Color[] sendingColors;
    /// <summary>
    /// Set only by CheckLocal once the new materials are applied; SendMeshColors polls it.
    /// </summary>
    bool canSendNetwork;
    /// <summary>
    /// Read only to log a warning in GetColorFromServer.
    /// </summary>
    bool hasFinishedRX;

    public CustomColor()
    {
        canSendNetwork = false;
        hasFinishedRX = false;
    }
    public void SetNewColors(Material[] newMats)
    {
        incomingMats = newMats;
        Invoke("CheckLocal", 0.25f);
    }
    public void SendMeshColors()
    {
        if (!canSendNetwork)
        {
            // Re-invokes itself every 0.3 s until CheckLocal has applied the materials, so the
            // colors read below come from the new materials.
            Invoke("SendMeshColors", 0.3f);
            return;
        }
        sendingColors = new Color[2];
        sendingColors[0] = colorMesh.material.color;
        sendingColors[1] = colorMesh.material.GetColor("_Tint");
        var str = Serialize(sendingColors);
        // On a server, the colors stay in sendingColors and are handed out on request by
        // GetColorFromServer.
        if (Network.isClient)
        {
            networkView.RPC("SetNetworkMeshColor", RPCMode.Server, str);
            hasFinishedRX = true;
        }
        else
            hasFinishedRX = true;
    }
    public void QueryColor()
    {
        // Off a client, the stored colors are round-tripped through Serialize and Deserialize
        // locally instead of going over the wire.
        if (Network.isClient)
            networkView.RPC("GetColorFromServer", RPCMode.Server);
        else
            GetColorFromSelf();
    }
    public void GetColorFromSelf()
    {
        var str = Serialize(sendingColors);
        SetNetworkMeshColor(str);
    }
    [RPC]
    public IEnumerator GetColorFromServer(NetworkMessageInfo info)
    {
        NetworkPlayer sender = info.sender;
        // While no colors are stored, waits 0.1 s and starts a fresh coroutine with the same info,
        // so the reply still reaches the original requester.
        if (sendingColors.Length < 1)
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine("GetColorFromServer", info);
        }
        else
        {
            if (!hasFinishedRX)
                DebugConsole.LogWarning("Sending colors even though we haven't finished RX");
            var str = Serialize(sendingColors);
            // Addressed to the requesting player alone, not broadcast.
            networkView.RPC("SetNetworkMeshColor", sender, str);
            yield return null;
        }
    }
    [RPC]
    public void SetNetworkMeshColor(string newColors)
    {
        // Only stores the colors; CheckRenderer is what puts them on the renderer.
        sendingColors = Deserialize(newColors);
        hasFinishedRX = true;
    }
    public void CheckLocal()
    {
        // Polls every 0.5 s until both the renderer and a non-empty material array exist.
        if (colorMesh && incomingMats.Length > 0)
        {
            colorMesh.materials = incomingMats;
            canSendNetwork = true;
        }
        else
        {
            DebugConsole.LogMessage("color mesh: " + colorMesh + " mats: " + incomingMats.Length + "\n. Good values are UnityEngine.Renderer and more than 1");
            Invoke("CheckLocal", 0.5f);
        }
    }
    public void CheckRenderer()
    {
        // Polls every 0.5 s until colors have been received.
        if (colorMesh && sendingColors.Length > 0)
        {
            colorMesh.material.color = sendingColors[0];
            colorMesh.material.SetColor("_Tint", sendingColors[1]);
        }
        else
            Invoke("CheckRenderer", 0.5f);
    }
    /// <summary>
    /// Writes four fields per color in round-trip "R" format with the invariant culture. For
    /// example, red and grey give "1,0,0,1,0.5,0.5,0.5,1". A null array becomes an empty string,
    /// which Deserialize turns back into an empty array.
    /// </summary>
    public string Serialize(Color[] colors)
    {
        if (colors == null)
            return string.Empty;
        var parts = new string[colors.Length * 4];
        for (int i = 0; i < colors.Length; i++)
        {
            parts[i * 4] = colors[i].r.ToString("R", CultureInfo.InvariantCulture);
            parts[i * 4 + 1] = colors[i].g.ToString("R", CultureInfo.InvariantCulture);
            parts[i * 4 + 2] = colors[i].b.ToString("R", CultureInfo.InvariantCulture);
            parts[i * 4 + 3] = colors[i].a.ToString("R", CultureInfo.InvariantCulture);
        }
        return string.Join(",", parts);
    }
    public Color[] Deserialize(string text)
    {
        if (string.IsNullOrEmpty(text))
            return new Color[0];
        var parts = text.Split(',');
        // A part count that is not a multiple of four throws: 8 parts give 2 colors, 7 parts fail.
        // float.Parse also throws on any non-numeric part.
        if (parts.Length % 4 != 0)
            throw new System.FormatException("Unexpected color data length");
        var colors = new Color[parts.Length / 4];
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = new Color(
                float.Parse(parts[i * 4], NumberStyles.Float, CultureInfo.InvariantCulture),
                float.Parse(parts[i * 4 + 1], NumberStyles.Float, CultureInfo.InvariantCulture),
                float.Parse(parts[i * 4 + 2], NumberStyles.Float, CultureInfo.InvariantCulture),
                float.Parse(parts[i * 4 + 3], NumberStyles.Float, CultureInfo.InvariantCulture));
        }
        return colors;
    }
    public void SetMesh(Renderer nMesh)
    {
        colorMesh = nMesh;
        // Only copies this peer doesn't own start polling to apply received colors.
        if (!networkView.isMine)
            CheckRenderer();
    }

    public void Main()
    {
    }
}
