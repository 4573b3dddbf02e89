using System.Net.Sockets;
using System.Text;
using UnityEngine;

public class TcpClientNetwork
{
    private static TcpClient client;
    private static NetworkStream stream;
    public static TcpClient GetTcpClient()
    {
        return client;
    }

    /// <summary>
    /// async void: callers cannot await this and exceptions never reach them, so every error is
    /// caught here.
    /// </summary>
    public static async void StartClient(string ipAddress, int port)
    {
        if(NetworkManager.instance.isConnecting)
        {
            Debug.LogWarning("既に接続中です");
            return;
        }
        try
        {
            // サーバーに接続
            client = new TcpClient(ipAddress, port);
            NetworkManager.instance.ConnectionComplete();
            stream = client.GetStream();
            // Set only after the stream exists, so WriteAsync never reaches a null stream.
            NetworkManager.instance.isConnecting = true;

            // A single read can hold part of a message or several messages; Receive gets whatever
            // arrived.
            byte[] buffer = new byte[1024];
            int bytesRead;
            string receivedData;
            do
            {
                // データを受信
                bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length);
                // Zero bytes means the peer closed the connection.
                if (bytesRead == 0) break;
                receivedData = Encoding.UTF8.GetString(buffer, 0, bytesRead);
                NetworkManager.instance.Receive(receivedData);
            } while (receivedData != "Disconnect");
            // 通信を終了
            client.Close();
        }
        catch (SocketException e)
        {
            // ソケット例外が発生した場合、エラーメッセージを表示
            Debug.Log($"SocketException: {e.Message}");
        }
        catch (System.Exception e)
        {
            // その他の例外が発生した場合、エラーメッセージを表示
            Debug.Log($"Exception: {e.Message}");
        }
        // Reset on every exit path, normal or failed, so a new connection can start.
        NetworkManager.instance.isConnecting = false;
    }

    /// <summary>
    /// Writes are not queued; overlapping calls may run at the same time.
    /// </summary>
    public static async void WriteAsync(string message)
    {
        if (!NetworkManager.instance.isConnecting) return;
        var bytes = Encoding.UTF8.GetBytes(message);
        await stream.WriteAsync(bytes, 0, bytes.Length);
    }
}
