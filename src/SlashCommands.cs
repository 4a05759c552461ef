/*
 * Maps chat input that starts with a slash to handlers registered by lowercase name. The
 * constructor registers the built-in commands through Register. Execute splits the input into a
 * key and a parameter, refuses keys listed in the config's disabled set, and invokes the handler
 * with the parameter text. Inputs that cannot be handled get a random short toast. GetBool turns a
 * parameter into on, off or don't-care for the toggle commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

public class SlashCommands
{
    private Dictionary<string, Action<string>> commands;

    public SlashCommands()
    {
        commands = new Dictionary<string, Action<string>>();
        
        Register("combattext", param =>
            {
                // "on" or "1" enables, "off" or "0" disables, and any other parameter, including
                // none, toggles the current setting.
                var boolByte = GetBool(param);
                if (boolByte == com.torvinex.wolf.config.BooleanOrDontCare.DontCare)
                {
                    DeviceSettings.CombatTextsEnabled = !DeviceSettings.CombatTextsEnabled;
                }
                else
                {
                    DeviceSettings.CombatTextsEnabled = boolByte == com.torvinex.wolf.config.BooleanOrDontCare.True;
                }
                if (DeviceSettings.CombatTextsEnabled)
                {
                    AlertToast.AddToRootUI(Lang.Tran("combatTexts-enabled", "Combat texts enabled"));
                    Sound.PostEvent("button_confirm");
                }
                else
                {
                    AlertToast.AddToRootUI(Lang.Tran("combatTexts-disabled", "Combat texts disabled"));
                    Sound.PostEvent("button_cancel");
                }
            });

        Register("bufftext", param =>
            {
                // Without the feature flag and a debug profile, this handler does nothing, though
                // Execute still returns true.
                if (Config.Shared.feature.buffTextEnabled.Resolve(false) && UserProfile.Current != null && UserProfile.Current.IsDebug)
                {
                    var boolByte = GetBool(param);
                    if(boolByte == com.torvinex.wolf.config.BooleanOrDontCare.DontCare)
                    {
                        DeviceSettings.BuffTextEnabled = !DeviceSettings.BuffTextEnabled;
                    }
                    else 
                    {
                        DeviceSettings.BuffTextEnabled = boolByte == com.torvinex.wolf.config.BooleanOrDontCare.True;
                    }
                    if(DeviceSettings.BuffTextEnabled) 
                    {
                        AlertToast.AddToRootUI(Lang.Tran("buffText-enabled", "Buff text enabled"));
                        Sound.PostEvent("button_confirm");
                    } 
                    else 
                    {
                        AlertToast.AddToRootUI(Lang.Tran("buffText-disabled", "Buff text disabled"));
                        Sound.PostEvent("button_cancel");
                    }
                }
            });

        Register ("shake", obj =>
        {
            // The map view takes precedence over the world view, and nothing happens when neither
            // exists.
            if (MapView.CurrentMap)
            {
                MapView.CurrentMap.Camera.Shake(2, 3);
            }
            else if (WorldView.Current)
            {
                WorldView.Current.Camera.Shake(2, 3);
            }
        });

        Register ("godmode", obj =>
        {
            AlertToast.AddToRootUI (UnityEngine.Random.value < 0.5f ? "Nice try..." : "Skill is what you need...");
        });

        Register ("help", obj =>
        {
            AlertToast.AddToRootUI ("No!");
        });

        Register("contact", obj =>
        {
            // An empty parameter is passed on as null.
            ContactUsCommand.StartSendTask(string.IsNullOrEmpty(obj) ? null : obj);
        });
    }

    /// <summary>
    /// A later registration under the same key, in any letter case, replaces the earlier handler.
    /// </summary>
    public void Register(string cmdKey, Action<string> callback)
    {
        // Keys are stored lowercased; Execute lowercases its input to match.
        commands[cmdKey.ToLower()] = callback;
    }

    /// <summary>
    /// Only the leading slash is checked; whether the command exists is left to Execute.
    /// </summary>
    public bool IsSlashCommandInput(string str)
    {
        return str != null && str.StartsWith("/");
    }

    public bool Execute(string cmd)
    {
        // A lone "/" or empty input has no command name and is rejected without a toast.
        if (cmd == null || cmd.Length <= 1)
        {
            return false;
        }

        string key;
        string param;

        //parse a command like /foo monkeys
        var match = Regex.Match(cmd, @"/(\w+)\s+(.*)");
        // For "/foo monkeys" the regex gives key "foo" and param "monkeys". "/foo" has no
        // whitespace, so the match fails and Substring(1) yields key "foo" with an empty param.
        if (match.Success)
        {
            key = match.Groups[1].ToString();
            param = match.Groups[2].ToString();
        }
        else
        {
            key = cmd.Substring(1);
            param = string.Empty;
        }
        key = key.ToLower();

        if (commands.ContainsKey(key))
        {
            // The disabled-command check uses the lowercased key, so it applies whatever case was
            // typed.
            if (Config.Globals.disabledSlashCommands.Contains(key))
            {
                AlertToast.AddToRootUI(":(");
                return false;
            }
            
            // A null handler falls through to the unknown-command toast and returns false.
            if (commands[key] != null)
            {
                commands[key].Invoke(param);
                return true;
            }
        }

        float tooLate = UnityEngine.Random.value;
        AlertToast.AddToRootUI(tooLate < 0.5f ? "?" : "!?");
        return false;
    }

    /// <summary>
    /// Matching ignores case, and null is treated as empty, which gives DontCare.
    /// </summary>
    public static com.torvinex.wolf.config.BooleanOrDontCare GetBool(string str)
    {
        if(str == null) {
            str = String.Empty;
        }
        switch (str.ToLower())
        {
            case "on":
            case "1":
                return com.torvinex.wolf.config.BooleanOrDontCare.True;

            case "off":
            case "0":
                return com.torvinex.wolf.config.BooleanOrDontCare.False;
        }

        return com.torvinex.wolf.config.BooleanOrDontCare.DontCare;
    }
}
