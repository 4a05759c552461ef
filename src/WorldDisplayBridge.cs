/*
 * Holds the latest HUD and camera instructions (HUD mode, panning, locking and zooming) for
 * display code to follow. Each setter stores the value and raises its matching event with it. This
 * happens even when the value is unchanged or null, so listeners see every assignment.
 */
using System;
using UnityEngine;
using com.torvinex.wolf.config;

public class WorldDisplayBridge : TileWorldComponent
{
    public event Action<SetHudAction> HudChanged;

    private SetHudAction _hud;

    public SetHudAction Hud
    {
        get { return this._hud; }
        set
        {
            this._hud = value;
            if (HudChanged != null) HudChanged(value);
        }
    }

    public void SetHud(HudType type, bool canExit = true, bool hidden = false)
    {
        // Builds a fresh action rooted at the game handle's root and assigns it through Hud, so
        // HudChanged fires.
        Hud = new SetHudAction(Config.GameHandle.Root) { canExit = canExit, type = type, hidden = hidden };
    }

    public event Action<PanCameraAction> PanningChanged;

    private PanCameraAction _panning;

    public PanCameraAction Panning
    {
        get { return this._panning; }
        set
        {
            this._panning = value;
            if (PanningChanged != null) PanningChanged(value);
        }
    }

    public event Action<LockCameraAction> CameraLockingChanged;

    private LockCameraAction _locking;

    public LockCameraAction CameraLocking
    {
        get { return this._locking; }
        set
        {
            this._locking = value;
            if (CameraLockingChanged != null) CameraLockingChanged(value);
        }
    }

    public event Action<ZoomCameraAction> CameraZoomingChanged;

    private ZoomCameraAction _zooming;

    public ZoomCameraAction CameraZooming
    {
        get { return this._zooming; }
        set
        {
            this._zooming = value;
            if (CameraZoomingChanged != null) CameraZoomingChanged(value);
        }
    }
}
