using System.Net;
using UnityEngine;

/// <summary>
/// One-to-one match: one player hosts, the other joins at the address and port the settings give.
/// </summary>
public class NetworkManager : MonoBehaviour
{
    public static NetworkManager instance;
    public bool isConnecting;
    [SerializeField] string ipAddress;
    [SerializeField] int port;
    [SerializeField] MessagePanel messagePanel;

    void Awake()
    {
        instance = this;
    }

    public void HostButton()
    {
        TcpServerNetwork.StartServer(IPAddress.Parse(ipAddress), port);
    }

    public void JoinButton()
    {
        TcpClientNetwork.StartClient(ipAddress, port);
    }

    public void ConnectionComplete()
    {
        messagePanel.SetHeader("対戦相手と接続しました");
    }

    public void Receive(string text)
    {
        messagePanel.SetFooter(text);
    }
}
