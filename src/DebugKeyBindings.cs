/*
 * Debug helpers for the game view: one hides selected HUD elements for clean captures, one sets
 * the game's time scale, one returns the primary world's editor. The constructor runs
 * RegisterBindings.
 */
using comms;
using comms.inbound;
using comms.commands;
using com.torvinex.rpc;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;

using UnityEngine;

//-----------------------------------------------------------------------------

public class DebugKeyBindings
{
  /// <summary>
  /// False at start, so the first toggle hides the elements.
  /// </summary>
  private bool captureSafeEnabled = false;

  public DebugKeyBindings()
  {
    this.RegisterBindings();
  }

  //---------------------------------------------------------------------------

  private void RegisterBindings()
  {
  }

  //---------------------------------------------------------------------------

  private void ToggleCaptureSafe()
  {
    RootUI root = RootUI.Instance;
    captureSafeEnabled = !captureSafeEnabled;
    // Passing true includes inactive objects, so elements hidden by an earlier toggle are found
    // again and shown.
    WolfButton[] buttons = root.NguiRoot.GetComponentsInChildren<WolfButton>(true);
    if (buttons != null)
    {
      for (int i = 0; i < buttons.Length; ++i)
      {
        if (buttons[i].name == "BattleSelfButton")
        {
          // BattleSelfButton, ShowStats and the Toaster stacker are set active to the inverse of
          // the flag.
          GameObjectUtils.SetActiveIfExists(buttons[i].gameObject, !captureSafeEnabled);
        }
        else if (buttons[i].name == "ShowStats")
        {
          GameObjectUtils.SetActiveIfExists(buttons[i].gameObject, !captureSafeEnabled);
        }
      }
    }
    ToastStacker[] toastStackers = root.NguiRoot.GetComponentsInChildren<ToastStacker>(true);
    if(toastStackers != null)
    {
      for(int i = 0; i < toastStackers.Length; i++)
      {
        if(toastStackers[i].name == "Toaster")
        {
          GameObjectUtils.SetActiveIfExists(toastStackers[i].gameObject, !captureSafeEnabled);
        }
      }
    }
  }

  //---------------------------------------------------------------------------

  private void SetTickRate(float value)
  {
    // Unity's time scale and the world view's tick rate get the same value; with no current world
    // view only the time scale changes.
    Time.timeScale = value;
    if (WorldView.Current)
    {
      WorldView.Current.TickRate = value;
    }
  }

  //---------------------------------------------------------------------------

  private WorldEditor GetWorldEditor()
  {
    // Returns null when there is no primary world.
    return TileWorld.Primary != null ? TileWorld.Primary.Editor : null;
  }
}
