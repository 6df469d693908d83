/*
 * Drives the look of a charge indicator. ChangeForceBlockAppearance is called with the current and
 * maximum force; it rotates the block and fades it in proportion while spinning an inner part.
 * ForceBlockOnFly grows and fades the front sprite through iTween. ResetFrontBlock returns
 * rotation and transparency to zero. Start captures the base color and inner rotation that later
 * calls modify.
 */
using UnityEngine;

public class ObjContainer : MonoBehaviour
{
    public static ObjContainer Instance = null;

    public Transform ForceBlockTransform;
    public Transform ForceBlockSelfTransform;
    public GameObject ForceBlockFront;
    public SpriteRenderer ForceBlockSpriteRenderer;
    public GameObject Smoke;
    public GameObject RedPoint;

    /// <summary>
    /// Accumulated inner spin angle in degrees, cleared by ResetFrontBlock.
    /// </summary>
    private float m_BlockSelfRota;
    private Quaternion m_ForceBlockRotation;
    private Color m_ForceBlockColor;
    private Quaternion m_ForceBlockSelfRotation;

    void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("More than one ObjContainer found in the scene");
            return;
        }
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        m_ForceBlockRotation = Quaternion.identity;
        m_ForceBlockColor = ForceBlockSpriteRenderer.color;
        m_ForceBlockSelfRotation = ForceBlockSelfTransform.localRotation;
    }

    public void ResetFrontBlock()
    {
        m_BlockSelfRota = 0f;
        iTween.RotateTo(ForceBlockTransform.gameObject, iTween.Hash("z", 0, "time", 0.25f));

        Color c = ForceBlockSpriteRenderer.color;
        c.a = 0f;
        ForceBlockSpriteRenderer.color = c;

        Quaternion qSelf = ForceBlockSelfTransform.transform.localRotation;
        qSelf.eulerAngles = new Vector3(0, 0, 0);
        ForceBlockSelfTransform.transform.localRotation = qSelf;

        // The front shrinks to zero over 1.5 while its alpha goes back to 1 almost at once, ready
        // for ForceBlockOnFly to grow it again.
        iTween.ScaleTo(ForceBlockFront, iTween.Hash("scale", new Vector3(0f, 0f, 0f), "time", 1.5f));
        iTween.FadeTo(ForceBlockFront, iTween.Hash("alpha", 1, "time", 0.1f));
    }

    public void ChangeForceBlockAppearance(float force, float forceMax)
    {
        // The force ratio maps to 0 through -180 degrees, so half force gives -90. forceMax must
        // be nonzero.
        m_ForceBlockRotation.eulerAngles = new Vector3(0, 0, -180f * (force / forceMax));    
        ForceBlockTransform.rotation = m_ForceBlockRotation;

        // Alpha equals the force ratio, so half force gives 0.5.
        m_ForceBlockColor.a = 1f * (force / forceMax);
        ForceBlockSpriteRenderer.color = m_ForceBlockColor;

        // Spins at 150 degrees per second whatever the force, scaled by deltaTime so the speed
        // does not depend on frame rate.
        m_BlockSelfRota += 150 * Time.deltaTime;
        m_ForceBlockSelfRotation.eulerAngles = new Vector3(0, 0, -m_BlockSelfRota);
        ForceBlockSelfTransform.localRotation = m_ForceBlockSelfRotation;
    }

    public void ForceBlockOnFly()
    {
        iTween.ScaleTo(ForceBlockFront, iTween.Hash("scale", new Vector3(2.5f, 2.5f, 2.5f), "time", 1.5f));
        iTween.FadeTo(ForceBlockFront, iTween.Hash("alpha", 0, "time", 1.2f));
    }
}
