using System.Linq;
using com.torvinex.wolf.config;
using com.torvinex.wolf.model;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>A battle as the game plays it: from the world map, squads and spells released from the battle HUD on the ground, troops fighting to the end.</summary>
    [Collection("Engine")]
    public class BattleTests : System.IDisposable
    {
        public void Dispose()
        {
            TileWorld.Primary = null;
        }

        internal static void ClickShipped(string path, int frames)
        {
            GameObject button = GameObject.Find(path);
            Assert.NotNull(button);
            UICamera.Click(button);
            EngineHost.Run(frames);
        }

        /// <summary>From the campaign map's selected level: its battle button, then the fight.</summary>
        static BattleDirector FightSelectedLevel()
        {
            ClickShipped("UI Root/CampaignMapOverlay/CampaignMapNodeUI(Clone)/BattleButton", 240);
            return Fight();
        }

        /// <summary>Once the battle is loaded: the troop selector's first tile, then the squad pressed on its button and released on the ground; runs to the battle's end.</summary>
        internal static BattleDirector Fight()
        {
            // The intro has played its animation and faded out: the HUD is up and the ground takes touches.
            Assert.Null(Object.FindObjectOfType<BattleIntroScreen>());
            Assert.False(RootUI.IsTouchBlockedByUI(true));
            Assert.NotNull(GameObject.Find("UI Root/BattleHud(Clone)"));
            ClickShipped("UI Root/BattleHud(Clone)/ChangeTroopsButton", 10);
            ClickShipped("UI Root/BattleSetupTroopSelector(Clone)/Troops/TroopSelectorDraggableTroop(Clone)", 5);
            ClickShipped("UI Root/BattleSetupTroopSelector(Clone)/ConfirmButton", 20);
            Assert.Equal("archer", Assert.Single(TileWorld.Primary.Setup.SquadsGiven).PortalTroop.id);

            Release("UI Root/BattleHud(Clone)/SquadsBar/DeployTroopButton(Clone)", new Vector3(10f, 10f, 0f));
            var director = TileWorld.Primary.BattleDirector;
            for (int i = 0; i < 100 && director.Stage != BattleDirectorStage.Finished; i++)
                EngineHost.Run(30);
            Assert.Equal(BattleDirectorStage.Finished, director.Stage);
            Assert.Equal(Squad.SquadSpendState.Spent, TileWorld.Primary.Setup.SquadsGiven[0].State);
            EngineHost.Run(5);
            return director;
        }

        /// <summary>As a finger does: presses the HUD's deploy button and lifts over the tile's point on the ground.</summary>
        static void Release(string buttonPath, Vector3 tile)
        {
            GameObject button = GameObject.Find(buttonPath);
            Assert.NotNull(button);
            Release(button, tile);
        }

        internal static void Release(GameObject button, Vector3 tile)
        {
            Vector3 ground = WorldView.Current.Camera.theCamera.WorldToScreenPoint(TileViewUtils.ModelToView(tile));
            UICamera.Press(button, true);
            UICamera.hoveredObject = UICamera.Raycast(ground) ? UICamera.hoveredObject : null;
            Input.Press(ground);
            EngineHost.Run(3);
            UICamera.Press(button, false);
            Input.Release();
        }

        /// <summary>
        /// The titan's spell from the spells bar, released on the gold mine: refused while the titan lacks its mana, cast once
        /// the fallen castle has given mana, and the blast wears the mine down.
        /// </summary>
        [Fact]
        public void TheTitansSpellIsCastOnTheGroundOnceTheTitanHasItsMana()
        {
            try
            {
                StartTests.StartOffline();
                ClickShipped("UI Root/CanvasHud(Clone)/Buttons/MapButton", 60);
                ClickShipped("UI Root/WorldMapOverlay/WorldMapCampaignOverlay(Clone)", 60);
                ClickShipped("UI Root/CampaignMapOverlay/CampaignMapNodeUI(Clone)/BattleButton", 240);
                ClickShipped("UI Root/BattleHud(Clone)/ChangeTroopsButton", 10);
                ClickShipped("UI Root/BattleSetupTroopSelector(Clone)/Troops/TroopSelectorDraggableTroop(Clone)", 5);
                ClickShipped("UI Root/BattleSetupTroopSelector(Clone)/ConfirmButton", 20);
                Release("UI Root/BattleHud(Clone)/SquadsBar/DeployTroopButton(Clone)", new Vector3(10f, 10f, 0f));
                var world = TileWorld.Primary;
                var mine = world.Entities.Entities.Single(e => e.TemplateAsBuilding != null && e.TemplateAsBuilding.id == "gold-mine");
                const string spell = "UI Root/BattleHud(Clone)/SpellsBar/DynamicElements/DeploySpellButton(Clone)";
                Assert.Equal("2/10", Label("UI Root/BattleHud(Clone)/SpellsBar/ManaAmount"));

                Release(spell, new Vector3(27.5f, 21.5f, 0f));
                EngineHost.Run(5);
                Assert.Equal(2, world.AttackerState.Mana);
                Assert.Equal(mine.Status.MaxHealth, mine.Status.Health);

                var castle = world.Entities.Entities.Single(e => e.TemplateAsBuilding != null && e.TemplateAsBuilding.id == "castle");
                for (int i = 0; i < 100 && !castle.Status.Dead; i++)
                    EngineHost.Run(10);
                Assert.Equal(4, world.AttackerState.Mana);
                float before = mine.Status.Health;
                Release(spell, new Vector3(27.5f, 21.5f, 0f));
                EngineHost.Run(2);
                Assert.Equal(1, world.AttackerState.Mana);
                Assert.True(mine.Status.Dead || mine.Status.Health <= before - 300f);
            }
            finally
            {
                StartTests.Stop();
            }
        }

        internal static string Label(string path)
        {
            GameObject label = GameObject.Find(path);
            Assert.NotNull(label);
            return label.GetComponent<UILabel>().text;
        }

        /// <summary>
        /// From the home HUD's map button: the world map's campaign node, the campaign map's first level and its battle
        /// button, the intro, the battle HUD's troop selector, then a squad pressed on its button and released on the
        /// enemy village's ground razes the village; the result screen shows the victory and the loot, the level is saved
        /// completed and its home button leads back to the campaign map.
        /// </summary>
        [Fact]
        public void FromTheWorldMapACampaignLevelsBattleStartsWhenASquadIsReleasedOnTheGround()
        {
            try
            {
                StartTests.StartOffline();
                int gold = Session.Instance.Profile.Resources.Get(ResourceType.Gold);
                ClickShipped("UI Root/CanvasHud(Clone)/Buttons/MapButton", 60);
                Assert.IsType<WorldMap>(Session.Instance.Scenes.CurrentView);
                ClickShipped("UI Root/WorldMapOverlay/WorldMapCampaignOverlay(Clone)", 60);
                Assert.IsType<CampaignMap>(Session.Instance.Scenes.CurrentView);
                var director = FightSelectedLevel();
                var setup = Assert.IsType<CampaignWorldSetup>(TileWorld.Primary.Setup);
                Assert.Equal("camp-1-a", setup.Campaign.id);

                Assert.True(director.UserWon);
                Assert.Equal(100, director.GetDestructionDonePercent());
                Assert.Equal("EPIC VICTORY!", Label("UI Root/BattleResult(Clone)/Pages/Summary/PVE/Result"));
                Assert.Equal("100", Label("UI Root/BattleResult(Clone)/Pages/Summary/PVE/Loot/Slot1"));
                Assert.True(setup.PlayerNode.Completed);
                // The battle's cost paid, the level's loot raided.
                Assert.Equal(gold - 10 + 100, Session.Instance.Profile.Resources.Get(ResourceType.Gold));

                ClickShipped("UI Root/BattleResult(Clone)/Buttons/HomeButton", 120);
                Assert.IsType<CampaignMap>(Session.Instance.Scenes.CurrentView);
            }
            finally
            {
                StartTests.Stop();
            }
        }

        /// <summary>
        /// The campaign's second level, picked by its node overlay once the first is won: its stronger castle stands when
        /// the time runs out, with troops still fighting, so the battle is lost.
        /// </summary>
        [Fact]
        public void ALevelNotHalfDestroyedWhenTheTimeRunsOutIsLost()
        {
            try
            {
                StartTests.StartOffline();
                ClickShipped("UI Root/CanvasHud(Clone)/Buttons/MapButton", 60);
                ClickShipped("UI Root/WorldMapOverlay/WorldMapCampaignOverlay(Clone)", 60);
                Assert.True(FightSelectedLevel().UserWon);
                ClickShipped("UI Root/BattleResult(Clone)/Buttons/HomeButton", 120);

                var second = Object.FindObjectsOfType<CampaignMapNodeOverlay>().Single(o => ((CampaignMapNodeView)o.NodeView).Node.NodeTemplate.id == "camp-1-2");
                Assert.True(second.transform.Find("present").gameObject.activeSelf);
                UICamera.Click(second.gameObject);
                EngineHost.Run(5);
                Assert.Equal("Fort", Label("UI Root/CampaignMapOverlay/CampaignMapNodeUI(Clone)/Name"));

                var director = FightSelectedLevel();
                Assert.False(director.UserWon);
                Assert.InRange(director.TimeSinceStart, TileWorld.Primary.Setup.SecondsGiven, TileWorld.Primary.Setup.SecondsGiven + 0.2f);
                Assert.InRange(director.GetDestructionDonePercent(), 1, 49);
                Assert.Contains(TileWorld.Primary.Entities.Entities, e => e.Template is TroopTemplate && !e.Status.Dead);
                Assert.Equal("ATTACK FAILED!", Label("UI Root/BattleResult(Clone)/Pages/Summary/PVE/Result"));
                Assert.False(((CampaignWorldSetup)TileWorld.Primary.Setup).PlayerNode.Completed);
            }
            finally
            {
                StartTests.Stop();
            }
        }
    }
}
