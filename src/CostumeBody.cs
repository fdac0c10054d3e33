/*
 * Grafts a costume onto a character: the costume's children are moved under the given node, then
 * the emptied costume object is destroyed.
 */
using UnityEngine;

public class CostumeBody : MonoBehaviour
{
    public Renderer[] RenderBody;
    public Renderer[] RenderEye;
    public Renderer RendFace;
    public GameObject BreathFX;

    public void CombineToCharacter(Transform combineNode)
    {
        transform.parent = combineNode;
        transform.localPosition = Vector3.zero;
        // Each reparent removes child 0, so this drains every child.
        while (transform.childCount != 0)
        {
            transform.GetChild(0).parent = combineNode;
        }
        Destroy(gameObject);
    }

    private void CombineToCharacter(GameObject combineNode)
    {
        CombineToCharacter(combineNode.transform);
    }

    private void Awake()
    {
    }
}
