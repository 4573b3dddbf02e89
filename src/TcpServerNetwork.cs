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
        // A listener that is still set is waiting for a client or in a session.
        if(NetworkManager.instance.isConnecting || listener != null)
        {
            Debug.LogWarning("既に接続中です");
            return;
        }
        try
        {
            // サーバーを起動
            listener = new TcpListener(ipAddress, port);
            listener.Start();

            // クライアントの接続を待機
            client = await listener.AcceptTcpClientAsync();
            NetworkManager.instance.ConnectionComplete();
            stream = client.GetStream();
            // Set only after the stream exists, so WriteAsync cannot use a null stream.
            NetworkManager.instance.isConnecting = true;

            // クライアントからのデータ受け取り
            byte[] buffer = new byte[1024];
            // The decoder keeps a character split between two reads for the next one.
            var decoder = Encoding.UTF8.GetDecoder();
            char[] chars = new char[Encoding.UTF8.GetMaxCharCount(buffer.Length)];
            int bytesRead;
            string receivedData;
            do
            {
                bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length);
                // Zero bytes means the client closed the connection.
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
        // 通信を終了: however the session ends, so the port is free for the next one.
        client?.Close();
        listener?.Stop();
        listener = null;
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
