/*
 * Shows or hides this object according to a player tutorial switch, optionally with an alpha fade.
 * It follows later switch changes by subscribing to the profile's SwitchesChanged event in Start
 * and unsubscribing in OnDestroy.
 */
using UnityEngine;
using System;

using com.torvinex.wolf.config;

// switches the active state of a group of elements by a tutorial switch.
public class TutorialSwitchActive : MonoBehaviour
{
    public string SwitchId;
    public bool Inverted;
    public float AlphaTweenTime;
    public Action<bool> SetSwitchOverride;

    private bool hasSetBefore;
    private bool wasActive = true;

    private void Start() {
        // Nothing happens, not even a first update, unless there is a switch id, a session with a
        // profile, and a matching switch config.
        if (!String.IsNullOrEmpty (SwitchId) && Session.Exists && Session.Instance.Profile != null) {
            PlayerSwitchConfig playerSwitcher = Config.Shared.GetPlayerSwitcheById(SwitchId);
            if (playerSwitcher != null) {
                Session.Instance.Profile.Info.SwitchesChanged += HandleSwitchesChanged;
                UpdateSwitch ();
            }
        }
    }

    private void OnDestroy() {
        if (Session.Exists && Session .Instance.Profile != null) {
            Session.Instance.Profile.Info.SwitchesChanged -= HandleSwitchesChanged;
        }
    }

    void HandleSwitchesChanged () {
        UpdateSwitch ();
    }

    private void UpdateSwitch()
    {
        // Active when the player has the switch or tutorials are off on the device; Inverted then
        // flips that result.
        bool shouldBeActive = Session.Instance.Profile.Info.HasSwitch(SwitchId) || !DeviceSettings.Tutorial;
        if (Inverted) {
            shouldBeActive = !shouldBeActive;
        }

        SetSwitch (shouldBeActive);
    }

    // for outside uses
    public void SetSwitch(bool shouldBeActive) {
        // hasSetBefore forces the first call through even if it matches the initial wasActive, and
        // that first call never animates.
        if (wasActive != shouldBeActive || !hasSetBefore) {
            wasActive = shouldBeActive;

            bool animate = hasSetBefore;
            hasSetBefore = true;

            // An assigned override replaces the built-in show and hide entirely, fade included.
            if (SetSwitchOverride != null) {
                SetSwitchOverride(shouldBeActive);
            }
            else if (AlphaTweenTime > 0 && animate) {
                if (!gameObject.GetComponent<UIWidget>()) {
                    gameObject.AddComponent<UIWidget>();
                }
                if (shouldBeActive) {
                    gameObject.SetActive (true);
                    var tWeen = TweenAlpha.Begin(gameObject, AlphaTweenTime, 1.0f);
                    // Clears a pending deactivate left by an earlier fade-out, which would
                    // otherwise hide the object right after it is shown.
                    tWeen.onFinished.Clear();
                }
                else {
                    var tWeen = TweenAlpha.Begin(gameObject, AlphaTweenTime, 0.0f);
                    tWeen.SetOnFinished(() => {
                        gameObject.SetActive (false);
                    });
                }
            }
            else {
                gameObject.SetActive (shouldBeActive);
            }
        }
    }
}
