/*
 * On Awake, finds five named effect children and, one after another, deactivates each and destroys
 * it immediately, so none of them remain under the hero afterwards.
 */
using UnityEngine;

public class HeroEffect : MonoBehaviour {

    private GameObject masterkeyEffectActive;
    private GameObject masterkeyEffectUse;
    private GameObject blessEffectActive;
    private GameObject blessEffectUse;
    private GameObject blessEffectEnd;

    private void Awake() {
        // Find returns null for a missing child, so reading gameObject then throws and stops the
        // removals that follow.
        masterkeyEffectActive = transform.Find("fx_masterKey_stay").gameObject;
        masterkeyEffectActive.SetActive(false);
        DestroyImmediate(masterkeyEffectActive);


        masterkeyEffectUse = transform.Find("fx_masterKey_act").gameObject;
        masterkeyEffectUse.SetActive(false);
        DestroyImmediate(masterkeyEffectUse);

        blessEffectActive = transform.Find("fx_Blessing of flour_stay").gameObject;
        blessEffectActive.SetActive(false);
        DestroyImmediate(blessEffectActive);

        blessEffectUse = transform.Find("fx_Blessing of flour_act").gameObject;
        blessEffectUse.SetActive(false);
        DestroyImmediate(blessEffectUse);

        blessEffectEnd = transform.Find("fx_Blessing of flour_disappear").gameObject;
        blessEffectEnd.SetActive(false);
        DestroyImmediate(blessEffectEnd);
    }
}
