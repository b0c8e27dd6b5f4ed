using System.Collections;
using UnityEngine;

public class AddToneMapping : MonoBehaviour
{
    public float adaptionSpeed;
    public Tonemapping.AdaptiveTexSize adaptiveTextureSize;
    public float exposureAdjustment;
    public float middleGrey;
    public AnimationCurve remapCurve;
    public Shader tonemapper;
    public Tonemapping.TonemapperType type;
    public bool validRenderTextureFormat;
    public float white;

    /// <summary>
    /// Runs once, like Start, so a later enable keeps the Tonemapping that Start added.
    /// </summary>
    private void Awake()
    {
        if (GetComponent<Tonemapping>())
        {
            Destroy(GetComponent<Tonemapping>());
        }
    }

    /// <summary>
    /// Start runs once and only after Awake, so any Tonemapping removed there is gone before
    /// this adds a fresh one. It stays disabled until the copied settings are in place.
    /// </summary>
    private IEnumerator Start()
    {
        Tonemapping tonemapping = gameObject.AddComponent<Tonemapping>();
        tonemapping.enabled = false;
        yield return new WaitForSeconds(0.05f);
        tonemapping.adaptionSpeed = this.adaptionSpeed;
        tonemapping.adaptiveTextureSize = this.adaptiveTextureSize;
        tonemapping.exposureAdjustment = this.exposureAdjustment;
        tonemapping.middleGrey = this.middleGrey;
        tonemapping.remapCurve = this.remapCurve;
        tonemapping.tonemapper = this.tonemapper;
        tonemapping.type = this.type;
        tonemapping.validRenderTextureFormat = this.validRenderTextureFormat;
        tonemapping.white = this.white;
        tonemapping.enabled = true;
        // After the component has been enabled for 0.05 s, the values are applied again.
        // tonemapper and type are set only in the first pass.
        yield return new WaitForSeconds(0.05f);
        tonemapping.adaptionSpeed = this.adaptionSpeed;
        tonemapping.adaptiveTextureSize = this.adaptiveTextureSize;
        tonemapping.exposureAdjustment = this.exposureAdjustment;
        tonemapping.middleGrey = this.middleGrey;
        tonemapping.remapCurve = this.remapCurve;
        tonemapping.validRenderTextureFormat = this.validRenderTextureFormat;
        tonemapping.white = this.white;
    }
}
