using UnityEngine;

// A closet's blind: shown for lifeTime seconds when the closet swaps its room, hidden otherwise.
public class BlindLifeTime : MonoBehaviour
{
    public float lifeTime = 1f;
    private float remain = 0f;

    private void Start()
    {
        if (remain <= 0f)
            Show(false);
    }

    public void AnimationBlind()
    {
        remain = lifeTime;
        Show(true);
        Animation anim = GetComponent<Animation>();
        if (anim != null)
            anim.Play();
    }

    private void Update()
    {
        if (remain > 0f && (remain -= Time.deltaTime) <= 0f)
            Show(false);
    }

    private void Show(bool show)
    {
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
            r.enabled = show;
    }
}
