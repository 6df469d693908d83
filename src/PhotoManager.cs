/*
 * Takes screenshots and works out their paths on disk. A game-over shot is taken once per run,
 * guarded by m_HasDealedGameOver until ResetData, and is named after the dialogue type chosen from
 * the score. Custom shots are named with a timestamp that is also added to the album in
 * LocalDatalManager. CaptureScreenshot waits for the end of the frame, reads the screen into a
 * texture, writes a PNG and keeps the texture as LastTexture. GetLastPhotoPath rebuilds the latest
 * shot's path from m_CurType.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class PhotoManager : MonoBehaviour
{
    public static PhotoManager Instance = null;

    public Texture2D LastTexture;

    bool m_HasDealedGameOver;
    DialogueBubble.DialogType m_CurType;

    void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("More than one PhotoManager found in the scene");
            return;
        }
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// For example, type "DeadRegret" gives persistentDataPath + "/GameshotDeadRegret.png".
    /// GetSavePhotoPath returns the same file name without the directory.
    /// </summary>
    public string GetPhotoPath(string type)
    {
        return Application.persistentDataPath + "/Gameshot" + type + ".png";
    }

    public string GetSavePhotoPath(string type)
    {
        return  "Gameshot" + type + ".png";
    }

    public string GetLastPhotoPath()
    {
        string s = string.Empty;
        // After a game over, the newest album entry is preferred. Otherwise the first of the three
        // death-shot names whose file exists is used, and s stays empty if none does.
        if (m_CurType == DialogueBubble.DialogType.GameOver)
        {
            string[] photoLis = LocalDatalManager.Instance.GetPhotoAblumLis();
            if (photoLis.Length > 0)
            {
                s = DialogueBubble.DialogType.CustomCamera.ToString() + photoLis[photoLis.Length - 1];
            }
            else
            {
                string[] names = Instance.GetGameShotNameArr();
                foreach (string item in names)
                {
                    if (File.Exists(GetPhotoPath(item)))
                    {
                        s = item;
                        break;
                    }
                }
            }
        }
        else if (m_CurType == DialogueBubble.DialogType.CustomCamera)
        {
            string[] photoLis = LocalDatalManager.Instance.GetPhotoAblumLis();
            s = m_CurType.ToString() + photoLis[photoLis.Length - 1];
            Debug.Log("UUUUU" + s);
        }
        else
        {
            s = m_CurType.ToString();
        }

        return GetPhotoPath(s);
    }

    public void CaptureGameOverScreen()
    {
        if (m_HasDealedGameOver)
        {
            return;
        }
        m_HasDealedGameOver = true;
        m_CurType = DialogueBubble.DialogType.GameOver;
        DialogueBubble.DialogType type = DialogueBubble.DialogType.DeadRegret;
        // Beating DialogueBubble's last best gives DeadBreakRecord. Otherwise a score of 0 gives
        // DeadCareless, and any other score gives DeadRegret.
        if (ScoreManager.Instance.Score > DialogueBubble.Instance.LastBestScore)
        {
            type = DialogueBubble.DialogType.DeadBreakRecord;
        }
        else if (ScoreManager.Instance.Score == 0)
        {
            type = DialogueBubble.DialogType.DeadCareless;
        }
        DialogueBubble.Instance.ShowDialogue(type);
        // The file is named after the type, which is one of GetGameShotNameArr's names, so
        // GetLastPhotoPath can find it.
        StartCoroutine(CaptureScreenshot(new Rect(0, 0, Camera.main.pixelWidth, Camera.main.pixelHeight), GetPhotoPath(type.ToString())));
    }

    public void CaptureCustomScreen()
    {
        m_CurType = DialogueBubble.DialogType.CustomCamera;
        DialogueBubble.Instance.ShowDialogue(m_CurType);
        string s = DateTimeUtils.GetTimeStamp(true).ToString();
        // The capture rect starts 4 pixels in and is 4 pixels narrower. The name follows the same
        // pattern as GetPhotoPath(CustomCamera + s), which both AddPhotoAblumLis and
        // GetLastPhotoPath rely on.
        StartCoroutine(CaptureScreenshot(new Rect(4, 0, Camera.main.pixelWidth - 4, Camera.main.pixelHeight), Application.persistentDataPath + "/Gameshot" + m_CurType.ToString() + s + ".png"));
        // The album entry is added right away, while the PNG is only written at the end of the
        // frame.
        LocalDatalManager.Instance.AddPhotoAblumLis(s);
    }

    public bool HasCaptureGameOverScreen()
    {
        return m_HasDealedGameOver;
    }

    public void ResetData()
    {
        m_HasDealedGameOver = false;
    }

    public string[] GetGameShotNameArr()
    {
        return new string[3] { "DeadBreakRecord", "DeadRegret", "DeadCareless" };
    }

    IEnumerator CaptureScreenshot(Rect rect, string fileName)
    {
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        // ReadPixels has to run after the frame has rendered, which is why it waits for the end of
        // the frame.
        yield return new WaitForEndOfFrame();
        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();
        Debug.Log("CaptureScreenshot name is " + fileName);
        File.WriteAllBytes(fileName, screenShot.EncodeToPNG());

        // Only one screenshot texture is kept; the previous one is destroyed before being
        // replaced.
        if (LastTexture != null)
        {
            Destroy(LastTexture);
            LastTexture = null;
        }
        LastTexture = screenShot;
    }
}
