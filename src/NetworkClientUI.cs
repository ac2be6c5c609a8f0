/*
 * Phone-side UNET client. Start creates a static NetworkClient; OnGUI shows the local IP and
 * connection status, plus a connect button until connected. Connect targets port 25000 at
 * serverAddress, sends an empty string on message id 888, and then creates the player id.
 * SendJoystickInfo is static and called through the class by MoveClient; it sends "id|h|v" strings
 * on the same message id, which the server splits.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;




public class NetworkClientUI : MonoBehaviour
{
    /// <summary>
    /// Shared by isConnect and SendJoystickInfo; it exists only after Start has run.
    /// </summary>
    static NetworkClient client;
    private static string id;

    public string serverAddress = "192.168.43.115";

    // Use this for initialization
    void Start()
    {
        client = new NetworkClient();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public bool isConnect()
    {
        return client.isConnected;
    }

    void OnGUI()
    {
        string ipAdress = Network.player.ipAddress;
        GUI.Box(new Rect(10, Screen.height - 50, 100, 50), ipAdress);
        GUI.Label(new Rect(20, Screen.height - 35, 100, 20), "STATUS: " + client.isConnected);


        if (!client.isConnected)
        {

            if (GUI.Button(new Rect(20, 20, 1000, 150), "CONNECT "))
            {

                Connect();
            }

        }


    }

    //Connettersi e identificarsi
    void Connect()
    {
        client.Connect(serverAddress, 25000);
        StringMessage msg = new StringMessage();
        msg.value = "";

        client.Send(888, msg);
        // A new Guid, so no two phones share an id and a player.
        id = "" + System.Guid.NewGuid();
      
    }


    static public void SendJoystickInfo(float hDelta, float vDelta)
    {
        if (client.isConnected)
        {
            StringMessage msg = new StringMessage();

            // The server splits on '|', reading field 0 as the id and fields 1 and 2 as floats.
            msg.value = id + "|" + hDelta + "|" + vDelta;
            client.Send(888, msg);
        }
    }
}
