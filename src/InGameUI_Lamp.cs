using UnityEngine;

// The lamp button of the in-game UI; its glow is switched off when the stage is cleared (GameClear).
public class InGameUI_Lamp : MonoBehaviour
{
    public ParticleSystem glowFX;
}
