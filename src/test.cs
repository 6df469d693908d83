using UnityEngine;

public class test : MonoBehaviour {

    private float m_Progress;
	// Use this for initialization
	void Start () {
        m_Progress = 0;
	}
	
	// Update is called once per frame
	void Update () {
        // Stops once past 100, so the last value written can slightly exceed 1.
        if (m_Progress > 100)
            return;

        // Rises 10 per second, so the shader value goes 0 to 1 in about ten seconds.
        m_Progress += Time.deltaTime * 10;
        Debug.Log("DDDSSSS" + m_Progress * 0.01f);
        gameObject.GetComponent<Renderer>().material.SetFloat("_Progress", m_Progress * 0.01f);
	}
}
