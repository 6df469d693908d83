/*
 * Builds the row of ground platforms the player moves across. CreateBornPoint places the starting
 * ground first. Each CreateNewGround call then instantiates a prefab picked by score-based
 * weights, parents it under MoveContainer, and tweens that container so the previous ground's left
 * edge lines up with the screen's left edge. GroundList is ordered oldest first; after each new
 * ground it is trimmed back to two entries, and the oldest is destroyed after a delay. m_Ground1
 * and m_Ground2 cache the Ground components of the two listed entries for GetMinLandPosY.
 * ClearAllGround empties the list and resets the first-generation flag so CreateBornPoint can
 * start a new run.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapGenerator : MonoBehaviour
{
    public static MapGenerator Instance = null;
    public GameObject GroundBorn;
    public GameObject[] GroundPrefabs;

    public Transform GameStage;
    public GameObject MoveContainer;
    public WeatherControl WeatherControl;

    /// <summary>
    /// World y of the screen's bottom edge minus 0.2, set by CreateBornPoint.
    /// </summary>
    public float BronAppearPosY;
    public GameObject CurrentLand;

    private List<GameObject> m_GroundList;

    private float m_ScreenWidth;
    private float m_ScreenHeight;

    private Ground m_Ground1;
    private Ground m_Ground2;
    private bool m_IsFirstGenerate = true;

    public List<GameObject> GroundList
    {
        get
        {
            return m_GroundList;
        }
    }

    /// <summary>
    /// Entry just before the newest ground, or null while fewer than two grounds exist.
    /// </summary>
    public GameObject LastGround
    {
        get
        {
            if (GroundList.Count < 2)
            {
                return null;
            }
            return GroundList[GroundList.Count - 2];
        }
    }

    void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("More than one MapGenerator found in the scene");
            return;
        }
        Instance = this;
        m_GroundList = new List<GameObject>();
        // Stored at 100 times world units, which CreateBornPoint undoes with 0.01. For example,
        // orthographicSize 5 gives a height of 1000.
        m_ScreenHeight = Camera.main.orthographicSize * 2 * 100f;
        m_ScreenWidth = m_ScreenHeight * Camera.main.aspect;
    }

    // Use this for initialization
    void Start()
    {
        WeatherControl.StopMoutain();
    }

    public void CreateBornPoint()
    {
        float adjust = -0.8f;
        // With orthographicSize 5 this is -1000 * 0.5 * 0.01 - 0.2 = -5.2, and the ground is then
        // placed at -6.0 after the -0.8 adjust.
        BronAppearPosY = -m_ScreenHeight * 0.5f * 0.01f - 0.2f;
        GameObject bornGround = Instantiate(GroundBorn, new Vector3(0, 0, 0f), Quaternion.identity) as GameObject;
        // Parenting under MoveContainer lets the container tween in CreateNewGround carry this
        // ground along.
        bornGround.transform.parent = MoveContainer.transform;
        bornGround.transform.position = new Vector3(0, BronAppearPosY + adjust, 0);
        bornGround.GetComponent<Ground>().IsBornPoint = true;
        m_GroundList.Add(bornGround);
        m_Ground1 = bornGround.GetComponent<Ground>();
    }

    public void CreateNewGround()
    {
        GameObject newGround = Instantiate(Ground(), Vector3.zero, Quaternion.identity) as GameObject;
        newGround.transform.parent = MoveContainer.transform;
        m_GroundList.Add(newGround);

        float distance;
        // Both branches pick the ground just before the new one. On the first call the list is
        // [born, new], so index 0 is used. On later calls it is [previous, current, new] before
        // the trim, so index 1 is used. The distance moves that ground's Left to the screen's left
        // edge.
        if (m_IsFirstGenerate)
        {
            distance = -(m_GroundList[0].GetComponent<Ground>().Left.position.x - Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).x);
        }
        else
        {
            distance = -(m_GroundList[1].GetComponent<Ground>().Left.position.x - Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).x);
        }
        
        // Moves the whole container, so every ground shifts together over 1.25.
        iTween.MoveBy(MoveContainer, iTween.Hash("x", distance, "Time", 1.25f));
        // Mountains scroll during the move and are stopped after 0.5 through Invoke, before the
        // container tween finishes.
        Invoke("StopMoutainMove", 0.5f);
        WeatherControl.MoveMountain();

        // The oldest entry leaves the list at once, but its object is destroyed 2 later so it
        // stays visible while it scrolls away.
        if (m_GroundList.Count > 2)
        {
            Destroy(m_GroundList[0], 2f);
            m_GroundList.RemoveAt(0);
        }

        // CreateBornPoint must run first: with only one entry in the list, index 1 would throw.
        m_Ground1 = m_GroundList[0].GetComponent<Ground>();
        m_Ground2 = m_GroundList[1].GetComponent<Ground>();
        
        m_IsFirstGenerate = false;
    }

    /// <summary>
    /// True while fewer than two grounds exist. False when the ground before the newest has no
    /// MoveController. Otherwise true only if that ground moves (moveType is not None) and cannot
    /// stop.
    /// </summary>
    public bool IsLastNotStop
    {
        get
        {
            if (GroundList.Count < 2)
            {
                return true;
            }
            if (GroundList[GroundList.Count - 2].GetComponent<MoveController>() == null)
            {
                return false;
            }
            return GroundList[GroundList.Count - 2].GetComponent<MoveController>().moveType != MoveController.MoveType.None && !GroundList[GroundList.Count - 2].GetComponent<MoveController>().CanStop;
        }
    }

    /// <summary>
    /// Lower of the two cached grounds' land y. It needs m_Ground2, which is only set by
    /// CreateNewGround.
    /// </summary>
    public float GetMinLandPosY()
    {
        return Mathf.Min(m_Ground1.GetMinLandPosY(), m_Ground2.GetMinLandPosY());
    }

    void StopMoutainMove()
    {
        WeatherControl.StopMoutain();
    }

    public void ClearAllGround()
    {
        m_IsFirstGenerate = true;
        foreach (GameObject item in m_GroundList)
        {
            Destroy(item);
        }
        m_GroundList.Clear();
    }

    /// <summary>
    /// Picks a weighted random prefab. Weights are written onto the prefabs' own Ground components
    /// for the current score band. A list is then filled with each index repeated weight times, and
    /// one slot is drawn uniformly. For example, score 12 gives weights 10,10,3,3,0, a list of 26
    /// slots, and prefab 2 is chosen with chance 3/26.
    /// </summary>
    GameObject Ground()
    {
        List<int> list = new List<int>();
        list.Clear();

        // Prefabs 0 and 1 get 10 in every band and prefab 4 gets 0. Prefabs 2 and 3 rise up to
        // score 40, fall at 40–49, rise again up to 80, fall at 80–119, and return to 10 from 120.
        if (ScoreManager.Instance.Score < 5)
        {
            GroundPrefabs[0].GetComponent<Ground>().weight = 10;
            GroundPrefabs[1].GetComponent<Ground>().weight = 10;
            GroundPrefabs[2].GetComponent<Ground>().weight = 0;
            GroundPrefabs[3].GetComponent<Ground>().weight = 0;
            GroundPrefabs[4].GetComponent<Ground>().weight = 0;

        }
        else if (ScoreManager.Instance.Score < 10)
        {
            GroundPrefabs[0].GetComponent<Ground>().weight = 10;
            GroundPrefabs[1].GetComponent<Ground>().weight = 10;
            GroundPrefabs[2].GetComponent<Ground>().weight = 1;
            GroundPrefabs[3].GetComponent<Ground>().weight = 1;
            GroundPrefabs[4].GetComponent<Ground>().weight = 0;
        }
        else if (ScoreManager.Instance.Score < 15)
        {
            GroundPrefabs[0].GetComponent<Ground>().weight = 10;
            GroundPrefabs[1].GetComponent<Ground>().weight = 10;
            GroundPrefabs[2].GetComponent<Ground>().weight = 3;
            GroundPrefabs[3].GetComponent<Ground>().weight = 3;
            GroundPrefabs[4].GetComponent<Ground>().weight = 0;
        }
        else if (ScoreManager.Instance.Score < 20)
        {
            GroundPrefabs[0].GetComponent<Ground>().weight = 10;
            GroundPrefabs[1].GetComponent<Ground>().weight = 10;
            GroundPrefabs[2].GetComponent<Ground>().weight = 4;
            GroundPrefabs[3].GetComponent<Ground>().weight = 4;
            GroundPrefabs[4].GetComponent<Ground>().weight = 0;
        }
        else if (ScoreManager.Instance.Score < 30)
        {
            GroundPrefabs[0].GetComponent<Ground>().weight = 10;
            GroundPrefabs[1].GetComponent<Ground>().weight = 10;
            GroundPrefabs[2].GetComponent<Ground>().weight = 6;
            GroundPrefabs[3].GetComponent<Ground>().weight = 6;
            GroundPrefabs[4].GetComponent<Ground>().weight = 0;
        }
        else if (ScoreManager.Instance.Score < 40)
        {
            GroundPrefabs[0].GetComponent<Ground>().weight = 10;
            GroundPrefabs[1].GetComponent<Ground>().weight = 10;
            GroundPrefabs[2].GetComponent<Ground>().weight = 10;
            GroundPrefabs[3].GetComponent<Ground>().weight = 10;
            GroundPrefabs[4].GetComponent<Ground>().weight = 0;
        }
        else if (ScoreManager.Instance.Score < 50)
        {
            GroundPrefabs[0].GetComponent<Ground>().weight = 10;
            GroundPrefabs[1].GetComponent<Ground>().weight = 10;
            GroundPrefabs[2].GetComponent<Ground>().weight = 1;
            GroundPrefabs[3].GetComponent<Ground>().weight = 1;
            GroundPrefabs[4].GetComponent<Ground>().weight = 0;
        }
        else if (ScoreManager.Instance.Score < 60)
        {
            GroundPrefabs[0].GetComponent<Ground>().weight = 10;
            GroundPrefabs[1].GetComponent<Ground>().weight = 10;
            GroundPrefabs[2].GetComponent<Ground>().weight = 5;
            GroundPrefabs[3].GetComponent<Ground>().weight = 5;
            GroundPrefabs[4].GetComponent<Ground>().weight = 0;
        }
        else if (ScoreManager.Instance.Score < 80)
        {
            GroundPrefabs[0].GetComponent<Ground>().weight = 10;
            GroundPrefabs[1].GetComponent<Ground>().weight = 10;
            GroundPrefabs[2].GetComponent<Ground>().weight = 8;
            GroundPrefabs[3].GetComponent<Ground>().weight = 8;
            GroundPrefabs[4].GetComponent<Ground>().weight = 0;
        }
        else if (ScoreManager.Instance.Score < 90)
        {
            GroundPrefabs[0].GetComponent<Ground>().weight = 10;
            GroundPrefabs[1].GetComponent<Ground>().weight = 10;
            GroundPrefabs[2].GetComponent<Ground>().weight = 4;
            GroundPrefabs[3].GetComponent<Ground>().weight = 4;
            GroundPrefabs[4].GetComponent<Ground>().weight = 0;
        }
        else if (ScoreManager.Instance.Score < 120)
        {
            GroundPrefabs[0].GetComponent<Ground>().weight = 10;
            GroundPrefabs[1].GetComponent<Ground>().weight = 10;
            GroundPrefabs[2].GetComponent<Ground>().weight = 1;
            GroundPrefabs[3].GetComponent<Ground>().weight = 1;
            GroundPrefabs[4].GetComponent<Ground>().weight = 0;
        }
        else
        {
            GroundPrefabs[0].GetComponent<Ground>().weight = 10;
            GroundPrefabs[1].GetComponent<Ground>().weight = 10;
            GroundPrefabs[2].GetComponent<Ground>().weight = 10;
            GroundPrefabs[3].GetComponent<Ground>().weight = 10;
            GroundPrefabs[4].GetComponent<Ground>().weight = 0;
        }

        // Every nonzero multiple of 20 overrides the band, so only prefab 4 can be chosen there.
        if (ScoreManager.Instance.Score % 20 == 0 && ScoreManager.Instance.Score != 0)
        {
            list.Clear();
            GroundPrefabs[0].GetComponent<Ground>().weight = 0;
            GroundPrefabs[1].GetComponent<Ground>().weight = 0;
            GroundPrefabs[2].GetComponent<Ground>().weight = 0;
            GroundPrefabs[3].GetComponent<Ground>().weight = 0;
            GroundPrefabs[4].GetComponent<Ground>().weight = 10;
        }

        for (int index = 0; index < GroundPrefabs.Length; index++)
        {
            for (int num = 0; num < GroundPrefabs[index].GetComponent<Ground>().weight; num++)
            {
                list.Add(index);
            }
        }
        // The int overload of Random.Range excludes its maximum, so every slot in the list is
        // equally likely.
        return GroundPrefabs[list[Random.Range(0, list.Count)]];
    }
}
