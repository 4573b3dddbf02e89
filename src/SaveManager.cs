/*
 * Saves and loads the player's progress as one encrypted JSON file. Save copies GameManager's
 * fields into SaveData, serialises it with Newtonsoft.Json, encrypts it with AES and writes it;
 * Load reverses those steps and writes the fields back. Load and Delete return 1 on success and 0
 * when no file exists, and Load returns -1 when the file cannot be decrypted or parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

public class SaveManager
{
    static string directoryPath = Application.dataPath + "/save";
    static string filePath = directoryPath + "/userData.sav";

    private static SaveManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new SaveManager();
            }
            return m_Instance;
        }
    }

    public static void Save()
    {
        DirectoryInfo di = new DirectoryInfo(directoryPath);
        // Create does nothing if the directory already exists, so Save works on the first run and
        // on later ones.
        di.Create();
        var saveData = new SaveData
        {
            cardNumber = GameManager.instance.cardNumber,
            packNumber = GameManager.instance.packNumber,
            useDeckName = GameManager.instance.useDeckName,
            deckPreset = GameManager.instance.deckPreset,
            money=GameManager.instance.money,
            clearCampaign=GameManager.instance.clearCampaign,
		};
        StreamWriter sr = new StreamWriter(filePath, false);
        string encryptedJsonText = Encrypt(JsonConvert.SerializeObject(saveData));
        // The trailing newline written here is harmless on load, since base64 decoding skips
        // whitespace.
        sr.WriteLine(encryptedJsonText);
        sr.Flush();
        sr.Close();
    }
    public static int Load()
    {
        if (!File.Exists(filePath))
        {
            Debug.Log("終了コード:0\nセーブデータが見つかりませんでした");
            return 0;
        }
        StreamReader sr = new StreamReader(filePath);
        var fileText = sr.ReadToEnd();
        sr.Close();

		SaveData data;

		// Any failure in decrypting or parsing, such as a short or altered file, returns -1 before
		// GameManager is touched.
		try
        {
            data = JsonConvert.DeserializeObject<SaveData>(Decrypt(fileText));
        }
        catch (Exception)
        {
	        Debug.Log("終了コード:-1\nセーブデータが破損している。あるいは、バージョン変更によって過去のバージョンのセーブデータを利用できない可能性があります");

			return -1;
        }

        GameManager.instance.cardNumber = data.cardNumber;
        GameManager.instance.packNumber = data.packNumber;
        GameManager.instance.useDeckName = data.useDeckName;
        GameManager.instance.deckPreset = data.deckPreset;
        GameManager.instance.money = data.money;
        GameManager.instance.clearCampaign = data.clearCampaign;
        Debug.Log("終了コード:1\n正常にセーブデータの読み込みが完了しました。");
        return 1;
    }
    private const string AesKey = "REPLACE_WITH_KEY";

    static AesCryptoServiceProvider aes = new AesCryptoServiceProvider();

    private static string Encrypt(string text)
    {
	    Debug.Log(text);
		SetAes();

	    // The IV is 16 ASCII characters, so its UTF-8 bytes fill one 128-bit block; it is written
	    // in plain text before the base64 ciphertext so Decrypt can recover it.
	    string iv = GenerateIV();
	    aes.IV = Encoding.UTF8.GetBytes(iv);
	    var buff = Encoding.UTF8.GetBytes(text);
	    using (var encryptor = aes.CreateEncryptor())
	    {
		    var base64 = Convert.ToBase64String(encryptor.TransformFinalBlock(buff, 0, buff.Length));
		    return iv + base64;
	    }
    }

    private static string Decrypt(string text)
    {
	    SetAes();

	    // The first 16 characters are the IV written by Encrypt; the rest is base64 ciphertext.
	    string iv = text.Substring(0, 16);
	    text = text.Remove(0, 16);

	    aes.IV = Encoding.UTF8.GetBytes(iv);
	    var buff = Convert.FromBase64String(text);
	    using (var decryptor = aes.CreateDecryptor())
	    {
		    var plain = decryptor.TransformFinalBlock(buff, 0, buff.Length);
		    return Encoding.UTF8.GetString(plain);
	    }
    }

    private static string GenerateIV()
    {
	    const string characters = "&()+0123456789<=>ABCDEFGHIJKLMNOPQRSTUVWXYZ[]abcdefghijklmnopqrstuvwxyz{}";
	    var bytes = new byte[4];
		var iv = "";
	    using (var rng = RandomNumberGenerator.Create())
	    {
		    for (int k = 0; k < 16; k++)
		    {
			    rng.GetBytes(bytes);
			    // Each random 32-bit value is reduced modulo the alphabet length to pick one
			    // character.
			    iv += characters[(int)(BitConverter.ToUInt32(bytes, 0) % (uint)characters.Length)].ToString();
		    }
	    }
		return iv;
    }
    private static void SetAes()
    {
	    // Set again before every transform so the shared provider encrypts and decrypts with the
	    // same key, CBC mode and PKCS7 padding.
	    aes.BlockSize = 128;
	    aes.KeySize = 128;
	    aes.Key = Encoding.UTF8.GetBytes(AesKey);
	    aes.Mode = CipherMode.CBC;
	    //パディングモード
	    aes.Padding = PaddingMode.PKCS7;
    }

    public static int Delete()
    {
        if (!File.Exists(filePath)){
            Debug.Log("終了コード:0\nセーブデータが見つかりませんでした");
			return 0;
        }
        File.Delete(filePath);
		Debug.Log("終了コード:1\n正常にセーブデータを削除しました");
		return 1;
	}
    private static SaveManager m_Instance = null;
}

[Serializable]
public class SaveData
{
    public Dictionary<string, int> cardNumber;
    public Dictionary<string, int> packNumber;
    public string useDeckName;
    public Dictionary<string, List<string>> deckPreset;
	public long money;
    public int clearCampaign;
}
