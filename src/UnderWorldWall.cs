/*
 * Shows this object only in the underworld and, in that case, hides four named scenery objects.
 */
using UnityEngine;

public class UnderWorldWall : MonoBehaviour 
{
    void Awake()
    {
        gameObject.SetActive(GameContext.GetInstance.IsUnderWorld);
        if (GameContext.GetInstance.IsUnderWorld)
        {
            // GameObject.Find only returns active objects, so scenery that is already hidden or
            // absent gives null and is skipped.
            GameObject leftTree = GameObject.Find("tree_spring_L");
            if (leftTree != null)
                leftTree.SetActive(false);

            GameObject rightTree = GameObject.Find("tree_spring_R");
            if (rightTree != null)
                rightTree.SetActive(false);

            GameObject ivy = GameObject.Find("front_ivy");
            if (ivy != null)
                ivy.SetActive(false);

            GameObject fence = GameObject.Find("fence_group");
            if (fence != null)
                fence.SetActive(false);
        }
    }
}
