/*
 * Randomly picks one of three decorative setups for the scene and can fade the cat group in or
 * out. Awake fills seven slots, using scene-wide lookups for slots 0–3 and 6 and this object's
 * children for slots 4 and 5. Start calls SetRandomFuns, which turns on either all four cats
 * (choice 1) or a single effect (choice 2 or 3). CatFade depends on that choice and does nothing
 * unless the cats were picked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdditionalArt : MonoBehaviour
{
    /// <summary>
    /// Slots 0–3 hold the cats, 4 and 5 hold child effects, and 6 holds one more scene object.
    /// </summary>
    private Transform[] funObjects = new Transform[7];
    private int randomArt;
    public int RandomArtNumber
    {
        get { return randomArt; }
    }


    private void Awake()
    {
        // Each slot is looked up only while still empty, so values already present are kept.
        if (funObjects[0] == null)
        {
            funObjects[0] = GameObject.Find("cat_01").transform;
        }

        if (funObjects[1] == null)
        {
            funObjects[1] = GameObject.Find("cat_02").transform;
        }

        if (funObjects[2] == null)
        {
            funObjects[2] = GameObject.Find("cat_03").transform;
        }

        if (funObjects[3] == null)
        {
            funObjects[3] = GameObject.Find("cat_04").transform;
        }

        if (funObjects[4] == null)
        {
            // transform.Find searches only under this object, unlike GameObject.Find, which
            // searches the whole scene.
            funObjects[4] = transform.Find("fx_aurora");
        }

        if (funObjects[5] == null)
        {
            funObjects[5] = transform.Find("fx_Meteor");
        }

        if (funObjects[6] == null)
        {
            funObjects[6] = GameObject.Find("owl_ani").transform;
        }
    }


    // Use this for initialization
    void Start()
    {
        SetRandomFuns();
        // This sets the value for every shader that reads _AmbientMultiply, not only this object's
        // materials.
        Shader.SetGlobalFloat("_AmbientMultiply", 1.0f);
    }

    public Transform GetFunObject(int index)
    {
        // No bounds check is done here, so index must be 0–6.
        return funObjects[index];
    }

    public void SetRandomFuns()
    {
        // The integer upper bound is exclusive, so the result is 1, 2 or 3.
        randomArt = Random.Range(1, 4);

        for (int i = 0; i <= 6; i++)
        {
            // Every slot is switched off first, and the chosen ones are switched back on.
            funObjects[i].gameObject.SetActive(false);

            if (randomArt == 1 && i == 0)
            {

                // The three pre-increments turn on slots 0–3 and leave i at 3, so the loop carries
                // on from 4 and never revisits a cat.
                funObjects[i].gameObject.SetActive(true);
                funObjects[++i].gameObject.SetActive(true);
                funObjects[++i].gameObject.SetActive(true);
                funObjects[++i].gameObject.SetActive(true);

            }
            else if (i - 2 == randomArt)
            {
                // With choice 2, slot 4 turns on; with choice 3, slot 5 does. Slot 6 stays off in
                // every case.
                funObjects[i].gameObject.SetActive(true);
            }

        }
    }

    public void CatFade(int themeNum, bool onoff)
    {
        if (randomArt == 1)
        {
            StartCoroutine(IEnumCatFade(themeNum, onoff));
        }
    }

    IEnumerator IEnumCatFade(int themeNum, bool onoff)
    {
        float fadeVal = 0.2f;
        float fadeProgress = 0.0f;
        // themeNum is 1-based (theme 1 → slot 0). The first renderer's colour is applied to all
        // renderers, so they end up sharing its RGB.
        Renderer[] cats = funObjects[themeNum - 1].GetComponentsInChildren<Renderer>();
        Color color = cats[0].material.GetColor("_Color");
        while (fadeProgress < 1.0f)
        {
            if (onoff)
            {
                // When onoff is true, alpha falls and the cat fades out.
                color.a = 1f - fadeProgress;
            }
            else
            {
                color.a = fadeProgress;
            }

            foreach (Renderer c in cats)
            {
                c.material.SetColor("_Color", color);
            }

            // A step of 0.2 per frame gives five frames: alpha 1, 0.8, ..., 0.2 when fading out.
            // The final value of 0 or 1 is written after the loop.
            fadeProgress += fadeVal;
            // Yielding 0 waits a single frame.
            yield return 0;
        }

        color.a = onoff ? 0f : 1f;
        foreach (Renderer c in cats)
        {
            c.material.SetColor("_Color", color);
        }

        yield return 0;
    }
}
