/*
 * Shows saved photos as a horizontally swiped album, one page per photo. Show initialises once,
 * rebuilds every cell with CreateImgList and snaps to page 1. Cells sit m_ImgWidth apart under the
 * container, and m_ImgHashData maps each zero-based page index, as a string, to the file path and
 * list value that delete and share use. Update turns mouse drags into container moves, TouchEnd
 * picks the next or previous page or snaps back, and ResetListView tweens the container to the
 * current page. Init must run before CreateImgList because it creates m_ImgHashData.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;

public class LayerPhotoAlbum : MonoBehaviour
{
    public GameObject   Container;
    public GameObject   PhotoCell;
    public Text         LabelPage;
    public Image         BgImg;
    public GameObject  LabelNoting;

    public Transform    Btns;
    bool                m_HasInited;
    //滚动参数
    float               m_MinScale              = 80;
    float               m_MaxScale              = 155;
    float               m_ImgWidth              = 720;
    float               m_ScreenWidth;
    float               m_ScreenHeight;
    bool                m_TouchBegan = false;
    float               m_BeginX;
    float               m_PreX;
    float               m_LastOffset;

    /// <summary>
    /// One-based; page n shows the cell at index n - 1.
    /// </summary>
    int                 m_CurPage;
    int                 m_TotalPage;

    float               ContainerInitPosX;    //Container初始化位置
    Hashtable           m_ImgHashData;
    Transform           m_ContainerTransform;
    // Use this for initialization
    void Start()
    {
        // Init takes this transform itself when the first Show comes before Start.
        m_ContainerTransform = Container.transform;
        Hashtable btns = new Hashtable();
        btns.Add("BtnClosePhotoAlbum", "Button");
        btns.Add("BtnPhotoDel", "Button");
        btns.Add("BtnShareInPhotoAlbum", "Button");
        foreach (DictionaryEntry entry in btns)
        {
            string btnName = entry.Key as string;
            string btnType = entry.Value as string;
            // Found under Btns: GameObject.Find misses the ones an empty album hid at its first Show.
            GameObject btnObj = Btns.FindChild(btnName).gameObject;
            if (btnType == "Button")
            {
                Button btn = btnObj.GetComponent<Button>();
                btn.onClick.AddListener(() => { OnClick(btnObj); });
            }

        }
    }
    /// <summary>
    /// A missing file returns false without creating a cell, and callers then reuse the same index,
    /// so page indexes have no gaps. Hashtable.Add throws on a key that is already present, which
    /// is why CreateImgList clears the map first.
    /// </summary>
    bool CreateOneImg(string imageName, int imageIndex,string customValue = "")
    {
        string path = PhotoManager.Instance.GetPhotoPath(imageName);
        Sprite spriteImg = GetSpriteByImagePath(path);
        if (spriteImg == null)
        {
            return false;
        }
        GameObject img = Instantiate(PhotoCell, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        img.transform.GetChild(0).GetComponent<Image>().sprite = spriteImg;
        img.transform.parent = m_ContainerTransform;

        img.transform.localScale = new Vector3(1, 1, 1);
        // x places the cell by its page index; y raises it by half the photo's height.
        img.GetComponent<RectTransform>().localPosition = new Vector3(m_ImgWidth * imageIndex,
            img.transform.GetChild(0).GetComponent<RectTransform>().rect.height * 0.5f, 
            0);
        img.name += m_TotalPage;
        Hashtable obj = new Hashtable();
        obj.Add("imagePath", path);
        obj.Add("customValue", customValue);
        m_ImgHashData.Add(imageIndex.ToString(), obj);
        return true;
    }
    void CreateImgList()
    {
        m_TotalPage = 0;
        foreach (Transform tmpInfo in m_ContainerTransform)
        {
            // Destroy is deferred to the end of the frame, so old cells still count in childCount
            // until then. The sprite and texture GetSpriteByImagePath made for the cell go with it.
            Sprite cellSprite = tmpInfo.GetChild(0).GetComponent<Image>().sprite;
            Destroy(cellSprite.texture);
            Destroy(cellSprite);
            Destroy(tmpInfo.gameObject);
        }
        m_ImgHashData.Clear();
        //创建默认拍照图
        string[] gameShotArr = PhotoManager.Instance.GetGameShotNameArr();
        foreach (string tmpStr in gameShotArr)
        {
            if (!CreateOneImg(tmpStr, m_TotalPage))
            {
                continue;
            }
            m_TotalPage++;
        }

        //创建用户自定义照片
        string[] photoLis = LocalDatalManager.Instance.GetPhotoAblumLis();
        int len = photoLis.Length;
        // User photos are walked from the last list entry back to the first, so the last entry
        // shows right after the game shots. customValue keeps the raw entry so that delete can
        // remove it from the list.
        for (int i = len; i > 0; --i)
        {
            string imgPath = photoLis[i - 1];
            string imgName = DialogueBubble.DialogType.CustomCamera.ToString() + imgPath;
            if (!CreateOneImg(imgName, m_TotalPage, imgPath))
            {
                continue;
            }
            m_TotalPage++;
        }
        UpdatePageControl();
        Debug.Log("Create Container's transform is "+ m_ContainerTransform.position);
    }
    void UpdatePageControl()
    {
        // With no pages, everything but the close button and the page label is hidden and the
        // empty message shows; Update also ignores input then.
        if( m_TotalPage == 0)
        {
            foreach (Transform tmpInfo in Btns)
            {
                if (tmpInfo.gameObject.name != "BtnClosePhotoAlbum")
                {
                    tmpInfo.gameObject.SetActive(false);
                }
               
            }
            LabelPage.gameObject.SetActive(false);
            LabelNoting.SetActive(true);
        }
        else
        {
            foreach (Transform tmpInfo in Btns)
            {
                tmpInfo.gameObject.SetActive(true);
            }
            LabelPage.gameObject.SetActive(true);
            // Page 2 of 5, for example, reads "2/5".
            LabelPage.text = m_CurPage + "/" + m_TotalPage;
            LabelNoting.SetActive(false);
        }
    }
    void Init()
    {
        m_HasInited = true;
       

        // World height in hundredths of a unit. With orthographicSize 6.4 and aspect 0.5625 this
        // gives 1280 by 720, and m_ImgWidth becomes 720 * 720 / 560, about 925.7.
        m_ScreenHeight = Camera.main.orthographicSize * 2 * 100;
        m_ScreenWidth = m_ScreenHeight * Camera.main.aspect;
        m_ImgWidth = m_ImgWidth * m_ScreenWidth / 560;
        m_CurPage = 1;
        if (m_ContainerTransform == null)
        {
            m_ContainerTransform = Container.transform;
        }
        // This is the container x for page 1; ResetListView offsets every page from it.
        ContainerInitPosX = m_ContainerTransform.position.x;
        m_ImgHashData = new Hashtable();
      
    }
    void OnClick(GameObject sender)
    {
        AudioManager.Instance.PlayBtnEffect();
        if (sender.name == "BtnClosePhotoAlbum")
        {
            Hide();
        }
        else if (sender.name == "BtnPhotoDel")
        {
            // Delete and share act on the current page's entry; game shots carry an empty
            // customValue.
            Hashtable dt = m_ImgHashData[ (m_CurPage - 1).ToString()] as Hashtable;
            File.Delete( dt["imagePath"] as string);
            LocalDatalManager.Instance.DelPhotoAblumLis(dt["customValue"] as string);
            CreateImgList();
            // Removing the last page leaves m_CurPage past the end, so it is clamped and the view
            // moved. Otherwise the rebuilt cells refill the same slots and the container stays
            // put. If the album becomes empty, m_CurPage is left as is and UpdatePageControl hides
            // delete and share.
            if (m_TotalPage > 0 && m_CurPage > m_TotalPage)
            {
                m_CurPage = m_TotalPage;
                ResetListView();
            }
        }
        else if (sender.name == "BtnShareInPhotoAlbum")
        {
            Hashtable obj = m_ImgHashData[(m_CurPage - 1).ToString()] as Hashtable;
            string shareStr = HESingleton<Localizatron>.Instance.Translate("kShareGameOn0" + Random.Range(0, 5));
            HEPlatform.Share(shareStr, obj["imagePath"] as string, ConfigManager.Instance.AppIOSDownLoadUrl);
        }
        else
        {
            Debug.Log("undefine name:" + sender.name);
        }
    }
    public void Show()
    {
        gameObject.SetActive(true);
        BgImg.overrideSprite = WeatherResManager.Instance.ResList[GameManager.Instance.WeatherIndex].Sky;
        if (!m_HasInited)
        {
            Init();
        }
        CreateImgList();
        m_CurPage = 1;
        ResetListView();

        float animTime = 0.35f;
        int aniIdx = 0;
        foreach( Transform tmpInfo in Btns )
        {
            tmpInfo.localScale = new Vector3(0,0,0);
            // Buttons grow in one after another, each 0.115 s after the previous, so the third
            // starts at 0.23 s.
            iTween.ScaleTo(tmpInfo.gameObject, iTween.Hash("delay", 0.115f * aniIdx, "scale", new Vector3(1,1,1), "time", animTime));
            aniIdx++;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    // 滚动逻辑
    void Update()
    {
        if (m_TotalPage > 0)
        {
            if (Input.GetMouseButtonDown(0))
            {
                TouchBegan(Input.mousePosition);
            }
            else if (Input.GetMouseButton(0))
            {
                TouchMove(Input.mousePosition);
            }
            else if (Input.GetMouseButtonUp(0))
            {
                TouchEnd(Input.mousePosition);
            }
        }
    }


    void TouchBegan(Vector3 pos)
    {
        m_TouchBegan = true;
        // Stopping the tween hands the container over from any running snap to the pointer.
        iTween.Stop(Container);
        m_BeginX = pos.x;
        m_PreX = pos.x;
        m_LastOffset = 0;
    }

    void TouchMove(Vector3 pos)
    {
        if (!m_TouchBegan) return;

        float offsetX = pos.x - m_PreX;
        // Past the first page (container right of mid-screen) or past the last (last cell left of
        // mid-screen), the drag moves only 0.285 of the pointer distance.
        if (m_ContainerTransform.position.x > m_ScreenWidth * 0.5f
            || m_ContainerTransform.position.x + (m_TotalPage - 1) * m_ImgWidth < m_ScreenWidth * 0.5f)
        {
            offsetX *= 0.285f;
        }

        Vector3 newPos = m_ContainerTransform.position;
        newPos.x += offsetX;
        m_ContainerTransform.position = newPos;

        m_PreX = pos.x;
        m_LastOffset = offsetX;
    }

    void TouchEnd(Vector3 pos)
    {
        // This uses the distance from the press, not the last step. Pressing at x 400 and
        // releasing at 320 gives -80, which turns to the next page; 60 pixels or less either way
        // snaps back.
        float offsetX = pos.x - m_BeginX;
        if (offsetX < -60)
        {
            NextPage();
        }
        else if (offsetX > 60)
        {
            PrePage();
        }
        else
        {
            ResetListView();
        }
        m_TouchBegan = false;
    }

    void TouchCancel()
    {
    }
    void NextPage()
    {
        Debug.Log("next page");
        m_CurPage = ValidPageValue(m_CurPage + 1);
        Debug.Log("curPage is " + m_CurPage);
        ResetListView();
    }
    void PrePage()
    {

        Debug.Log("pre page");
        m_CurPage = ValidPageValue(m_CurPage - 1);
        ResetListView();
    }
    int ValidPageValue(int value)
    {
        // Clamps only one step out of range, which is all NextPage and PrePage produce: with 3
        // pages, 0 becomes 1 and 4 becomes 3.
        if (value == 0)
        {
            value = 1;
        }
        else if (value == m_TotalPage + 1)
        {
            value = m_TotalPage;
        }
        return value;
    }
    void ResetListView()
    {
        Debug.Log("CurPage is " + m_CurPage);
        // The name is only logged; the bound check keeps GetChild from reading past the last
        // child.
        string curName = m_CurPage - 1 < m_ContainerTransform.childCount ? m_ContainerTransform.GetChild(m_CurPage - 1).gameObject.name : string.Empty;
        Debug.Log("Container's transform is " + m_ContainerTransform.position + "===" + curName);
        // Each page sits one Screen.width to the left of the previous one; speed 800 makes the
        // move's duration grow with the distance.
        iTween.MoveTo(Container, iTween.Hash("x", ContainerInitPosX - Screen.width * ( m_CurPage - 1), "easeType", "easeOutExpo", "speed", 800));
        LabelPage.text = m_CurPage + "/" + m_TotalPage;
    }
    Sprite GetSpriteByImagePath(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        int width = Camera.main.pixelWidth;
        int height = Camera.main.pixelHeight;
        byte[] data = File.ReadAllBytes(path);
        // LoadImage replaces the texture's size with the file's, so the camera size given here is
        // only a starting size. The crop is a square of the image's width centred vertically: a
        // 720x1280 image gives Rect(0, 280, 720, 720).
        Texture2D curTexture = new Texture2D(width, height );
        curTexture.LoadImage(data);
        return Sprite.Create(curTexture, new Rect(0, curTexture.height / 2 - curTexture.width / 2, curTexture.width, curTexture.width), new Vector2(0.5f, 0.5f));
    }
}
