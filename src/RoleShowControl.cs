/*
 * Manages a role object's unlock icon and Animator playback: the icon is cloned as a child of this
 * object, Stop freezes the animation unless the base layer is in the PlayerIn state, and Show or
 * FirstBuy set the speed back to normal.
 */
using UnityEngine;

public class RoleShowControl : MonoBehaviour {

    private GameObject m_UnlockIcon;

    private void Start ()
    {

    }

    public void AddUnlockIcon(GameObject icon)
    {
        m_UnlockIcon = Instantiate(icon, transform.position, Quaternion.identity) as GameObject;
        m_UnlockIcon.transform.parent = transform;
        m_UnlockIcon.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
    }

    public void RemoveUnlockIcon()
    {
        // Destroys only the most recently added icon; if AddUnlockIcon ran more than once, the
        // earlier clones stay.
        Destroy(m_UnlockIcon);
    }

    public void Show()
    {
		Animator anim = GetComponent<Animator> ();
        if (anim != null)
        {
            anim.speed = 1.0f;
        }
    }

    public void Stop()
    {
        Animator anim = GetComponent<Animator>();
        if (anim != null)
        {
            AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
            Debug.Log("Before Speed is: " + GetComponent<Animator>().speed);


            Debug.Log("stateInfo.fullPathHash" + stateInfo.fullPathHash 
                + " Another Compare Object " + Animator.StringToHash("Base Layer.PlayerIn"));
            // The animation is not frozen while in Base Layer.PlayerIn, so that state keeps
            // playing.
            if (stateInfo.fullPathHash != Animator.StringToHash("Base Layer.PlayerIn"))
            	GetComponent<Animator>().speed = 0;

            Debug.Log("After Speed is: " + GetComponent<Animator>().speed);

        }
    }

    public void FirstBuy()
    {
        GetComponent<Animator>().SetTrigger("FirstBuy");
        GetComponent<Animator>().speed = 1;
    }

}
