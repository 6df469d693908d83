using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class HEADPromotion : HESingleton<HEADPromotion>
{
    private Action<string, string, string, Texture2D> m_Delegate;
    public void GetAppConfig(Action<string, string, string, Texture2D> callback)
    {
        m_Delegate = callback;
        StartCoroutine(LoadRemoteConfig());
    }

    private IEnumerator LoadRemoteConfig()
    {
        string lan = "en-US";
        if (Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            lan = "zh-TW";
        }

        string platform = "ios";
#if UNITY_ANDROID
        platform = "android";
#endif

#if UNITY_IOS
        platform = "ios";
#endif

#if UNITY_ANDROID
        platform = "android";
#endif


        var w = new WWW("http://promotion.example/promotion.php?bundleId=com.example.JumpingHero_" + lan + "&platform=" + platform);

        yield return w;
        if (!w.isDone || !string.IsNullOrEmpty(w.error))
        {
            Debug.Log("LoadRemoteConfig--->download failed");
            m_Delegate("failed", null, null, null);
            yield break;
        }

        if (w.text.Trim().Length <= 0)
        {
            m_Delegate("failed", null, null, null);
            yield break;
        }

        var data = MiniJSON.jsonDecode(w.text) as Hashtable;
        if (data == null || data["ImageUrl"] == null)
        {
            m_Delegate("failed", null, null, null);
            yield break;
        }

        string linkUrl = data["LinkUrl"] as string;
        string imageUrl = data["ImageUrl"] as string;
        string bundleId = data["bundleId"] as string;

        var md5 = new MD5CryptoServiceProvider();
        var result = md5.ComputeHash(Encoding.UTF8.GetBytes(imageUrl));
        string fileMD5 = string.Empty;
        foreach (byte b in result)
            fileMD5 += Convert.ToString(b, 16);

        string imageName = fileMD5;
        var filePath = Path.Combine(Application.persistentDataPath, imageName + ".png");
        Debug.Log("LoadRemoteConfig--->filePath is" + filePath);

        Debug.Log("LoadRemoteConfig--->linkUrl is " + linkUrl + " imageUrl is " + imageUrl+ " bundleId is "+ bundleId);

        if (File.Exists(filePath))
        {
            Debug.Log("LoadRemoteConfig--->System.IO.File.Exists ");
            var fileData = File.ReadAllBytes(filePath);
            var texture2D = new Texture2D(0, 0);
            texture2D.LoadImage(fileData);
            m_Delegate("success", bundleId, linkUrl, texture2D);
        }
        else
        {
            StartCoroutine(LoadRemoteImage(imageUrl, bundleId, linkUrl, filePath));
        }
    }

    private IEnumerator LoadRemoteImage(string imageUrl, string bundleId, string linkUrl, string filePath)
    {
        Debug.Log("LoadRemoteImage--->begin download");

        var w = new WWW(imageUrl);
        yield return w;
        if (!w.isDone || !string.IsNullOrEmpty(w.error))
        {
            Debug.Log("LoadRemoteImage--->download failed");
            m_Delegate("failed", null, null, null);
            yield break;
        }

        var texture2D = w.texture;
        byte[] pngData = texture2D.EncodeToPNG();
        File.WriteAllBytes(filePath, pngData);

        m_Delegate("success", bundleId, linkUrl, texture2D);
    }
} 
