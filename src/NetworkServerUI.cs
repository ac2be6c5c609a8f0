/*
 * Host side: listens on port 25000 and handles message id 888 as a string. A message shaped
 * "id|h|v" moves the Move bound to that id. An unknown id is bound to the next playerS entry, and
 * once PlayersCount ids have joined, GameManager.Init is called once. Messages without '|', such
 * as the client's empty opening message, are only logged.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Networking.NetworkSystem;

public class NetworkServerUI : MonoBehaviour
{
  

    public Move[] playerS;

    public Dictionary<string, Move> mappingPlayer;

    public GameManager manager;

    private int index = 0;

    private bool init = false;
    // Use this for initialization
    void Start()
    {
        mappingPlayer = new Dictionary<string, Move>();
        NetworkServer.Listen(25000);
        NetworkServer.RegisterHandler(888, ServerReceiveMessage);
    }
    
    /// <summary>
    /// True once at least number ids are mapped, e.g. 2 joined with number 3 gives false.
    /// </summary>
    public bool isStartGame(int number)
    {
        return mappingPlayer.Count >= number;
    }
    void ServerReceiveMessage(NetworkMessage message)
    {
        StringMessage msg = message.ReadMessage<StringMessage>();
        Debug.Log(msg.value);

        
        if (msg.value.Contains("|"))
        {
            string[] split = msg.value.Split('|');
            // Shorter messages are dropped; fields beyond the third are ignored.
            if (split.Length < 3)
                return;
            if (mappingPlayer.ContainsKey(split[0]))
            {
                float hDelta;
                float vDelta;
                // If either number fails to parse, no move happens, but the id stays mapped.
                if (float.TryParse(split[1], out hDelta) && float.TryParse(split[2], out vDelta))
                    mappingPlayer[split[0]].MovePlayer(hDelta, vDelta);
            }
            else
            {
                // Binding also stops when playerS runs out, even if PlayersCount is larger.
                if (!init && playerS != null && index < playerS.Length)
                {
                    // The joining message's deltas are not applied; movement starts with the next
                    // message.
                    mappingPlayer.Add(split[0], playerS[index]);
                    index++;
                
                    // The game starts once PlayersCount players have joined; later ids are ignored.
                    if(index >= manager.PlayersCount)
                    {
                            manager.Init();
                            init = true;
                    }
                }
                
               
            }
        }

    }
    void OnGUI()
    {
        String ipAdress = Network.player.ipAddress;
        GUI.Box(new Rect(10, Screen.height - 50, 100, 50), ipAdress);
        GUI.Label(new Rect(20, Screen.height - 35, 100, 20), "STATUS:" + NetworkServer.active);
    }

}
