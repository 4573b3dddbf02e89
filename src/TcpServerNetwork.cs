using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

public class TcpServerNetwork
{
    private static TcpListener listener;
    private static TcpClient client;
    private static NetworkStream stream;
    public static TcpClient GetTcpClient()
    {
        return client;
    }

    /// <summary>
    /// Accepts exactly one client, then stops listening when that session ends.
    /// </summary>
    public static async void StartServer(IPAddress ipAddress, int port)
    {
        if(NetworkManager.instance.isConnecting)
        {
            Debug.LogWarning("既に接続中です");
            return;
        }
        try
        {
            // サーバーを起動
            listener = new TcpListener(ipAddress, port);
            listener.Start();

            // クライアントの接続を待待機
            client = await listener.AcceptTcpClientAsync();
            NetworkManager.instance.ConnectionComplete();
            stream = client.GetStream();
            // Set only after the stream exists, so WriteAsync cannot use a null stream.
            NetworkManager.instance.isConnecting = true;

            // クライアントからのデータ受け取り
            byte[] buffer = new byte[1024];
            int bytesRead;
            string receivedData;
            do
            {
                bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length);
                // Zero bytes means the client closed the connection.
                if (bytesRead == 0) break;
                receivedData = Encoding.UTF8.GetString(buffer, 0, bytesRead);
                NetworkManager.instance.Receive(receivedData);
            } while (receivedData != "Disconnect");
            // 通信を終了
            client.Close();
            listener.Stop();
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
        // Reset however the session ends. After an exception the listener may still be running.
        NetworkManager.instance.isConnecting = false;
    }

    /// <summary>
    /// Does nothing until a client is connected.
    /// </summary>
    public static async void WriteAsync(string message)
    {
        if (!NetworkManager.instance.isConnecting) return;
        var bytes=Encoding.UTF8.GetBytes(message);
        await stream.WriteAsync(bytes, 0, bytes.Length);
    }
}
