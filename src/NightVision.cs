/*
 * Fades in a screen filter, then switches the scene to night mode. GameController enables this
 * object for night runs. OnEnable starts the fade and Update raises the filter's alpha. At 0.9,
 * ChangeMaterialToNightMode hides the car smoke, swaps objects and shaders, and turns the filter
 * opaque green. The materials are shared and changed in place, so OnDestroy restores the normal
 * shaders and a transparent black filter.
 */
using UnityEngine;

public class NightVision : ExtendBehaviour {
   
    public bool useNoise = false;
    public Shader nightModeShader;
    public GameObject[] disableOnNightMode;
    public GameObject[] enableOnNightMode;
    public Material[] shaderTranfer;
    public Shader nightFilterShader;
    public Shader normalFilterShader;
    public Shader originalShaderNormalMode;
    private bool isEnterNightMode = false;
    private Material filterNightModeMaterial;
    private float speed = 10f;
    private Vector2 offset = Vector2.zero;

    #region UnityBehaviour
    public override void Awake() {
        base.Awake();
        filterNightModeMaterial = renderer.sharedMaterial;
    }

    private void OnEnable() {
        isEnterNightMode = true;
    }

    private void Update() {
        if (useNoise) {
            // Scrolls the noise texture 10 units a second along y.
            offset.y += Time.deltaTime * speed;
            renderer.sharedMaterial.mainTextureOffset = offset;
        }
        if (isEnterNightMode) {
            Color currentColor = filterNightModeMaterial.color;
            // Each frame closes a deltaTime share of the gap to 1. Starting from alpha 0, it
            // reaches 0.9 after about 2.3 s at typical frame rates.
            currentColor.a = Mathf.Lerp(currentColor.a, 1f, Time.deltaTime);
            filterNightModeMaterial.color = currentColor;
            if (currentColor.a >= .9f) {
                this.ChangeMaterialToNightMode();
                isEnterNightMode = false;
            }

        }
    }

    private void OnDestroy() {
        Color temp = filterNightModeMaterial.color;
        temp.r = 0f;
        temp.g = 0f;
        temp.b = 0f;
        temp.a = 0f;
        filterNightModeMaterial.shader = normalFilterShader;
        filterNightModeMaterial.color = temp;
        for (int i = 0; i < shaderTranfer.Length; i++) {
            shaderTranfer[i].shader = originalShaderNormalMode;
        }
    }

    #endregion
    private void ChangeMaterialToNightMode() {
        GameController.Instance.SetActiveGameobjectOfCarOnNightMode(false);
        for (int i = 0; i < disableOnNightMode.Length; i++) {
            disableOnNightMode[i].SetActive(false);
        }
        for (int i = 0; i < enableOnNightMode.Length; i++) {
            enableOnNightMode[i].SetActive(true);
        }
        for (int i = 0; i < shaderTranfer.Length; i++) {
            shaderTranfer[i].shader = nightModeShader;
        }
        filterNightModeMaterial.shader = nightFilterShader;
        Color temp = filterNightModeMaterial.color;
        temp.r = 0f;
        temp.g = 1f;
        temp.b = 0f;
        temp.a = 1f;
        filterNightModeMaterial.color = temp;
    }    
}
