/*
 * Freezes the scene behind the UI as a blurred still while any dialog is open. When the first
 * dialog opens, each listed camera renders once into the blur's render source and is then
 * disabled. When the last dialog closes, the cameras are re-enabled and the blur fades out.
 * SetCameras must run first, since both handlers return early while the list is null. The
 * BackgroundUIBlur is created lazily under the root UI and destroyed along with this component.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Blurs the cameras behind the UI while a dialog is open.
/// </summary>
public class CameraBackgroundUIBlur : MonoBehaviour
{
    private BackgroundUIBlur uiBackgroundBlur;
    private List<Camera> cameras;

    public void SetCameras(List<Camera> cameras)
    {
        this.cameras = cameras;
        // Cameras later render into one shared target in this order, so lower depths are drawn
        // first and higher depths over them.
        cameras.Sort((Camera c1, Camera c2) => (int)(c1.depth - c2.depth));
    }

    private void OnEnable()
    {
        RootUI rootUi = RootUI.Instance;
        rootUi.FirstDialogOpened += HandleFirstDialogOpened;
        rootUi.LastDialogClosed += HandleLastDialogClosed;
    }

    private void OnDisable()
    {
        if (RootUI.Exists)
        {
            RootUI.Instance.FirstDialogOpened -= HandleFirstDialogOpened;
            RootUI.Instance.LastDialogClosed -= HandleLastDialogClosed;
        }

        // On disable the blur is removed at once instead of fading.
        if (uiBackgroundBlur)
        {
            uiBackgroundBlur.BlurOutImmediate();
        }
    }

    private void OnDestroy()
    {
        if (uiBackgroundBlur)
        {
            Destroy(uiBackgroundBlur.gameObject);
            uiBackgroundBlur = null;
        }
    }

    /// <summary>
    /// When the first UI opens
    /// </summary>
    private void HandleFirstDialogOpened()
    {
        if (cameras == null)
        {
            return;
        }

        if (uiBackgroundBlur == null)
        {
            uiBackgroundBlur = NGUITools.AddChild<BackgroundUIBlur>(RootUI.Instance.gameObject);
        }

        Texture backBlurFromTexture = uiBackgroundBlur.GetOrCreateRenderSource();
        // Without blur support the cameras are only switched off, and the render source goes to
        // BlurIn without being drawn into.
        if (WolfDevice.IsBlurSupported())
        {
            RenderTexture target = backBlurFromTexture as RenderTexture;
            RenderTexture previousTarget = RenderTexture.active;
            RenderTexture.active = target;
            target.DiscardContents();

            for (int i = 0; i < cameras.Count; i++)
            {
                Camera camera = cameras[i];
                camera.targetTexture = target;
                camera.Render();
                // Each camera is disabled right after its single render, so the captured image
                // stays the only view of the scene until HandleLastDialogClosed.
                camera.enabled = false;
                camera.targetTexture = null;
            }

            // Restores whatever target was active before the capture.
            RenderTexture.active = previousTarget;
        }
        else
        {
            for (int i = 0; i < cameras.Count; i++)
            {
                Camera camera = cameras[i];
                camera.enabled = false;
            }
        }

        uiBackgroundBlur.BlurIn(backBlurFromTexture);
    }

    /// <summary>
    /// When the last UI closes
    /// </summary>
    private void HandleLastDialogClosed()
    {
        if (cameras == null)
        {
            return;
        }

        foreach (Camera camera in cameras)
        {
            camera.enabled = true;
        }

        if (uiBackgroundBlur)
        {
            uiBackgroundBlur.BlurOut();
        }
    }
}
