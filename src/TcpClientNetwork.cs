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
        // A client that is still set is connecting or connected.
        if(NetworkManager.instance.isConnecting || client != null)
        {
            Debug.LogWarning("既に接続中です");
            return;
        }
        try
        {
            // サーバーに接続
            client = new TcpClient();
            await client.ConnectAsync(ipAddress, port);
            NetworkManager.instance.ConnectionComplete();
            stream = client.GetStream();
            // Set only after the stream exists, so WriteAsync never reaches a null stream.
            NetworkManager.instance.isConnecting = true;

            // A single read can hold part of a message or several messages; Receive gets whatever
            // arrived.
            byte[] buffer = new byte[1024];
            // The decoder keeps a character split between two reads for the next one.
            var decoder = Encoding.UTF8.GetDecoder();
            char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];
            int bytesRead;
            string receivedData;
            do
            {
                // データを受信
                bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length);
                // Zero bytes means the peer closed the connection.
                if (bytesRead == 0) break;
                receivedData = new string(chars, 0, decoder.GetChars(buffer, 0, bytesRead, chars, 0));
                NetworkManager.instance.Receive(receivedData);
            } while (receivedData != "Disconnect");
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
        // 通信を終了, and reset on every exit path, normal or failed, so a new connection can start.
        client?.Close();
        client = null;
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
