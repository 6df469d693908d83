/*
 * Instantiates the role prefab at the given index at the world origin and parents it under this
 * panel.
 */
using UnityEngine;

public class PanelNewRole : MonoBehaviour
{
    void Start()
    {
    }

    public void Show(int index)
    {
        GameObject character = Instantiate(RoleManager.Instance.RoleList[index].Go, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        character.transform.parent = gameObject.transform;
    }

}
