/*
 * Starts an offline session. It destroys any existing session and runs App.EnsureInit. Then it
 * either sends the player's own profile into a debug non-PvP battle, with streak rewards and no
 * intro, or starts mocked play.
 */
using JsonFx.Json;
using UnityEngine;

using comms;

public class OfflineLogin : MonoBehaviour
{
    public bool BattleSelf;

    private void Start()
    {
        if (Session.HasInstance)
        {
            Session.Instance.Destroy(); //Destroy any session - Calls shutdown which releases the singleton
        }

        App.EnsureInit();

        if (BattleSelf)
        {
            UserProfile profile = Session.Instance.InitUserProfile();

            BattleWorldSetup attack = AttackPlayerCommand.CreateDebugBattleSetup(profile, pvp: false);
            attack.PopulateRewardsForBattleStreak(profile.Records.BattleStreak);
            attack.BattleIntro = false;

            Session.Instance.Scenes.GoToWorld(attack);

        }
        else
        {
            Session.Instance.StartPlayingMocked();
        }
    }
}
