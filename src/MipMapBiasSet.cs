/*
 * Applies one mip-map bias, default 0.5, to the renderer material's main and _BumpMap textures
 * once at Start.
 */
using UnityEngine;

[System.Serializable]
public partial class MipMapBiasSet : MonoBehaviour {
    public float bias;
    public MipMapBiasSet() {
        bias = 0.5f;
    }
    public virtual void Start() {
        this.renderer.material.mainTexture.mipMapBias = bias;
        this.renderer.material.GetTexture("_BumpMap").mipMapBias = bias;
    }
    public virtual void Update() {
    }
}
